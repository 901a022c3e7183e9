namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// Start indexes of <see cref="LantavoMillimeterStackedRectangles"/> for the transforms of the
    /// scaling placement provider: a transform moves the rectangle at the index and all inner ones.
    /// </summary>
    public static class LantavoStackedRectangleId
    {
        /// <summary>
        /// The image and its inked area.
        /// </summary>
        public const int Image = LantavoMillimeterStackedRectangles.IMAGE_RECTANGLE_INDEX;

        /// <summary>
        /// The scaling page and everything in it, moved inside the placement page.
        /// </summary>
        public const int Page = LantavoMillimeterStackedRectangles.SCALING_PAGE_RECTANGLE_INDEX;

        /// <summary>
        /// The output page and everything in it.
        /// </summary>
        public const int Output = LantavoMillimeterStackedRectangles.OUTPUT_PAGE_RECTANGLE_INDEX;

        /// <summary>
        /// What is placed on the medium: the output page and everything in it.
        /// </summary>
        public const int Medium = LantavoMillimeterStackedRectangles.OUTPUT_PAGE_RECTANGLE_INDEX;
    }
}
