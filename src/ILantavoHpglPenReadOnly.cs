namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// Completely reflecting LantavoHpglPen just without the option to even accidentally
    /// change anything but by all means enable comparison with LantavoHpglPen(s).
    /// </summary>
    public interface ILantavoHpglPenReadOnly :
        ILantavoCompareWith<ILantavoHpglPenReadOnly>,
        ILantavoValueEquatable<ILantavoHpglPenReadOnly>
    {
        /// <summary>
        /// The color of this LantavoHpglPen.
        /// </summary>
        ILantavoRgbColorValueReadOnly ColorReadOnly { get; }

        /// <summary>
        /// The PenNumber of this LantavoHpglPen.
        /// </summary>
        short PenNumber { get; }

        /// <summary>
        /// The width in cm of this LantavoHpglPen.
        /// </summary>
        double Width { get; }
    }
}
