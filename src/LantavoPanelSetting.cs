/*
 * Splits an image rectangle into horizontal panels according to one of several modes, and holds
 * the settings for that split as observable, serializable values. The four properties (mode,
 * count, overlap and panel width) raise PropertyChanged only when their value actually changes.
 * Automatic modes are not calculated directly. EffectivePanelSetting first turns them into a
 * concrete count-based or width-based copy, IsValid checks that copy against the image, and
 * CalculatePanels, which calls IsValid itself, produces the list of panel rectangles.
 * ContentEquals compares only what matters for the current mode, while ValueEquals compares every
 * field.
 */
namespace De.Lantavo.Common.Model
{
    using De.Lantavo.Common;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Runtime.Serialization;

    [DataContract(IsReference = true)]
    public class LantavoPanelSetting : INotifyPropertyChanged, ILantavoValueEquatable<LantavoPanelSetting>
    {
        /// <summary>
        /// Lower bound that IsValid applies to the computed or configured panel width in the two
        /// overlap modes; a smaller panel makes the setting invalid.
        /// </summary>
        public const double MinimumPanelWidth = 100.0;
        /// <summary>
        /// The matching setters pass these names to RaisePropertyChanged, so listeners can compare
        /// against these constants instead of literal strings.
        /// </summary>
        public const string HorizontalPanelModePropertyName = "HorizontalPanelMode";
        public const string HorizontalCountPropertyName = "HorizontalCount";
        public const string HorizontalOverlapPropertyName = "HorizontalOverlap";
        public const string PanelWidthPropertyName = "PanelWidth";

        private double _panelWidth;
        private double _horizontalOverlap;
        private int _horizontalCount;
        private LantavoPanelMode _horizontalPanelMode;

        /// <summary>
        /// Creates an independent instance holding the same four values; later changes to either
        /// object do not affect the other.
        /// </summary>
        public LantavoPanelSetting(LantavoPanelSetting panelSetting)
            : this()
        {
            if (panelSetting == null)
            {
                throw new ArgumentNullException("panelSetting");
            }
            this.UpdateFrom(panelSetting);
        }
        /// <summary>
        /// Copies all four values through the property setters, so each value that differs raises
        /// its own PropertyChanged on this instance. Throws for null before anything is changed.
        /// </summary>
        public void UpdateFrom(LantavoPanelSetting other)
        {
            if (other == null)
            {
                throw new ArgumentNullException("other");
            }
            this.HorizontalCount = other.HorizontalCount;
            this.HorizontalOverlap = other.HorizontalOverlap;
            this.HorizontalPanelMode = other.HorizontalPanelMode;
            this.PanelWidth = other.PanelWidth;
        }
        /// <summary>
        /// Mode-aware comparison: the mode must match, and then only the fields that mode uses are
        /// compared. Example: two ByCountAndHorizontalOverlap settings with equal count and overlap
        /// but different PanelWidth are content-equal, though ValueEquals reports them as
        /// different.
        /// </summary>
        public bool ContentEquals(LantavoPanelSetting other)
        {
            if (other == null)
            {
                return false;
            }
            if (object.ReferenceEquals(this, other))
            {
                return true;
            }
            // An instance of a derived type is never content-equal to a base instance, even with
            // identical values.
            if (this.GetType() != other.GetType())
            {
                return false;
            }
            if (this.HorizontalPanelMode != other.HorizontalPanelMode)
            {
                return false;
            }
            switch (this.HorizontalPanelMode)
            {
                case LantavoPanelMode.ByPanelWidthAndHorizontalOverlap:
                    if (this.PanelWidth != other.PanelWidth || this.HorizontalOverlap != other.HorizontalOverlap)
                    {
                        return false;
                    }
                    return true;
                case LantavoPanelMode.ByCountAndHorizontalOverlap:
                    if (this.HorizontalCount != other.HorizontalCount || this.HorizontalOverlap != other.HorizontalOverlap)
                    {
                        return false;
                    }
                    return true;

                // These modes ignore count, overlap and width, so a matching mode alone makes the
                // settings equal; unknown mode values also end up here.
                case LantavoPanelMode.HorizontalFullWidth:
                case LantavoPanelMode.AutomaticHorizontal:
                case LantavoPanelMode.AutomaticVertical:
                default:
                    return true;
            }
        }

        /// <summary>
        /// Returns the panel rectangles for fullImage under the current mode. Throws for null or
        /// zero-area input, and throws InvalidOperationException whenever IsValid rejects the
        /// setting, which includes both automatic modes; callers resolve those with
        /// EffectivePanelSetting first.
        /// </summary>
        public IList<LantavoMillimeterRectangle> CalculatePanels(LantavoMillimeterRectangle fullImage)
        {
            if (fullImage == null)
            {
                throw new ArgumentNullException("fullImage");
            }
            if (fullImage.Area == 0)
            {
                throw new ArgumentException("Rectangle has no size", "fullImage");
            }
            if (!this.IsValid(fullImage))
            {
                throw new InvalidOperationException("Setting don't allow calculation");
            }
            List<LantavoMillimeterRectangle> result = new List<LantavoMillimeterRectangle>();
            double newWidth;
            switch (this.HorizontalPanelMode)
            {
                case LantavoPanelMode.HorizontalFullWidth:
                    result.Add(new LantavoMillimeterRectangle(fullImage));
                    break;
                case LantavoPanelMode.ByCountAndHorizontalOverlap:
                    // Solves count * width - (count - 1) * overlap = image width. Example: width
                    // 1000, overlap 50 and count 3 give panels 366.67 wide starting at 0, 316.67
                    // and 633.33 from the image's left edge.
                    newWidth = (fullImage.Size.Width + HorizontalOverlap * (HorizontalCount - 1)) / HorizontalCount;
                    for (int i = 0; i < HorizontalCount; ++i)
                    {
                        // Each panel starts (newWidth - overlap) further right than the previous
                        // one, so neighbouring panels share exactly HorizontalOverlap.
                        var addRectangle = new LantavoMillimeterRectangle(fullImage) { Left = fullImage.Left + i * (newWidth - HorizontalOverlap) };
                        // Clamping to the image's right edge keeps floating-point rounding from
                        // letting the last panel end past fullImage.Right.
                        addRectangle.Size.Width = Math.Min(newWidth, fullImage.Right - addRectangle.Left);
                        result.Add(addRectangle);
                    }
                    break;
                case LantavoPanelMode.ByPanelWidthAndHorizontalOverlap:
                    {
                        // Steps from the left edge by PanelWidth - HorizontalOverlap until a panel
                        // reaches the right edge. IsValid guarantees that overlap is at most half
                        // the width and that the width is at least 100, so each step advances by
                        // at least 50 and the loop ends. Example: an image from 0 to 1100 with
                        // width 400 and overlap 100 gives panels starting at 0, 300, 600 and 900,
                        // the last one clipped to 200 wide.
                        double left = fullImage.Left;
                        bool finished = false;
                        while (!finished && left < fullImage.Right)
                        {
                            var addRectangle = new LantavoMillimeterRectangle(fullImage) { Left = left };
                            addRectangle.Size.Width = Math.Min(PanelWidth, fullImage.Right - addRectangle.Left);
                            result.Add(addRectangle);

                            // Without this flag, an image from 0 to 1000 with width 400 and
                            // overlap 100 would, after the panel at 600 reaches 1000, get a
                            // further 100-wide panel at 900 that lies inside the previous one.
                            finished = addRectangle.Left + addRectangle.Size.Width >= fullImage.Right;
                            left += PanelWidth - HorizontalOverlap;
                        }
                        break;
                    }
                case LantavoPanelMode.AutomaticHorizontal:
                case LantavoPanelMode.AutomaticVertical:
                    LantavoTracer.TraceError("Trying to calculate panels with unprocessed automatic modes {0}", this.HorizontalPanelMode);
                    result.Add(new LantavoMillimeterRectangle(fullImage));
                    break;
                // Undefined yields an empty list, unlike the fallback branches, which return the
                // whole image as one panel.
                case LantavoPanelMode.Undefined:
                    break;
                default:
                    LantavoTracer.TraceError("Undefined panel mode {0}", this.HorizontalPanelMode);
                    result.Add(new LantavoMillimeterRectangle(fullImage));
                    break;
            }
            return result;
        }

        /// <summary>
        /// Checks whether the current mode's values can produce panels for fullImage, and throws
        /// for null or zero-area input just like CalculatePanels. Undefined and HorizontalFullWidth
        /// are always valid; any mode not listed, including both automatic ones, is invalid.
        /// </summary>
        public bool IsValid(LantavoMillimeterRectangle fullImage)
        {
            if (fullImage == null)
            {
                throw new ArgumentNullException("fullImage");
            }
            if (fullImage.Area == 0)
            {
                throw new ArgumentException("Rectangle has no size", "fullImage");
            }
            bool returnValue = true;
            switch (this.HorizontalPanelMode)
            {
                case LantavoPanelMode.ByCountAndHorizontalOverlap:
                    // A non-positive count would divide by zero or give a negative width in the
                    // formula below, so it is rejected first.
                    if (this.HorizontalCount <= 0)
                    {
                        returnValue = false;
                    }
                    else
                    {
                        // Same width formula as CalculatePanels. Example: image width 250, overlap
                        // 10 and count 3 give (250 + 20) / 3 = 90, which is below the minimum, so
                        // the setting is invalid.
                        double newWidth = (fullImage.Size.Width + this.HorizontalOverlap * (this.HorizontalCount - 1)) / this.HorizontalCount;
                        returnValue = newWidth >= MinimumPanelWidth;
                    }
                    break;
                case LantavoPanelMode.ByPanelWidthAndHorizontalOverlap:
                    // Overlap may be at most half the panel width, so consecutive panels advance
                    // by at least half a panel; for example, a width of 300 allows an overlap of
                    // up to 150.
                    returnValue = this.PanelWidth / 2.0 >= this.HorizontalOverlap && this.PanelWidth >= MinimumPanelWidth;
                    break;
                case LantavoPanelMode.Undefined:
                    break;
                case LantavoPanelMode.HorizontalFullWidth:
                    break;
                default:
                    returnValue = false;
                    break;
            }
            return returnValue;
        }

        /// <summary>
        /// Returns a copy in which an automatic mode is replaced by a concrete one for the given
        /// sizes; this instance is never modified, and non-automatic modes come back as a plain
        /// copy. Throws for null sizes and for a non-positive maximum width, and, for
        /// AutomaticHorizontal, also for a non-positive image width.
        /// </summary>
        public LantavoPanelSetting EffectivePanelSetting(LantavoMillimeterSize maxSize, LantavoMillimeterSize imageSize)
        {
            if (maxSize == null)
            {
                throw new ArgumentNullException("maxSize");
            }
            if (imageSize == null)
            {
                throw new ArgumentNullException("imageSize");
            }
            LantavoPanelSetting effectivePanelSetting = new LantavoPanelSetting(this);

            switch (this.HorizontalPanelMode)
            {
                case LantavoPanelMode.AutomaticHorizontal:
                    // The mode is changed on the copy before validation; if a check below throws,
                    // the copy is discarded and the caller sees no change.
                    effectivePanelSetting.HorizontalPanelMode = LantavoPanelMode.ByCountAndHorizontalOverlap;
                    if (maxSize.Width <= 0)
                    {
                        throw new ArgumentException(
                            LantavoNewToolsPortable.ExceptionFormat("Invalid maximum width {0}", maxSize.Width),
                            "maxSize");
                    }
                    if (imageSize.Width <= 0)
                    {
                        throw new ArgumentException(
                            LantavoNewToolsPortable.ExceptionFormat("Invalid image width {0}", imageSize.Width),
                            "imageSize");
                    }
                    // Smallest count whose panels, each at most maxSize.Width wide and sharing the
                    // overlap, cover the image. Example: image 1000, maximum 400 and overlap 50
                    // give ceil(950 / 350) = 3, which CalculatePanels turns into three panels
                    // 366.67 wide.
                    effectivePanelSetting.HorizontalCount = Convert.ToInt32(Math.Ceiling((imageSize.Width - this.HorizontalOverlap) / (maxSize.Width - this.HorizontalOverlap)));
                    // In ByCountAndHorizontalOverlap mode, CalculatePanels, IsValid and
                    // ContentEquals do not use PanelWidth; only ValueEquals sees it.
                    effectivePanelSetting.PanelWidth = maxSize.Width;
                    break;
                case LantavoPanelMode.AutomaticVertical:
                    // The vertical automatic mode resolves to fixed-width panels as wide as
                    // maxSize.Width and keeps the original overlap.
                    effectivePanelSetting.HorizontalPanelMode = LantavoPanelMode.ByPanelWidthAndHorizontalOverlap;
                    effectivePanelSetting.PanelWidth = maxSize.Width;
                    if (maxSize.Width <= 0)
                    {
                        throw new ArgumentException(
                            LantavoNewToolsPortable.ExceptionFormat("Invalid maximum width {0}", maxSize.Width),
                            "maxSize");
                    }
                    break;
                default:
                    break;
            }
            return effectivePanelSetting;
        }

        public LantavoPanelSetting()
            : base()
        {
        }

        #region GUI Properties
        /// <summary>
        /// Serialized through the DataContract; like the other setters, it stores the value and
        /// notifies only when the new value differs.
        /// </summary>
        [DataMember()]
        public double PanelWidth
        {
            get { return this._panelWidth; }
            set
            {
                if (this._panelWidth != value)
                {
                    this._panelWidth = value;
                    RaisePropertyChanged(PanelWidthPropertyName);
                }
            }
        }

        [DataMember()]
        public double HorizontalOverlap
        {
            get { return this._horizontalOverlap; }
            set
            {
                if (this._horizontalOverlap != value)
                {
                    this._horizontalOverlap = value;
                    RaisePropertyChanged(HorizontalOverlapPropertyName);
                }
            }
        }

        [DataMember()]
        public int HorizontalCount
        {
            get { return this._horizontalCount; }
            set
            {
                if (this._horizontalCount != value)
                {
                    this._horizontalCount = value;
                    RaisePropertyChanged(HorizontalCountPropertyName);
                }

            }
        }

        [DataMember()]
        public LantavoPanelMode HorizontalPanelMode
        {
            get { return this._horizontalPanelMode; }
            set
            {
                if (this._horizontalPanelMode != value)
                {
                    this._horizontalPanelMode = value;
                    RaisePropertyChanged(HorizontalPanelModePropertyName);
                }
            }
        }

        #endregion

        #region ILantavoValueEquatable implementations

        /// <summary>
        /// Strict comparison of all four fields regardless of mode, with the same exact-type
        /// requirement as ContentEquals; the doubles are compared for exact equality.
        /// </summary>
        public virtual bool ValueEquals(LantavoPanelSetting other, bool ignoreId)
        {
            if (other == null)
            {
                return false;
            }
            if (object.ReferenceEquals(other, this))
            {
                return true;
            }
            if (other.GetType() != this.GetType())
            {
                return false;
            }

            if (this.PanelWidth != other.PanelWidth)
            {
                return false;
            }
            if (this.HorizontalOverlap != other.HorizontalOverlap)
            {
                return false;
            }
            if (this.HorizontalCount != other.HorizontalCount)
            {
                return false;
            }
            if (this.HorizontalPanelMode != other.HorizontalPanelMode)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Same copy as UpdateFrom except for the order of the assignments, which only changes the
        /// order of the PropertyChanged notifications.
        /// </summary>
        public void ValueEqualizeTo(LantavoPanelSetting other, Action<object> actionWhenRemoved)
        {
            if (other == null)
            {
                throw new ArgumentNullException("other");
            }

            this.PanelWidth = other.PanelWidth;
            this.HorizontalOverlap = other.HorizontalOverlap;
            this.HorizontalCount = other.HorizontalCount;
            this.HorizontalPanelMode = other.HorizontalPanelMode;
        }


        #endregion
        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Wraps the name in PropertyChangedEventArgs and hands the current handlers to
        /// LantavoNewToolsPortable.Raise, with this instance as sender.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName)
        {
            LantavoNewToolsPortable.Raise(this.PropertyChanged, this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion

    }
}
