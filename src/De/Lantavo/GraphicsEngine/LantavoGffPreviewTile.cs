/*
 * Describes one preview tile to render: the source pixel rectangle, a positive scale factor and
 * the output file name with its extension. It is serialized as a data contract that preserves
 * object references.
 */
using System;
using System.Runtime.Serialization;
using De.Lantavo.Common;
using De.Lantavo.Common.Model;

namespace De.Lantavo.GraphicsEngine
{
    [DataContract(IsReference = true)]
    public class LantavoGffPreviewTile
    {
        [DataMember]
        public LantavoPixelRectangle Rectangle { get; private set; }
        [DataMember]
        public double Scaling { get; private set; }
        [DataMember]
        public string OutputFileName { get; private set; }
        [DataMember]
        public string OutputFileExtension { get; private set; }

        /// <summary>
        /// Checks run in a fixed order: rectangle, scaling, name null, extension null, then blank
        /// name. The stored name joins name and extension. Example: "tile_3" and "png" give
        /// "tile_3.png", and an empty extension leaves a trailing dot.
        /// </summary>
        public LantavoGffPreviewTile(LantavoPixelRectangle rectangle, double scaling, string outputFileName,
            string outputFileExtension)
        {
            Rectangle = rectangle ?? throw new ArgumentNullException(nameof(rectangle));

            if (scaling <= 0)
            {
                throw new ArgumentException(LantavoNewToolsPortable.ExceptionFormat("{0} out of range", scaling), nameof(scaling));
            }
            Scaling = scaling;

            if (outputFileName == null)
            {
                throw new ArgumentNullException(nameof(outputFileName));
            }
            OutputFileExtension = outputFileExtension ?? throw new ArgumentNullException(nameof(outputFileExtension));

            if (string.IsNullOrWhiteSpace(outputFileName))
            {
                throw new ArgumentException(LantavoNewToolsPortable.ExceptionFormat("'{0}' is not valid", outputFileName),
                    nameof(outputFileName));
            }
            OutputFileName = outputFileName + "." + outputFileExtension;
        }

        /// <summary>
        /// Stores the new name exactly as given, with no extension appended, unlike the
        /// constructor.
        /// </summary>
        public void UpdateOutputFileName(string newOutputFileName)
        {
            if (newOutputFileName == null)
            {
                throw new ArgumentNullException(nameof(newOutputFileName));
            }
            if (string.IsNullOrWhiteSpace(newOutputFileName))
            {
                throw new ArgumentException(
                    LantavoNewToolsPortable.ExceptionFormat("'{0}' is not valid", newOutputFileName), nameof(newOutputFileName));
            }
            OutputFileName = newOutputFileName;
        }

        /// <summary>
        /// Assigns the value directly; the greater-than-zero check exists only in the constructor.
        /// </summary>
        public void UpdateScaling(double scaling)
        {
            Scaling = scaling;
        }
    }
}
