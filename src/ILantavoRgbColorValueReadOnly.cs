/*
 * Describes a read-only RGB colour whose three channels are declared as 0 to 255, and which can be
 * compared with other read-only colours.
 */
using System.ComponentModel.DataAnnotations;

namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// Read-only colour; ValueEquals compares against the mutable LantavoRgbColorValue.
    /// </summary>
    public interface ILantavoRgbColorValueReadOnly
        : ILantavoCompareWith<ILantavoRgbColorValueReadOnly>, ILantavoValueEquatable<LantavoRgbColorValue>
    {
        /// <summary>
        /// The attribute only declares the range for validators; a short can still hold values
        /// outside 0 to 255.
        /// </summary>
        [Range(0, 255, ErrorMessage = "ValueR must be 0--255.")]
        short ValueR { get; }

        [Range(0, 255, ErrorMessage = "ValueG must be 0--255.")]
        short ValueG { get; }

        [Range(0, 255, ErrorMessage = "ValueB must be 0--255.")]
        short ValueB { get; }   
    }
}
