using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Runtime.Serialization;

namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// Gets offset in millimeters according to LANTAVO JdfConventions.
    /// </summary>
    /// <remarks>
    ///  the <see cref="Horizontal"/> and <see cref="Vertical"/> values are vales as they relate to the X and Y axis of the Canvas/UI.
    ///  The values must be converted or identified to be the correct with respect to the Paper for correct interpretation and results.
    ///  Conventions state that
    ///  JDF defines left relative to media.<br/>
    ///  STP defines Left Relative to UI - this is represented here
    /// 
    /// <para><see cref="Vertical"/> conventions.</para>
    /// JDF (clockwise) defines the top edge of the sheet as 0 and defines the fold direction in clockwise rotation - that is
    /// the top edge is the fold edge and the 1st and 3rd quadrants use lower relative index values then the 2nd and 4th quadrant;
    /// a typical y-coordinates system (JDF is defined in terms of x and y not Horizontal/vertical).
    /// This is implemented with default settings by this project.
    /// 
    /// STP (counterclockwise) defines the  bottom edge of the sheet as 0 and defines the fold direction in counterclockwise rotation
    /// that is the bottom edge is the fold edge and the 1st and 3rd quadrants use lower relative index values then the 2nd and 4th quadrant,
    /// this is different to the default y-coordinate interpretation.
    /// </remarks>
    [DataContract(IsReference = true)]
    public class LantavoMillimeterOffset : INotifyPropertyChanged, ILantavoValueEquatable<LantavoMillimeterOffset>, ILantavoValueEqualizable<LantavoMillimeterOffset>
    {
        /// <summary>
        /// Both values are in UI canvas axes, as described in the class remarks; no range or sign
        /// checks are applied.
        /// </summary>
        private double _vertical;

        private double _horizontal;

        /// <summary>
        /// Gets horizontal offset property name raising names, used to be more cpu friendly raising notify events.
        /// </summary>
        public const string HorizontalPropertyName = "Horizontal";

        /// <summary>
        /// Gets vertical property name raising names, used to be more cpu friendly raising notify events.
        /// </summary>
        public const string VerticalPropertyName = "Vertical";

        /// <summary>
        /// Initializes a new instance of the <see cref="LantavoMillimeterOffset"/> class.
        /// </summary>
        public LantavoMillimeterOffset()
        {
        }

        /// <summary>
        /// Gets or sets the vertical part of the offset.
        /// </summary>
        [DataMember]
        public double Vertical
        {
            get { return _vertical; }
            set {
                // Exact double comparison: NaN always raises a notification, while -0.0 over 0.0
                // raises none.
                if (_vertical == value){ return; }
                _vertical = value;
                this.RaisePropertyChanged(VerticalPropertyName);
            }
        }

        /// <summary>
        /// Gets or sets the horizontal part of the offset.
        /// </summary>
        [DataMember]
        public double Horizontal
        {
            get { return _horizontal; }
            set
            {
                if (_horizontal == value){ return; }
                _horizontal = value;
                this.RaisePropertyChanged(HorizontalPropertyName);
            }
        }

        /// <inheritdoc/>
        public virtual bool ValueEquals(LantavoMillimeterOffset other, bool ignoreId)
        {
            /*
             * Compare the objects by value - use a chain of logical ands.
             */

            if (other == null)
            {
                return false;
            }

            // ReSharper disable once PossibleUnintendedReferenceComparison
            if (other == this)
            {
                return true;
            }

            // An exact type match is required, so a derived offset never equals a base one with
            // the same values.
            if (other.GetType() != GetType())
            {
                return false;
            }

            // Exact comparison with no tolerance; a NaN component makes two distinct instances
            // unequal.
            if (Vertical != other.Vertical)
            {
                return false;
            }

            if (Horizontal != other.Horizontal)
            {
                return false;
            }

            return true;
        }

        /// <inheritdoc/>
        public void ValueEqualizeTo(LantavoMillimeterOffset other, Action<object> actionWhenRemoved)
        {
            if (other == null)
            {
                throw new ArgumentNullException("other");
            }

            // actionWhenRemoved is not used. Vertical is set first here but Horizontal first in
            // CopyContent and the constructors, so notification order differs.
            Vertical = other.Vertical;
            Horizontal = other.Horizontal;
        }

        /// <summary>
        /// This event is raised if any of this entry properties has been changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// This method raises the <see cref="PropertyChanged"/> event with the given property name in sender.
        /// </summary>
        /// <param name="propertyName"> the name of property that was changed.</param>
        protected void RaisePropertyChanged(string propertyName)
        {
            PropertyChanged.Raise(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// This method copies the content of the source into this instance.
        /// </summary>
        /// <param name="source"> the instance to take the values from.</param>
        /// <remarks>
        /// This method uses sender properties, event though CodeAnalysis does not recommend this.
        /// In context of the application this won't be a problem because the Layout items knows how they are set.
        /// The Layout Item UI disables and enables the sender control if it is updated.
        /// </remarks>
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", Justification = "No supported immutable pattern for common code model.")]
        public void CopyContent(LantavoMillimeterOffset source)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            // This assigns the same values as ValueEqualizeTo, in the opposite order.
            Horizontal = source.Horizontal;
            Vertical = source.Vertical;
        }

        /// <summary>
        /// This method rteturns a textual representation of the storage of instance properties.
        /// </summary>
        /// <returns> the textual representation of the storage of the instance properties.</returns>
        public override string ToString()
        {
            // Current culture makes the decimal separator locale-dependent, e.g. "(H:1,5, V:2)".
            return string.Format(
                                 CultureInfo.CurrentCulture,
                                 "(H:{0}, V:{1})",
                                 Horizontal,
                                 Vertical);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LantavoMillimeterOffset"/> class.
        /// </summary>
        /// <param name="horizontal"> the horizontal part of the offset.</param>
        /// <param name="vertical"> the vertical part of the offset.</param>
        public LantavoMillimeterOffset(double horizontal, double vertical)
            : this()
        {
            // Parameter order is horizontal then vertical, the reverse of the field declarations.
            this.Horizontal = horizontal;
            this.Vertical = vertical;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LantavoMillimeterOffset"/> class.
        /// </summary>
        /// <param name="millimeterOffset">the offset here are copied from.</param>
        /// <exception cref="ArgumentNullException"> thrown if <paramref name="millimeterOffset"/> is <c>null</c>.</exception>
        public LantavoMillimeterOffset(LantavoMillimeterOffset millimeterOffset)
            : this()
        {
            // The null check must come before the copy because both values are read from the
            // argument.
            if (millimeterOffset == null)
            {
                throw new ArgumentNullException("millimeterOffset");
            }

            this.Horizontal = millimeterOffset.Horizontal;
            this.Vertical = millimeterOffset.Vertical;
        }
    }
}
