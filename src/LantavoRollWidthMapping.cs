/*
 * Holds the output settings for one roll width: fallback rotations for portrait and landscape, a
 * legend corner, a folding program number, the roll width, the alignment, short and long edge
 * ranges in millimetres, a media size id, a snap-to-length text and a page delay. Each property
 * raises a change notification when its value changes. The two ranges are separate objects that
 * the default constructor creates. The copy constructor and ValueEqualizeTo fill them in place,
 * while the property setters replace them by reference. CalculateResultingRotation picks a
 * rotation either from the difference between the document's legend corner and this mapping's
 * corner or, failing that, from the fallback for the page orientation. Equality comes in two
 * forms: IsEqualContent throws on null, while ValueEquals returns false.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace De.Lantavo.Common.Model
{
    [DataContract(IsReference = true)]
    public class LantavoRollWidthMapping : INotifyPropertyChanged, ILantavoValueEquatable<LantavoRollWidthMapping>, ILantavoValueEqualizable<LantavoRollWidthMapping>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LantavoRollWidthMapping"/> class.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <exception cref="System.ArgumentNullException">source</exception>
        public LantavoRollWidthMapping(LantavoRollWidthMapping source) : this()
        {
            // The chained default constructor has already created both ranges, so only their
            // contents need to be copied below.
            if(null == source)
            {
                throw new ArgumentNullException("source");
            }

            #region populate fields

            FallbackRotationPortrait = source.FallbackRotationPortrait;
            FallbackRotationLandscape = source.FallbackRotationLandscape;
            LegendLocation = source.LegendLocation;
            FoldingProgramNumber = source.FoldingProgramNumber;
            RollWidth = source.RollWidth;
            Alignment = source.Alignment;
            // The ranges are filled in place rather than shared, so later changes to the source's
            // ranges do not reach this copy.
            ShortEdgeRange.CopyContent(source.ShortEdgeRange);
            LongEdgeRange.CopyContent(source.LongEdgeRange);
            MediaSizeId = source.MediaSizeId;
            SnapToLength = source.SnapToLength;
            DelayForNextPage = source.DelayForNextPage;
           
            #endregion
        }

        /// <summary>
        /// Unlike ValueEquals, this throws on a null argument and calls IsEqualContent on the
        /// ranges, which therefore must be non-null on this object.
        /// </summary>
        public bool IsEqualContent(LantavoRollWidthMapping other)
        {
            if(null == other)
            {
                throw new ArgumentNullException("other");
            }

            return this.FallbackRotationPortrait == other.FallbackRotationPortrait &&
                   this.FallbackRotationLandscape == other.FallbackRotationLandscape &&
                   this.LegendLocation == other.LegendLocation &&
                   this.FoldingProgramNumber == other.FoldingProgramNumber && this.RollWidth == other.RollWidth &&
                   this.Alignment == other.Alignment && this.ShortEdgeRange.IsEqualContent(other.ShortEdgeRange) &&
                   this.LongEdgeRange.IsEqualContent(other.LongEdgeRange) && this.MediaSizeId == other.MediaSizeId &&
                   this.SnapToLength == other.SnapToLength && this.DelayForNextPage == other.DelayForNextPage;
        }


        public LantavoRotation CalculateResultingRotation(bool useLegendPosition, LantavoCorner legendLocation, LantavoOrientation originalOrientation, LantavoMirroring mirroring)
        {
            // The legend path is taken only when useLegendPosition is set and neither the given
            // corner nor this mapping's corner is NE. Otherwise the result falls back on the
            // original orientation.
            LantavoRotation resultingRotation;

            // case legend position indicates resulting rotation
            if(useLegendPosition && legendLocation != LantavoCorner.NE && this.LegendLocation != LantavoCorner.NE)
            {
                // For mirrored output, the corner is flipped left to right before the comparison:
                // SE and SW swap, and SSE and SSW swap. Any other corner is kept.
                LantavoCorner check = legendLocation;
                if(mirroring == LantavoMirroring.Mirrored)
                {
                    switch(legendLocation)
                    {
                        case LantavoCorner.SE:
                            check = LantavoCorner.SW;
                            break;
                        case LantavoCorner.SW:
                            check = LantavoCorner.SE;
                            break;
                        case LantavoCorner.SSE:
                            check = LantavoCorner.SSW;
                            break;
                        case LantavoCorner.SSW:
                            check = LantavoCorner.SSE;
                            break;
                    }
                }

                // For example, a mirrored document legend at SE becomes SW. Against a mapping
                // legend at SW, both corners map to R180, and Minus is called with R180 and R180.
                resultingRotation = NecessaryRotation(check, this.LegendLocation);
            }
            // case legend is unspecified and portrait
            else if(LantavoOrientation.Portrait == originalOrientation)
            {
                // The legend could not be used, so the portrait fallback is taken even when
                // useLegendPosition was requested.
                resultingRotation = FallbackRotationPortrait;

            }
            // case legend is unspecified and landscape
            else if(LantavoOrientation.Landscape == originalOrientation)
            {
                resultingRotation = FallbackRotationLandscape;


            }
            else
            {
                // Any orientation other than Portrait or Landscape gives no rotation.
                resultingRotation = LantavoRotation.None;
            }

            return resultingRotation;
        }

        /// <summary>
        /// Each corner is turned into a rotation, and Minus is called with the target's rotation
        /// first and the source's rotation second.
        /// </summary>
        private static LantavoRotation NecessaryRotation(LantavoCorner source, LantavoCorner target)
        {
            LantavoRotation sourceRotation = CornerToRotation(source);
            LantavoRotation targetRotation = CornerToRotation(target);
            LantavoRotation resultingRotation = LantavoNewToolsPortable.Minus(targetRotation, sourceRotation);

            return resultingRotation;
        }

        /// <summary>
        /// Only four corners have a rotation: SE gives R90, SW gives R180, SSW gives R270 and SSE
        /// gives R0. Every other corner, NE included, gives None.
        /// </summary>
        private static LantavoRotation CornerToRotation(LantavoCorner corner)
        {
            LantavoRotation sourceRotation = LantavoRotation.None;
            
            switch(corner)
            {
                case LantavoCorner.SE:
                    sourceRotation = LantavoRotation.R90;
                    break;
                case LantavoCorner.SW:
                    sourceRotation = LantavoRotation.R180;
                    break;
                case LantavoCorner.SSW:
                    sourceRotation = LantavoRotation.R270;
                    break;
                case LantavoCorner.SSE:
                    sourceRotation = LantavoRotation.R0;
                    break;
            }

            return sourceRotation;
        }

        /// <summary>
        /// Lets derived classes raise a notification through the same path the setters use.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            this.RaisePropertyChanged(propertyName);
        }

        /// <summary>
        /// Both ranges start as fresh, separate instances, which the copy constructor and
        /// ValueEqualizeTo rely on when they fill them in place.
        /// </summary>
        public LantavoRollWidthMapping()
        {
            _shortEdgeRange = new LantavoMillimeterRange();
            _longEdgeRange = new LantavoMillimeterRange();
        }

        #region set if script policy assigned otherwise set to default

        private LantavoRotation _fallbackRotationLandscape;
        [DataMember]
        public LantavoRotation FallbackRotationLandscape
        {
            get
            {
                return _fallbackRotationLandscape;
            }
            set
            {
                if(_fallbackRotationLandscape != value)
                {
                    _fallbackRotationLandscape = value;
                    this.RaisePropertyChanged("FallbackRotationLandscape");
                }
            }
        }

        private LantavoRotation _fallbackRotationPortrait;
        [DataMember]
        public LantavoRotation FallbackRotationPortrait
        {
            get
            {
                return _fallbackRotationPortrait;
            }
            set
            {
                if(_fallbackRotationPortrait != value)
                {
                    _fallbackRotationPortrait = value;
                    this.RaisePropertyChanged("FallbackRotationPortrait");
                }
            }
        }

        private double _rollWidth;
        [DataMember]
        public double RollWidth
        {
            get
            {
                return _rollWidth;
            }
            set
            {
                if(_rollWidth != value)
                {
                    _rollWidth = value;
                    this.RaisePropertyChanged("RollWidth");
                }
            }
        }

        private LantavoCorner _legendLocation;
        [DataMember]
        public LantavoCorner LegendLocation
        {
            get
            {
                return _legendLocation;
            }
            set
            {
                if(_legendLocation != value)
                {
                    _legendLocation = value;
                    this.RaisePropertyChanged("LegendLocation");
                }
            }
        }

        private int _foldingProgramNumber;
        [DataMember]
        public int FoldingProgramNumber
        {
            get
            {
                return _foldingProgramNumber;
            }
            set
            {
                if(_foldingProgramNumber != value)
                {
                    _foldingProgramNumber = value;
                    this.RaisePropertyChanged("FoldingProgramNumber");
                }
            }
        }

        private LantavoAnchorRoll _alignment;
        [DataMember]
        public LantavoAnchorRoll Alignment
        {
            get
            {
                return _alignment;
            }
            set
            {
                if(_alignment != value)
                {
                    _alignment = value;
                    this.RaisePropertyChanged("Alignment");
                }
            }
        }

        private int _mediaSizeId;
        [DataMember]
        public int MediaSizeId
        {
            get
            {
                return _mediaSizeId;
            }
            set
            {
                if(_mediaSizeId != value)
                {
                    _mediaSizeId = value;
                    this.RaisePropertyChanged("MediaSizeId");
                }
            }
        }

        private String _snapToLength;
        [DataMember]
        public string SnapToLength
        {
            get
            {
                return _snapToLength;
            }
            set
            {
                // For strings, != compares text, so assigning an equal but different string
                // instance does not notify.
                if(_snapToLength != value)
                {
                    _snapToLength = value;
                    this.RaisePropertyChanged("SnapToLength");
                }
            }
        }

        private int _delayForNextPage;

        /// <summary>
        /// These are public bounds that callers can consult. The DelayForNextPage setter itself
        /// stores any int as given.
        /// </summary>
        public const double MinimumDelayForNextPage = 0;
        public const double MaximumDelayForNextPage = 5000;

        [DataMember]
        public int DelayForNextPage
        {
            get
            {
                return _delayForNextPage;
            }
            set
            {
                if(_delayForNextPage != value)
                {
                    _delayForNextPage = value;
                    this.RaisePropertyChanged("DelayForNextPage");
                }
            }
        }

        /// <summary>
        /// Backing field that may be assigned in CTOR
        /// </summary>
        private LantavoMillimeterRange _shortEdgeRange;
        [DataMember]
        public LantavoMillimeterRange ShortEdgeRange
        {
            get
            {
                return _shortEdgeRange;
            }
            set
            {
                // The check compares references, so assigning a different range object with equal
                // content still replaces the field and notifies. Assigning null is also accepted.
                if(!ReferenceEquals(_shortEdgeRange, value))
                {
                    _shortEdgeRange = value;
                    this.RaisePropertyChanged("ShortEdgeRange");
                }
            }
        }
        
        /// <summary>
        /// Backing field that may be assigned in CTOR
        /// </summary>
        private LantavoMillimeterRange _longEdgeRange;
        [DataMember]
        public LantavoMillimeterRange LongEdgeRange
        {
            get
            {
                return _longEdgeRange;
            }
            set
            {
                if(!ReferenceEquals(_longEdgeRange, value))
                {
                    _longEdgeRange = value;
                    this.RaisePropertyChanged("LongEdgeRange");
                }
            }
        }

        #endregion

        #region ILantavoValueEquatable Interface Members

        /// <summary>
        /// The scalar properties are compared first and the ranges last. ignoreId is passed on only
        /// to the ranges' own ValueEquals.
        /// </summary>
        public virtual bool ValueEquals(LantavoRollWidthMapping other, bool ignoreId)
        {
            if(other == null)
            {
                return false;
            }

            if(ReferenceEquals(other, this))
            {
                return true;
            }

            if(this.GetType() != other.GetType())
            {
                return false;
            }

            if(this.FallbackRotationLandscape != other.FallbackRotationLandscape)
            {
                return false;
            }

            if(this.FallbackRotationPortrait != other.FallbackRotationPortrait)
            {
                return false;
            }

            if(this.RollWidth != other.RollWidth)
            {
                return false;
            }

            if(this.LegendLocation != other.LegendLocation)
            {
                return false;
            }

            if(this.FoldingProgramNumber != other.FoldingProgramNumber)
            {
                return false;
            }

            if(this.Alignment != other.Alignment)
            {
                return false;
            }

            if(this.MediaSizeId != other.MediaSizeId)
            {
                return false;
            }

            if(this.SnapToLength != other.SnapToLength)
            {
                return false;
            }

            if(this.DelayForNextPage != other.DelayForNextPage)
            {
                return false;
            }

            // A null range on this object matches only a null range on the other. A non-null range
            // delegates to its ValueEquals, which then receives the other object's range, possibly
            // null.
            if(this.ShortEdgeRange == null ? other.ShortEdgeRange != null : !this.ShortEdgeRange.ValueEquals(other.ShortEdgeRange, ignoreId))
            {
                return false;
            }

            if(this.LongEdgeRange == null ? other.LongEdgeRange != null : !this.LongEdgeRange.ValueEquals(other.LongEdgeRange, ignoreId))
            {
                return false;
            }

            return true;
        }

        #endregion

        #region ILantavoValueEqualizable Interface Members

        /// <summary>
        /// The scalars are copied through their setters, notifying for each one that differs. The
        /// ranges are then equalized in place, so this object keeps its own range instances.
        /// </summary>
        public void ValueEqualizeTo(LantavoRollWidthMapping other, Action<Object> actionWhenRemoved)
        {
            if(other == null)
            {
                throw new ArgumentNullException("other");
            }
            
            this.FallbackRotationLandscape = other.FallbackRotationLandscape;
            this.FallbackRotationPortrait = other.FallbackRotationPortrait;
            this.RollWidth = other.RollWidth;
            this.LegendLocation = other.LegendLocation;
            this.FoldingProgramNumber = other.FoldingProgramNumber;
            this.Alignment = other.Alignment;
            this.MediaSizeId = other.MediaSizeId;
            this.SnapToLength = other.SnapToLength;
            this.DelayForNextPage = other.DelayForNextPage;

            // Both of this object's ranges must be non-null here. The removal callback is passed
            // to them as null.
            this.ShortEdgeRange.ValueEqualizeTo(other.ShortEdgeRange, null);
            this.LongEdgeRange.ValueEqualizeTo(other.LongEdgeRange, null);
        }

        #endregion

        #region INotifyPropertyChanged implementation

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            LantavoNewToolsPortable.Raise(PropertyChanged, this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
