namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// Which media rectangle the final borders of a scaling placement refer to.
    /// </summary>
    public enum LantavoReferenceRectangleSelector
    {
        None,
        Total,
        Printable,

        /// <summary>
        /// Total when cropping on the printer margins, otherwise printable.
        /// </summary>
        CropUsedForScalingPlacement,
        All
    }
}
