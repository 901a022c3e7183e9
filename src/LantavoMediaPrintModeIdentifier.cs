/*
 * Holds six serializable identifying values: a colorant type, the media group, media and media
 * version ids, and the print mode and print mode version ids. UpdateFrom overwrites all six from
 * another instance.
 */
using System;
using System.Runtime.Serialization;

namespace De.Lantavo.Common.Model
{
    public class LantavoMediaPrintModeIdentifier : ILantavoUpdateFrom<LantavoMediaPrintModeIdentifier>
    {
        #region public properties

        [DataMember]
        public LantavoColorantTypes ColorantType { get; set; }

        // ReSharper disable IdentifierTypo
        [DataMember]
        public Int64 MediaGroupId { get; set; }

        [DataMember]
        public Int64 MediaId { get; set; }

        [DataMember]
        public Int32 MediaVersionId { get; set; }

        [DataMember]
        public Int32 PrintModeId { get; set; }

        [DataMember]
        public Int32 PrintModeVersionId { get; set; }

        // ReSharper restore IdentifierTypo

        #endregion


        #region ILantavoUpdateFrom
 
        public void UpdateFrom(LantavoMediaPrintModeIdentifier other)
        {
            // A null source throws ArgumentNullException, whereas the copy methods of the subset
            // and preset types return false instead.
            if (other == null)
            {
                throw new ArgumentNullException("other");
            }

            ColorantType = other.ColorantType;
            MediaGroupId = other.MediaGroupId;
            MediaId = other.MediaId;
            MediaVersionId = other.MediaVersionId;
            PrintModeId = other.PrintModeId;
            PrintModeVersionId = other.PrintModeVersionId;
        }

        #endregion

    }
}
