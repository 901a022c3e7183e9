using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

using De.Lantavo.Common;

namespace De.Lantavo.Common.Model
{
    /// <summary>
    ///     Black and white point filter of a filter chain. A point marked adaptive gets its value
    ///     from a pre-scan histogram (see <see cref="LantavoFilterManager" />). It holds the same
    ///     two points as <see cref="LantavoFilterSnapBlackWhite" /> and takes over its implementation.
    /// </summary>
    [DataContract(IsReference = true)]
    public class LantavoFilterBlackWhitePoint : LantavoFilterSnapBlackWhite, ILantavoValueEqualizable<LantavoFilterBlackWhitePoint>
    {
        #region Methods

        /// <summary>
        ///     Sets fixed black and white point values for the given colour space: the darkest and
        ///     the lightest colour of the space (Lab with a and b at their neutral 128, CMYK with full
        ///     ink for black). Every other colour space gets the RGB values.
        /// </summary>
        public void SetDefaultBlackWhitePointValues(LantavoColorManagementColorSpace colorManagementColorSpace)
        {
            switch (colorManagementColorSpace)
            {
                case LantavoColorManagementColorSpace.Lab:
                    BlackPoint.Value.SetContent(0, 128, 128, 0);
                    WhitePoint.Value.SetContent(255, 128, 128, 0);
                    break;
                case LantavoColorManagementColorSpace.Cmyk:
                    BlackPoint.Value.SetContent(255);
                    WhitePoint.Value.SetContent(0);
                    break;
                default:
                    BlackPoint.Value.SetContent(0, 0, 0, 0);
                    WhitePoint.Value.SetContent(255, 255, 255, 0);
                    break;
            }
        }

        /// <summary>
        ///     True while an adaptive point has no calculated value yet.
        /// </summary>
        public bool NeedAdaptiveCalculation()
        {
            return BlackPoint.NeedAdaptiveCalculation() || WhitePoint.NeedAdaptiveCalculation();
        }

        /// <summary>
        ///     Clears the calculated values of the adaptive points.
        /// </summary>
        public void ClearCalculatedAdaptiveValues()
        {
            BlackPoint.ClearCalculatedAdaptiveValues();
            WhitePoint.ClearCalculatedAdaptiveValues();
        }

        #endregion

        #region Implementation of ILantavoValueEqualizable

        /// <summary>
        ///     Compares instances by their Id.
        /// </summary>
        public static new readonly IEqualityComparer<LantavoFilterBlackWhitePoint> IdComparer =
            new LantavoTransformationComparer<LantavoFilterBlackWhitePoint, long>(x => x.Id);

        /// <summary>
        ///     Takes over the values of other into the existing points; the Id is kept.
        /// </summary>
        public void ValueEqualizeTo(LantavoFilterBlackWhitePoint other, Action<object> actionWhenRemoved)
        {
            base.ValueEqualizeTo(other, actionWhenRemoved);
        }

        #endregion
    }
}
