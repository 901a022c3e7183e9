namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// Extension methods of the scaling placement: angles to rotations, turning anchors and the
    /// text of sizes, rectangles and borders for tracing.
    /// </summary>
    public static class LantavoGeometryExtensions
    {
        #region Rotation

        /// <summary>
        /// Maps an angle in degrees (a multiple of 90) onto the four quarter turns, for example 450
        /// to Clockwise90.
        /// </summary>
        public static LantavoRotation AngleToRotation(this int angle)
        {
            return LantavoMillimeterStackedRectangles.RotationCounterToRotation(angle / 90);
        }

        /// <summary>
        /// Turns an anchor a quarter turn clockwise: TopLeft becomes TopRight. Center and the
        /// values without a position stay.
        /// </summary>
        public static LantavoAnchorPage RotateAnchorPageBy90CW(this LantavoAnchorPage anchor)
        {
            switch (anchor)
            {
                case LantavoAnchorPage.TopLeft:
                    return LantavoAnchorPage.TopRight;
                case LantavoAnchorPage.Top:
                    return LantavoAnchorPage.RightCenter;
                case LantavoAnchorPage.TopRight:
                    return LantavoAnchorPage.BottomRight;
                case LantavoAnchorPage.RightCenter:
                    return LantavoAnchorPage.Bottom;
                case LantavoAnchorPage.BottomRight:
                    return LantavoAnchorPage.BottomLeft;
                case LantavoAnchorPage.Bottom:
                    return LantavoAnchorPage.LeftCenter;
                case LantavoAnchorPage.BottomLeft:
                    return LantavoAnchorPage.TopLeft;
                case LantavoAnchorPage.LeftCenter:
                    return LantavoAnchorPage.Top;
                default:
                    return anchor;
            }
        }

        /// <summary>
        /// Turns an anchor a quarter turn counterclockwise: TopLeft becomes BottomLeft.
        /// </summary>
        public static LantavoAnchorPage RotateAnchorPageBy90CCW(this LantavoAnchorPage anchor)
        {
            return anchor.RotateAnchorPageBy90CW().RotateAnchorPageBy90CW().RotateAnchorPageBy90CW();
        }

        #endregion

        #region Representation

        /// <summary>
        /// The text of a size, rectangle or border for tracing; "null" for none.
        /// </summary>
        public static string GetRepresentation<T>(this T value) where T : class
        {
            return value == null ? "null" : value.ToString();
        }

        #endregion
    }
}
