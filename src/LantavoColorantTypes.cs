using System;

namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// Colorant types a media version is compatible with; combined as bit flags.
    /// </summary>
    [Flags]
    public enum LantavoColorantTypes
    {
        Unknown = 0,
        PrintingSide1 = 1,

        /// <summary>
        /// Marks the colorant type of a non-unitary media identifier.
        /// </summary>
        ValidColorant = 2
    }
}
