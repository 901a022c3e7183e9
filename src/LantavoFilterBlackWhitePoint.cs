using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;

using De.Lantavo.Common;

namespace De.Lantavo.Common.Model
{
    /// <summary>
    ///     Black and white point filter of a filter chain. A point marked adaptive gets its value
    ///     from a pre-scan histogram (see <see cref="LantavoFilterManager" />).
    /// </summary>
    [DataContract(IsReference = true)]
    public class LantavoFilterBlackWhitePoint : INotifyPropertyChanged, ILantavoJobDefinitionEntity<LantavoFilterBlackWhitePoint>
    {
        private long _id;
        private LantavoBlackWhitePointSetting _blackPoint;
        private LantavoBlackWhitePointSetting _whitePoint;

        #region Constructors

        /// <summary>
        ///     Initializes a new instance with both points reset and a new Id.
        /// </summary>
        public LantavoFilterBlackWhitePoint()
        {
            _blackPoint = new LantavoBlackWhitePointSetting();
            _whitePoint = new LantavoBlackWhitePointSetting();
            _id = LantavoIdGenerator.GenerateNewInt64<LantavoFilterBlackWhitePoint>();
            Reset();
        }

        #endregion

        #region Methods

        /// <summary>
        ///     Copies the content of both points; the Id is kept.
        /// </summary>
        public void CopyContent(LantavoFilterBlackWhitePoint source)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            BlackPoint.CopyContent(source.BlackPoint);
            WhitePoint.CopyContent(source.WhitePoint);
        }

        /// <summary>
        ///     Resets both points.
        /// </summary>
        public void Reset()
        {
            BlackPoint.Reset();
            WhitePoint.Reset();
        }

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

        /// <summary>
        ///     Returns whether the content of this and other is equal.
        /// </summary>
        public bool ContentEquals(LantavoFilterBlackWhitePoint other, bool ignoreId)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            if (GetType() != other.GetType())
            {
                return false;
            }

            if (!ignoreId && Id != other.Id)
            {
                return false;
            }

            if (BlackPoint == null ? other.BlackPoint != null : !BlackPoint.ContentEquals(other.BlackPoint, ignoreId))
            {
                return false;
            }

            if (WhitePoint == null ? other.WhitePoint != null : !WhitePoint.ContentEquals(other.WhitePoint, ignoreId))
            {
                return false;
            }

            return true;
        }

        #endregion

        #region Properties

        [DataMember]
        public long Id
        {
            get { return _id; }
            set
            {
                if (_id != value)
                {
                    _id = value;
                    RaisePropertyChanged("Id");
                }
            }
        }

        [DataMember]
        public LantavoBlackWhitePointSetting BlackPoint
        {
            get { return _blackPoint; }
            set
            {
                if (!ReferenceEquals(_blackPoint, value))
                {
                    _blackPoint = value;
                    RaisePropertyChanged("BlackPoint");
                }
            }
        }

        [DataMember]
        public LantavoBlackWhitePointSetting WhitePoint
        {
            get { return _whitePoint; }
            set
            {
                if (!ReferenceEquals(_whitePoint, value))
                {
                    _whitePoint = value;
                    RaisePropertyChanged("WhitePoint");
                }
            }
        }

        #endregion

        #region Implementation of INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            LantavoNewToolsPortable.Raise(PropertyChanged, this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion

        #region Implementation of ILantavoJobDefinitionEntity

        /// <summary>
        ///     Compares instances by their Id.
        /// </summary>
        public static readonly IEqualityComparer<LantavoFilterBlackWhitePoint> IdComparer =
            new LantavoTransformationComparer<LantavoFilterBlackWhitePoint, long>(x => x.Id);

        /// <summary>
        ///     Replaces a temporary Id (0 or below) by a new one.
        /// </summary>
        public virtual void FixTemporaryIdsOnObjectGraph()
        {
            if (Id <= 0)
            {
                Id = LantavoIdGenerator.GenerateNewInt64<LantavoFilterBlackWhitePoint>();
            }
        }

        /// <summary>
        ///     Returns whether this and other are equal in all values, the Id unless ignored.
        /// </summary>
        public virtual bool ValueEquals(LantavoFilterBlackWhitePoint other, bool ignoreId)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(other, this))
            {
                return true;
            }

            if (other.GetType() != GetType())
            {
                return false;
            }

            if (Id != other.Id && !ignoreId)
            {
                return false;
            }

            if (_blackPoint == null ? other._blackPoint != null : !_blackPoint.ValueEquals(other._blackPoint, ignoreId))
            {
                return false;
            }

            if (_whitePoint == null ? other._whitePoint != null : !_whitePoint.ValueEquals(other._whitePoint, ignoreId))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        ///     Takes over the values of other into the existing points; the Id is kept.
        /// </summary>
        public void ValueEqualizeTo(LantavoFilterBlackWhitePoint other, Action<object> actionWhenRemoved)
        {
            if (other == null)
            {
                throw new ArgumentNullException("other");
            }

            _blackPoint.ValueEqualizeTo(other.BlackPoint, null);
            _whitePoint.ValueEqualizeTo(other.WhitePoint, null);
        }

        /// <summary>
        ///     Calls the actions on this instance; the filter has no child entities.
        /// </summary>
        public virtual void CallOnObjectGraph(
            Action<ILantavoJobDefinitionEntity> initialAction,
            Action<ILantavoJobDefinitionEntity, ILantavoJobDefinitionEntity> parentAction,
            Action<ILantavoJobDefinitionEntity> finalAction,
            Func<ILantavoJobDefinitionEntity, bool> exclusion)
        {
            if (exclusion != null && exclusion(this))
            {
                return;
            }

            initialAction?.Invoke(this);
            finalAction?.Invoke(this);
        }

        public virtual string ParentNavigationPropertyName { get { return null; } }

        public virtual IReadOnlyList<string> NonParentNavigationPropertyNamesWithFileDetail { get { return NonParentNavigationPropertyNamesStatic; } }

        public virtual IReadOnlyList<string> NonParentNavigationPropertyNamesWithoutFileDetail { get { return NonParentNavigationPropertyNamesStatic; } }

        public virtual IReadOnlyList<string> NonParentNavigationPropertyPaths { get { return NonParentNavigationPropertyNamesStatic; } }

        public virtual IReadOnlyList<string> NonParentNavigationPropertyPathsReduced { get { return NonParentNavigationPropertyNamesStatic; } }

        public static IReadOnlyList<string> NonParentNavigationPropertyNamesStatic { get; } = new List<string>();

        #endregion
    }
}
