/*
 * Holds one rule that maps a source color value to a target color value, together with an active
 * flag and a short radius, and makes it observable, copyable, comparable and serializable. The
 * parameterless constructor creates both color objects and draws an Id from LantavoIdGenerator.
 * CopyContent and ValueEqualizeTo later write into those same color objects rather than replacing
 * them. Each property setter raises PropertyChanged only when the stored value changes. The entity
 * reports no parent and no navigable children, so graph walks touch only this object.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// A color exchange is a rule for exchanging colors. The source is defined by one color, the target by one other color.
    /// </summary>
    [DataContract(IsReference = true)]
    public class LantavoColorExchange : System.ComponentModel.INotifyPropertyChanged, ILantavoJobDefinitionEntity<LantavoColorExchange>
    {
        #region Construction

        /// <summary>
        /// this() runs first and builds fresh color objects and a new Id, then CopyContent fills in
        /// the values. The copy therefore keeps its own Id and does not hold value's color
        /// instances.
        /// </summary>
        public LantavoColorExchange(LantavoColorExchange value)
            : this()
        {
            if (value == null)
                throw new ArgumentNullException("value");

            CopyContent(value);
        }

        /// <summary>
        /// Copies Active, both colors and ExchangeRadius, but not Id. The color fields are never
        /// reassigned here: each color's CopyContent writes into the instance this object already
        /// holds, so anything bound to SourceColor or TargetColor keeps the same object.
        /// </summary>
        public void CopyContent(LantavoColorExchange value)
        {
            if (value == null)
                throw new ArgumentNullException("value");

            Active = value.Active;
            SourceColor.CopyContent(value.SourceColor);
            TargetColor.CopyContent(value.TargetColor);
            ExchangeRadius = value.ExchangeRadius;
        }

        /// <summary>
        /// Compares field by field and stops at the first difference, using the colors'
        /// ContentEquals. With ignoreId true, two separately constructed exchanges with equal
        /// settings compare equal despite their different generated Ids.
        /// </summary>
        public bool ContentEquals(LantavoColorExchange other, bool ignoreId)
        {
            if (other == null)
                return false;

            if (Object.ReferenceEquals(this, other))
                return true;

            // An instance of a derived type never equals a base-type instance, even when every
            // field matches.
            if (this.GetType() != other.GetType())
                return false;

            if (!ignoreId)
            {
                if (Id != other.Id)
                    return false;
            }

            if (Active != other.Active)
                return false;
            if (ExchangeRadius != other.ExchangeRadius)
                return false;
            // Two null colors count as equal; when this side is non-null, the color's own
            // ContentEquals decides.
            if (!(this.SourceColor == null ? other.SourceColor == null : this.SourceColor.ContentEquals(other.SourceColor, ignoreId)))
                return false;
            if (!(this.TargetColor == null ? other.TargetColor == null : this.TargetColor.ContentEquals(other.TargetColor, ignoreId)))
                return false;
            return true;
        }

        /// <summary>
        /// Initializes an instance.
        /// </summary>
        public LantavoColorExchange()
        {
            // Both colors exist from construction onward, because CopyContent and ValueEqualizeTo
            // call methods on them directly.
            _sourceColor = new LantavoLabColorValue();
            _targetColor = new LantavoLabColorValue();
            // The Id is drawn once here; FixTemporaryIdsOnObjectGraph draws again only for an Id
            // of zero or below.
            _id = LantavoIdGenerator.GenerateNewInt64<LantavoColorExchange>();
        }



        #endregion

        #region Members

        #region Id
        private long _id;
        /// <summary>
        /// A unique identifier for this object.
        /// </summary>
        [DataMember]
        public long Id
        {
            get
            {
                return _id;
            }
            set
            {
                // Assigning the current value raises no PropertyChanged; every setter in the class
                // follows this pattern.
                if (_id != value)
                {
                    _id = value;
                    RaisePropertyChanged("Id");
                }
            }
        }
        #endregion

        #region ExchangeRadius
        /// <summary>
        /// No range check is made, so any short, including a negative one, is stored and compared
        /// exactly.
        /// </summary>
        private short _exchangeRadius;
        [DataMember]
        public short ExchangeRadius
        {
            get
            {
                return _exchangeRadius;
            }
            set
            {
                if (_exchangeRadius != value)
                {
                    _exchangeRadius = value;
                    RaisePropertyChanged("ExchangeRadius");
                }
            }
        }
        #endregion

        #region Active
        private bool _active;
        [DataMember]
        public bool Active
        {
            get
            {
                return _active;
            }
            set
            {
                if (_active != value)
                {
                    _active = value;
                    RaisePropertyChanged("Active");
                }
            }
        }
        #endregion

        #region SourceColor
        private LantavoLabColorValue _sourceColor;
        [DataMember]
        public LantavoLabColorValue SourceColor
        {
            get
            {
                return _sourceColor;
            }
            set
            {
                // The casts to object bypass any == overload on LantavoLabColorValue, so this is a
                // pure reference check. A different instance with equal values still replaces the
                // field and raises the event.
                if ((object)_sourceColor != (object)value)
                {
                    _sourceColor = value;
                    RaisePropertyChanged("SourceColor");
                }
            }
        }
        #endregion

        #region TargetColor
        private LantavoLabColorValue _targetColor;
        [DataMember]
        public LantavoLabColorValue TargetColor
        {
            get
            {
                return _targetColor;
            }
            set
            {
                if ((object)_targetColor != (object)value)
                {
                    _targetColor = value;
                    RaisePropertyChanged("TargetColor");
                }
            }
        }
        #endregion

        /// <summary>
        /// Replaces an Id of zero or below with a newly generated one and leaves positive Ids
        /// unchanged.
        /// </summary>
        public virtual void FixTemporaryIdsOnObjectGraph()
        {
            if (Id <= 0)
            {
                Id = LantavoIdGenerator.GenerateNewInt64<LantavoColorExchange>();
            }
        }

        /// <summary>
        /// A comparer which compares two instances of the type <see cref="LantavoColorExchange"/> by their <see cref="LantavoColorExchange.Id"/> property.
        /// </summary>
        public static readonly IEqualityComparer<LantavoColorExchange> IdComparer = new LantavoTransformationComparer<LantavoColorExchange, long>(delegate (LantavoColorExchange x) { return x.Id; });
        #endregion

        #region ILantavoValueEquatable<LantavoColorExchange> Members

        /// <summary>
        /// Checks the same fields as ContentEquals in a different order, but compares the colors
        /// with ValueEquals. Id counts only when ignoreId is false, and the same flag is passed on
        /// to the colors.
        /// </summary>
        public virtual bool ValueEquals(LantavoColorExchange other, bool ignoreId)
        {
            if (other == null)
                return false;

            if (Object.ReferenceEquals(other, this))
                return true;

            if (other.GetType() != GetType())
                return false;

            if (Id != other.Id && ignoreId == false)
                return false;

            if (ExchangeRadius != other.ExchangeRadius)
                return false;
            if (Active != other.Active)
                return false;
            if (!(this.SourceColor == null ? other.SourceColor == null : this.SourceColor.ValueEquals(other.SourceColor, ignoreId)))
                return false;
            if (!(this.TargetColor == null ? other.TargetColor == null : this.TargetColor.ValueEquals(other.TargetColor, ignoreId)))
                return false;
            return true;
        }

        /// <summary>
        /// Brings this rule's values in line with other's while keeping this object's Id and color
        /// instances. Each color is equalized in place and receives null for actionWhenRemoved.
        /// </summary>
        public void ValueEqualizeTo(LantavoColorExchange other, Action<Object> actionWhenRemoved)
        {
            if (other == null)
                throw new ArgumentNullException("other");

            ExchangeRadius = other.ExchangeRadius;
            Active = other.Active;
            SourceColor.ValueEqualizeTo(other.SourceColor, null);
            TargetColor.ValueEqualizeTo(other.TargetColor, null);
        }
        #endregion

        #region ILantavoJobDefinitionEntity Members

        /// <summary>
        /// If exclusion selects this object, no action runs. Otherwise initialAction runs and then
        /// finalAction. parentAction is never called because the type has no parent, and the two
        /// color objects are not visited.
        /// </summary>
        public virtual void CallOnObjectGraph(Action<ILantavoJobDefinitionEntity> initialAction, Action<ILantavoJobDefinitionEntity, ILantavoJobDefinitionEntity> parentAction, Action<ILantavoJobDefinitionEntity> finalAction, Func<ILantavoJobDefinitionEntity, bool> exclusion)
        {
            if (exclusion != null && exclusion(this))
                return;

            if (initialAction != null)
                initialAction(this);

            if (finalAction != null)
                finalAction(this);
        }

        public virtual string ParentNavigationPropertyName
        {
            get
            {
                return ParentNavigationPropertyNameStatic;
            }
        }

        /// <summary>
        /// Null means there is no parent navigation property, and every instance reports this same
        /// value.
        /// </summary>
        private static readonly string _parentNavigationPropertyNameStatic = null;
        /// <summary>
        /// Null since the type <see cref="LantavoColorExchange"/> has no parent for navigation.
        /// </summary>
        public static string ParentNavigationPropertyNameStatic
        {
            get { return _parentNavigationPropertyNameStatic; }
        }

        /// <summary>
        /// The variants with and without file detail both return the same shared empty list.
        /// </summary>
        public virtual System.Collections.Generic.IReadOnlyList<string> NonParentNavigationPropertyNamesWithFileDetail
        {
            get
            {
                return NonParentNavigationPropertyNamesStatic;
            }
        }

        public virtual System.Collections.Generic.IReadOnlyList<string> NonParentNavigationPropertyNamesWithoutFileDetail
        {
            get
            {
                return NonParentNavigationPropertyNamesStatic;
            }
        }

        /// <summary>
        /// This field is static, so one list instance serves all exchanges and is handed out as
        /// IReadOnlyList.
        /// </summary>
        private static readonly System.Collections.Generic.IReadOnlyList<string> _nonParentNavigationPropertyNamesStatic =
            new System.Collections.Generic.List<string>(new string[] { });
        /// <summary>
        /// An empty list, since the type <see cref="LantavoColorExchange"/> has no non-parents for navigation.
        /// </summary>
        public static System.Collections.Generic.IReadOnlyList<string> NonParentNavigationPropertyNamesStatic
        {
            get { return _nonParentNavigationPropertyNamesStatic; }
        }

        /// <summary>
        /// The navigation property paths to all navigation properties, except the parent navigation property.
        /// </summary>
        public virtual System.Collections.Generic.IReadOnlyList<string> NonParentNavigationPropertyPaths
        {
            get
            {
                return NonParentNavigationPropertyPathsStatic;
            }
        }

        private static readonly System.Collections.Generic.IReadOnlyList<string> _nonParentNavigationPropertyPathsStatic =
            new System.Collections.Generic.List<string>();
        /// <summary>
        /// An empty list, since the type <see cref="LantavoColorExchange"/> has no non-parents for navigation.
        /// </summary>
        public static System.Collections.Generic.IReadOnlyList<string> NonParentNavigationPropertyPathsStatic
        {
            get { return _nonParentNavigationPropertyPathsStatic; }
        }

        public virtual System.Collections.Generic.IReadOnlyList<string> NonParentNavigationPropertyPathsReduced
        {
            get
            {
                return NonParentNavigationPropertyPathsReducedStatic;
            }
        }

        private static readonly System.Collections.Generic.IReadOnlyList<string> _nonParentNavigationPropertyPathsReducedStatic =
            new System.Collections.Generic.List<string>(new string[] { });
        /// <summary>
        /// An empty list, since the type <see cref="LantavoColorExchange"/> has no non-parents for navigation.
        /// </summary>
        public static System.Collections.Generic.IReadOnlyList<string> NonParentNavigationPropertyPathsReducedStatic
        {
            get { return _nonParentNavigationPropertyPathsReducedStatic; }
        }

        #endregion

        #region INotifyPropertyChanged Members

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Passes the current handler, this object and new event args for the given name to
        /// LantavoNewToolsPortable.Raise.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName)
        {
            De.Lantavo.Common.LantavoNewToolsPortable.Raise(PropertyChanged, this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }

        #endregion

        #region Deserialization

        /// <summary>
        /// Only the two serializer callbacks below change this value, and it is true between them.
        /// This class never reads it; because it is protected, derived types can.
        /// </summary>
        protected bool IsDeserializing { get; private set; }

        /// <summary>
        /// DataContractSerializer calls this before it fills members from the stream. Constructors
        /// are not run on that path, so Id and both colors come solely from the serialized data.
        /// </summary>
        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }

        /// <summary>
        /// Runs after all members have been read and closes the deserialization window.
        /// </summary>
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
        }

        #endregion

    }
}
