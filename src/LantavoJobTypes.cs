using System;

namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// Kind of a job item; combined as bit flags.
    /// </summary>
    [Flags]
    public enum LantavoJobTypes
    {
        Undefined = 0,
        Windows = 1 << 0,
        EnhancedWindows = 1 << 1,
        Printable = 1 << 2,
        PreCheckImmediatePrinting = 1 << 3,
        Template = 1 << 4,
        TemplateFile = 1 << 5,
        JobPreviewFile = 1 << 6,
        Laminate = 1 << 7,
        Trim = 1 << 8,
        Stitch = 1 << 9,
        Fux = 1 << 10,
        Banner = 1 << 11,
        Dtg = 1 << 12,
        Private = 1 << 13,
        AsynchronousPrint = 1 << 14,
        SynchronousPrint = 1 << 15,

        /// <summary>
        /// Same as <see cref="Undefined"/>.
        /// </summary>
        None = Undefined
    }
}
