/*
 * Bundles one scaling setting and one placement setting into a single serializable object that
 * raises property change notifications. The default constructor creates both parts, and the
 * class's own code never replaces them after that. The two-argument constructor and CopyContent
 * copy values into those existing instances instead. Validation, value comparison, copying and
 * tracing pass through to both parts. ContentEquals compares the scaling part in different ways
 * depending on this object's placement mode.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using De.Lantavo.Common;

namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// With IsReference set, DataContractSerializer keeps object identity, so a shared instance is
    /// written once and referenced wherever else it appears.
    /// </summary>
    [DataContract(IsReference = true)]
    public class LantavoScalingPlacementSetting : INotifyPropertyChanged
    {
        public const string ScalingSettingPropertyName = "ScalingSetting";
        private LantavoScalingSetting _scalingSetting;
        [DataMember]
        public LantavoScalingSetting ScalingSetting
        {
            get
            {
                return _scalingSetting;
            }

            // PropertyChanged is raised only when the != operator finds the new value different
            // from the stored one.
            private set     // set only in ctor
            {
                if (_scalingSetting != value)
                {
                    _scalingSetting = value;
                    OnPropertyChanged(ScalingSettingPropertyName);
                }
            }
        }
        public const string PlacementSettingPropertyName = "PlacementSetting";
        private LantavoPlacementSetting _placementSetting;
        [DataMember]
        public LantavoPlacementSetting PlacementSetting
        {
            get
            {
                return _placementSetting;
            }

            private set     // set only in ctor
            {
                if (_placementSetting != value)
                {
                    _placementSetting = value;
                    OnPropertyChanged(PlacementSettingPropertyName);
                }
            }
        }


        /// <summary>
        /// DataContractSerializer does not run this constructor when deserializing, so the parts
        /// then come from the serialized data.
        /// </summary>
        public LantavoScalingPlacementSetting()
        {
            ScalingSetting = new LantavoScalingSetting();
            PlacementSetting = new LantavoPlacementSetting();
        }
        /// <summary>
        /// Chaining to this() creates fresh parts first, and the arguments' content is then copied
        /// into them. The caller's objects are therefore never stored, and later changes to them do
        /// not affect this instance.
        /// </summary>
        public LantavoScalingPlacementSetting(LantavoScalingSetting scalingSetting, LantavoPlacementSetting placementSetting) : this()
        {
            if (scalingSetting == null)
            {
                throw new ArgumentNullException(nameof(scalingSetting));
            }

            if (placementSetting == null)
            {
                throw new ArgumentNullException(nameof(placementSetting));
            }

            ScalingSetting.CopyContent(scalingSetting);
            PlacementSetting.CopyContent(placementSetting);
        }

        public bool IsValid()
        {
            return ScalingSetting.IsValid() && PlacementSetting.IsValid();
        }

        /// <summary>
        /// Runtime types must match exactly, so a derived instance never equals a base one. The
        /// ignoreId flag is handed unchanged to both parts.
        /// </summary>
        public virtual bool ValueEquals(LantavoScalingPlacementSetting other, bool ignoreId)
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
            return ScalingSetting.ValueEquals(other.ScalingSetting, ignoreId)
             && PlacementSetting.ValueEquals(other.PlacementSetting, ignoreId);
        }

        public bool ContentEquals(LantavoScalingPlacementSetting other)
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

            // Placement is compared first, and only this object's mode decides which scaling
            // comparison follows.
            if (!PlacementSetting.ContentEquals(other.PlacementSetting))
            {
                return false;
            }
            if (PlacementSetting.PlacementMode == LantavoPlacementMode.PlaceInsteadOfPage)
            {
                if (ScalingSetting.DoFitToPlacementPage != other.ScalingSetting.DoFitToPlacementPage)
                {
                    return false;
                }
                // When fitting to the placement page, only the scale-to-page base values and
                // DoReducingOnly matter. Two settings that differ in other scaling values
                // therefore still count as equal.
                if (ScalingSetting.DoFitToPlacementPage)
                {
                    if (!ScalingSetting.CheckContentEqualsScaleToPageBase(other.ScalingSetting))
                    {
                        return false;
                    }
                    if (ScalingSetting.DoReducingOnly != other.ScalingSetting.DoReducingOnly)
                    {
                        return false;
                    }
                }
                else
                {
                    if (!ScalingSetting.ContentEquals(other.ScalingSetting))
                    {
                        return false;
                    }
                }
            }
            else
            {
                if (!ScalingSetting.ContentEquals(other.ScalingSetting))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Content is copied into the existing parts, so subscribers keep the same part references
        /// and this class raises no PropertyChanged for ScalingSetting or PlacementSetting.
        /// </summary>
        public void CopyContent(LantavoScalingPlacementSetting source)
        {
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            ScalingSetting.CopyContent(source.ScalingSetting);
            PlacementSetting.CopyContent(source.PlacementSetting);
        }

        public void TraceValues(string prefix)
        {
            // A global flag turns tracing off. Otherwise the begin and end lines bracket each
            // part's own trace output, and all of it uses the same prefix.
            if (LantavoScalingPlacementSuperProvider.TraceValuesDisabled)
            {
                return;
            }

            LantavoTracer.TraceDebug(prefix + "LantavoScalingPlacementSetting begin");
            ScalingSetting.TraceValues(prefix);
            PlacementSetting.TraceValues(prefix);
            LantavoTracer.TraceDebug(prefix + "LantavoScalingPlacementSetting end");
        }

        #region INotifyPropertyChanged Members

        /// <summary>
        /// The event delegate is handed to the helper together with this instance as sender and the
        /// changed property's name.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            LantavoNewToolsPortable.Raise(PropertyChanged, this, new PropertyChangedEventArgs(propertyName));
        }

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion
    }
}
