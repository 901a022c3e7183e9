/*
 * Holds one set of horizontal panel-layout values (mode, panel width, horizontal count and
 * overlap) and reports whether they form one definite setting. Each property setter raises
 * PropertyChanged only when the new value differs, and every Update overload routes through those
 * setters, so listeners get one event per field that actually changed. The NonUnitary constants
 * are marker values that flag a field as undetermined. AnythingNonUnitary tests the fields the
 * current mode relies on against those markers, and PanelSetting converts to a LantavoPanelSetting
 * only when that test passes.
 */
using De.Lantavo.Common;
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace De.Lantavo.Common.Model
{
    public sealed class LantavoUnitaryPanelSetting : INotifyPropertyChanged
    {
        /// <summary>
        /// Leaves every field at its type default, so HorizontalOverlap starts as null and counts
        /// as non-unitary in every mode that checks overlap.
        /// </summary>
        public LantavoUnitaryPanelSetting() { }
        public LantavoUnitaryPanelSetting(LantavoPanelMode horizontalPanelMode, double panelWidth, int horizontalCount, double? horizontalOverlap)
        {
            Update(horizontalPanelMode, panelWidth, horizontalCount, horizontalOverlap);
        }
        /// <summary>
        /// Copies the four values from an existing LantavoPanelSetting; a null argument throws
        /// before any field is set.
        /// </summary>
        public LantavoUnitaryPanelSetting(LantavoPanelSetting PanelSetting)
        {
            if (PanelSetting == null)
            {
                throw new ArgumentNullException("PanelSetting");
            }
            Update(PanelSetting);
        }

        #region Constants
        /// <summary>
        /// Marker values compared by AnythingNonUnitary; CreateNonUnitary builds an instance
        /// holding all four of them.
        /// </summary>
        public static readonly double NonUnitaryPanelWidth = -1;
        public static readonly int NonUnitaryHorizontalCount = -1;
        public static readonly double? NonUnitaryHorizontalOverlap = null;
        public static readonly LantavoPanelMode NonUnitaryHorizontalPanelMode = LantavoPanelMode.UseDefault;
        #endregion

        #region Public member fields
        private LantavoPanelMode _horizontalPanelMode;
        public const string HorizontalPanelModePropertyName = "HorizontalPanelMode";
        public LantavoPanelMode HorizontalPanelMode
        {
            get { return _horizontalPanelMode; }
            set
            {
                // Skipping equal assignments keeps Update from raising events for fields that did
                // not change; the same guard appears in every setter.
                if (_horizontalPanelMode != value)
                {
                    _horizontalPanelMode = value;
                    OnPropertyChanged(HorizontalPanelModePropertyName);
                }
            }
        }
        private double _panelWidth;
        public const string PanelWidthPropertyName = "PanelWidth";
        public double PanelWidth
        {
            get { return _panelWidth; }
            set
            {
                if (_panelWidth != value)
                {
                    _panelWidth = value;
                    OnPropertyChanged(PanelWidthPropertyName);
                }
            }
        }
        private int _horizontalCount;
        public const string HorizontalCountPropertyName = "HorizontalCount";
        public int HorizontalCount
        {
            get { return _horizontalCount; }
            set
            {
                if (_horizontalCount != value)
                {
                    _horizontalCount = value;
                    OnPropertyChanged(HorizontalCountPropertyName);
                }
            }
        }
        private double? _horizontalOverlap;
        public const string HorizontalOverlapPropertyName = "HorizontalOverlap";
        public double? HorizontalOverlap
        {
            get { return _horizontalOverlap; }
            set
            {
                if (_horizontalOverlap != value)
                {
                    _horizontalOverlap = value;
                    OnPropertyChanged(HorizontalOverlapPropertyName);
                }
            }
        }
        #endregion

        #region INotifyPropertyChanged Members
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Delegates raising to LantavoNewToolsPortable.Raise, passing the current handler list and
        /// this instance as sender.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            LantavoNewToolsPortable.Raise(PropertyChanged, this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion

        #region Public methods
        /// <summary>
        /// The result reports AnythingNonUnitary as true, because its mode equals the UseDefault
        /// marker.
        /// </summary>
        public static LantavoUnitaryPanelSetting CreateNonUnitary()
        {
            return new LantavoUnitaryPanelSetting(
                NonUnitaryHorizontalPanelMode,
                NonUnitaryPanelWidth,
                NonUnitaryHorizontalCount,
                NonUnitaryHorizontalOverlap
                );
        }
        /// <summary>
        /// Assigns through the properties in a fixed order (mode, width, count, overlap), so
        /// between zero and four PropertyChanged events fire, in that order.
        /// </summary>
        public void Update(
            LantavoPanelMode horizontalPanelMode,
            double panelWidth,
            int horizontalCount,
            double? horizontalOverlap)
        {
            this.HorizontalPanelMode = horizontalPanelMode;
            this.PanelWidth = panelWidth;
            this.HorizontalCount = horizontalCount;
            this.HorizontalOverlap = horizontalOverlap;
        }
        public void Update(LantavoUnitaryPanelSetting unitaryPanelSetting)
        {
            if (unitaryPanelSetting == null)
            {
                throw new ArgumentNullException("unitaryPanelSetting");
            }
            this.Update(
                unitaryPanelSetting.HorizontalPanelMode,
                unitaryPanelSetting.PanelWidth,
                unitaryPanelSetting.HorizontalCount,
                unitaryPanelSetting.HorizontalOverlap);
        }
        public void Update(LantavoPanelSetting panelSetting)
        {
            if (panelSetting == null)
            {
                throw new ArgumentNullException("panelSetting");
            }
            this.Update(
            panelSetting.HorizontalPanelMode,
            panelSetting.PanelWidth,
            panelSetting.HorizontalCount,
            panelSetting.HorizontalOverlap);
        }
        /// <summary>
        /// The mode alone decides which other fields are checked; modes absent from the switch are
        /// judged by the mode test only.
        /// </summary>
        public bool AnythingNonUnitary()
        {
            // UseDefault makes the whole setting non-unitary no matter what the other fields hold.
            bool anythingAmbiguous = (this.HorizontalPanelMode == NonUnitaryHorizontalPanelMode);
            switch (this.HorizontalPanelMode)
            {
                case LantavoPanelMode.SpecifyHorizontalCount:
                    // Count is compared exactly with -1, so 0 or any other negative still counts
                    // as a definite value.
                    anythingAmbiguous = anythingAmbiguous || (this.HorizontalCount == NonUnitaryHorizontalCount);
                    // With a null overlap this comparison is true; any value, including 0, makes
                    // it false.
                    anythingAmbiguous = anythingAmbiguous || (this.HorizontalOverlap == NonUnitaryHorizontalOverlap);
                    break;
                case LantavoPanelMode.SpecifyPanelWidth:
                    // Width is compared exactly with -1.0, so for example mode SpecifyPanelWidth,
                    // width 2.5 and overlap 0.1 gives false, but the same with overlap null gives
                    // true.
                    anythingAmbiguous = anythingAmbiguous || (this.PanelWidth == NonUnitaryPanelWidth);
                    anythingAmbiguous = anythingAmbiguous || (this.HorizontalOverlap == NonUnitaryHorizontalOverlap);
                    break;
                case LantavoPanelMode.UsePanelWidthAndOverlap:
                case LantavoPanelMode.UsePanelWidthAndCenters:
                    // Both of these modes test only overlap, so their width and count may hold the
                    // -1 markers without the result becoming true.
                    anythingAmbiguous = anythingAmbiguous || (this.HorizontalOverlap == NonUnitaryHorizontalOverlap);
                    break;
            }
            return anythingAmbiguous;
        }
        /// <summary>
        /// Returns null whenever AnythingNonUnitary is true; callers must check for null before
        /// using the result.
        /// </summary>
        public LantavoPanelSetting PanelSetting()
        {
            if (AnythingNonUnitary())
            {
                return null;
            }
            else
            {
                LantavoPanelSetting newPanelSetting = new LantavoPanelSetting();
                newPanelSetting.HorizontalCount = this.HorizontalCount;
                // Overlap is copied only when present; this branch can be false only in modes that
                // do not test overlap, and then the new object keeps its own default for that
                // field.
                if (this.HorizontalOverlap.HasValue)
                {
                    newPanelSetting.HorizontalOverlap = this.HorizontalOverlap.Value;
                }
                newPanelSetting.HorizontalPanelMode = this.HorizontalPanelMode;
                newPanelSetting.PanelWidth = this.PanelWidth;
                return newPanelSetting;
            }
        }
        #endregion

    }

}
