using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ComponentModel;
using System.Globalization;

namespace De.Lantavo.Common.Model
{
    /// <summary>
    ///     Represents an instance of the database entity "LantavoFilterSnapBlackWhite".
    ///     This class has the StandardImplementationPattern V3.7.10.
    /// </summary>
    [DataContract(IsReference = true)]
    public class LantavoFilterSnapBlackWhite : INotifyPropertyChanged, ILantavoJobDefinitionEntity<LantavoFilterSnapBlackWhite>
    {
        /// <summary>
        /// Generated per instance in the constructor. It is compared in ContentEquals and
        /// ValueEquals unless ignoreId is true. CopyContent and ValueEqualizeTo never copy it.
        /// </summary>
        private long _id;
        /// <summary>
        /// Created in the constructor, so a new instance always holds both point settings. Only the
        /// setters can replace one with another instance or with null.
        /// </summary>
        private LantavoBlackWhitePointSetting _blackPoint;
        private LantavoBlackWhitePointSetting _whitePoint;

        #region Constructors and Destructors

        #region Contract Reference Implementation

        /// <summary>
        ///     Clones the given <paramref name="value" /> and creates a new instance of type
        ///     <see cref="LantavoFilterSnapBlackWhite" />.
        /// </summary>
        /// <param name="value">Deep copy performed from the given <paramref name="value"/></param>
        /// <exception cref="ArgumentNullException">
        ///     If the given <paramref name="value" /> is <c>null</c>.
        /// </exception>
        public LantavoFilterSnapBlackWhite(LantavoFilterSnapBlackWhite value)
            : this()
        {
            // The chained this() has already generated a fresh Id and reset both points. The clone
            // therefore keeps its own Id, and only the point contents come from value.
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            // Copies into this instance's own point objects instead of taking the source
            // references, so the clone and value do not share point settings.
            CopyContent(value);
        }

        #endregion

        /// <summary>
        ///     Initializes a new instance of the <see cref="LantavoFilterSnapBlackWhite" /> class.
        /// </summary>
        public LantavoFilterSnapBlackWhite()
        {
            // Both point objects must exist before the Reset call below, because Reset calls into
            // them.
            _blackPoint = new LantavoBlackWhitePointSetting();
            _whitePoint = new LantavoBlackWhitePointSetting();
            // Ids come from the generator for this type. A copy made through the copy constructor
            // also gets a new one here.
            _id = LantavoIdGenerator.GenerateNewInt64<LantavoFilterSnapBlackWhite>();
            
            // Runs last in the constructor, after both point objects and the Id are assigned.
            AdditionalLantavoFilterSnapBlackWhiteInitialization();
        }

        /// <summary>
        ///     Called after the initialization of LantavoFilterSnapBlackWhite.
        /// </summary>
        private void AdditionalLantavoFilterSnapBlackWhiteInitialization()
        {
            Reset();
        }
        #endregion

        #region Methods

        /// <summary>
        ///     Copies the content of the given source.
        /// </summary>
        /// <param name="source">source of copy operation</param>
        public void CopyContent(LantavoFilterSnapBlackWhite source)
        {
            // Requires both point settings of this instance to be non-null, because the content is
            // copied into them. Id is left unchanged.
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            BlackPoint.CopyContent(source.BlackPoint);
            WhitePoint.CopyContent(source.WhitePoint);
        }

        /// <summary>
        ///     Resets the black and white point settings.
        /// </summary>
        public void Reset()
        {
            // Resets the content of the existing point objects. Id and the object references stay
            // the same, so this instance raises no PropertyChanged for BlackPoint or WhitePoint
            // here.
            BlackPoint.Reset();
            WhitePoint.Reset();
        }

        /// <summary>
        ///     Returns indication, that the content of this and other is equal.
        /// </summary>
        /// <param name="other">compare partner, can be null</param>
        /// <param name="ignoreId">The member Id of the Instance shall be ignored?</param>
        /// <returns>True if the content of this and other is equal.</returns>
        public bool ContentEquals(LantavoFilterSnapBlackWhite other, bool ignoreId)
        {
            // Null never equals. The same reference always does. A subclass instance never equals
            // a base instance, because exact runtime types are compared.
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

            // ignoreId is also handed down to both point settings, so their Ids are compared or
            // ignored together with this one.
            if (!ignoreId && Id != other.Id)
            {
                return false;
            }

            // Two null points count as equal. A null point on one side only makes the result
            // false.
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

        /// <summary>
        /// Renders the values as string.
        /// </summary>
        /// <returns>a string with this content</returns>
        public override string ToString()
        {
            // Invariant culture keeps the text independent of the current thread culture. A null
            // point renders as empty parentheses, for example "BlackPoint=(), WhitePoint=(...)".
            return string.Format(CultureInfo.InvariantCulture, "BlackPoint=({0}), WhitePoint=({1})", BlackPoint, WhitePoint);
        }

        #endregion

        #region Properties

        #region Scalar Properties

        /// <summary>
        ///     Gets or sets the value for <see cref="ILantavoEntityId{T}.Id" />
        /// </summary>
        [DataMember]
        public long Id
        {
            get { return _id; }

            set
            {
                // PropertyChanged is raised only on an actual change. Setting the same Id again is
                // silent.
                if (_id != value)
                {
                    _id = value;

                    RaisePropertyChanged("Id");
                }
            }
        }
        #endregion

        #region To One Navigation Properties

        /// <summary>
        ///     Gets or sets the value for <see cref="BlackPoint" />
        /// </summary>
        [DataMember]
        public LantavoBlackWhitePointSetting BlackPoint
        {
            get { return _blackPoint; }

            set
            {
                // Compares references, so assigning another instance with equal content still
                // replaces the object and raises PropertyChanged.
                if (!ReferenceEquals(_blackPoint, value))
                {
                    _blackPoint = value;

                    RaisePropertyChanged("BlackPoint");
                }
            }
        }


        /// <summary>
        ///     Gets or sets the value for <see cref="WhitePoint" />
        /// </summary>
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

        #endregion

        #region Implementation of INotifyPropertyChanged (including RaisePropertyChanged)

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        ///     Raises the <see cref="INotifyPropertyChanged.PropertyChanged" /> event.
        /// </summary>
        /// <param name="propertyName">Changed Property name.</param>
        protected void RaisePropertyChanged(string propertyName)
        {
            // Raise is an extension method called on the event field, so this line runs even when
            // no handler is subscribed.
            PropertyChanged.Raise(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion

        #region Implementation of ILantavoJobDefinitionEntity

        /// <summary>
        ///     Gets a value indicating whether this instance is being deserialized.
        /// </summary>
        protected bool IsDeserializing { get; private set; }

        /// <summary>
        ///     Will be called at the beginning of deserialization.
        /// </summary>
        /// <param name="context">The context.</param>
        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            // DataContractSerializer does not run constructors, so on deserialization the point
            // settings and Id come only from the serialized data. This flag is true only between
            // this callback and OnDeserializedMethod.
            IsDeserializing = true;
        }

        /// <summary>
        ///     Will be called at the ending of deserialization.
        /// </summary>
        /// <param name="context">The context.</param>
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
        }

        /// <summary>
        ///     Will be called when the properties "Id" and "Id;TargetId" are compared.
        /// </summary>
        public static readonly IEqualityComparer<LantavoFilterSnapBlackWhite> IdComparer =
            new LantavoTransformationComparer<LantavoFilterSnapBlackWhite, long>(x => x.Id);

        #region Testbed access of child navigation elements

        /// <summary>
        ///     Fixes temporary Ids in the object graph.
        /// </summary>
        public virtual void FixTemporaryIdsOnObjectGraph()
        {
            // Id is [LocationVolatile].
            if (Id <= 0)
            {
                // Reset temporary locally incremented Id for testbed synchronisation.
                Id = LantavoIdGenerator.GenerateNewInt64<LantavoFilterSnapBlackWhite>();
            }
        }

        #endregion

        #region Testbed synchronization

        /// <summary>
        ///     Returns indication, that this and other are equal (concerning the given f_PascalName "f_Id").
        ///     This indication is based on all remaining values in a file.
        ///     Navigation elements of other navigation elements are not considered.
        /// </summary>
        /// <param name="other">compare partner, can be null</param>
        /// <param name="ignoreId">The  member Id of the Instance shall be ignored? E.g. true for comparing conto elements with new newly generated ids.</param>
        /// <returns>True if this and other are equal.</returns>
        public virtual bool ValueEquals(LantavoFilterSnapBlackWhite other, bool ignoreId)
        {
            // NULL-Value and other.GetType() = this.GetType() check
            if (other == null)
            {
                // Null never equals. The same reference always does. Exact runtime types must
                // match.
                return false;
            }

            // reference (de:Referenz) equal
            if (ReferenceEquals(other, this))
            {
                return true;
            }

            // Must be same type.
            if (other.GetType() != GetType())
            {
                return false;
            }

            #region Scalar properties

            // Same rule as ContentEquals. This path reads the fields directly and calls
            // ValueEquals on the point settings instead of ContentEquals.
            if (Id != other.Id && !ignoreId)
            {
                return false;
            }

            #endregion

            #region To one navigations
            // Both null counts as equal. Null on one side only is a mismatch.
            if (_blackPoint == null)
            {
                if (other._blackPoint != null)
                {
                    return false;
                }
            }
            else
            {
                if (!_blackPoint.ValueEquals(other._blackPoint, ignoreId))
                {
                    return false;
                }
            }

            #endregion

            #region To one navigations
            if (_whitePoint == null)
            {
                if (other._whitePoint != null)
                {
                    return false;
                }
            }
            else
            {
                if (!_whitePoint.ValueEquals(other._whitePoint, ignoreId))
                {
                    return false;
                }
            }

            #endregion

            return true;
        }

        /// <summary>
        ///     Synchronizes scalar values from the <paramref name="other" /> instance to this conto instance,
        ///     for all values different from each other.
        ///     Navigation element references are built.
        /// </summary>
        /// <param name="other">why should This object be changed?</param>
        /// <param name="actionWhenRemoved">
        ///     Callback when <c>one of the current elements</c> is removed.
        ///     <remarks>
        ///         For embedded collection object graphs.
        ///         A method with parameter value the reference of the removed element with an return type void.
        ///         If not specified: Removed objects will be removed from DbContext, avoid DbContext corruption.
        /// </remarks>
        /// </param>
        /// <exception cref="ArgumentNullException">
        ///     If the given <paramref name="other" /> is
        ///     <c>null</c>.
        /// </exception>
        public void ValueEqualizeTo(LantavoFilterSnapBlackWhite other, Action<object> actionWhenRemoved)
        {
            #region Argumentchecks

            // other must not be null. This instance's own point settings must also be non-null,
            // since the values are aligned into them.
            if (other == null)
            {
                throw new ArgumentNullException("other");
            }

            #endregion
            // ValueEqualizeTo associated children
            this._blackPoint.ValueEqualizeTo(other.BlackPoint, null);
            // The white point is aligned after the black point, each with a null removal callback.
            // This method never changes Id.
            this._whitePoint.ValueEqualizeTo(other.WhitePoint, null);
        }
        /// <summary>
        ///     The callOnEntity algorithm is applied to the object graph on all related children.
        ///     It does no further actions.
        /// </summary>
        /// <param name="initialAction">
        ///     <para>
        ///         What gets callend before children found in <see cref="ILantavoJobDefinitionEntity"/>
        ///     </para>
        ///     <para>
        ///         Bundle of method call operations. <c>null</c> is not allowed.
        ///     </para>
        /// </param>
        /// <param name="parentAction">
        ///     <para>
        ///         What gets called when a parent is found in <see cref="ILantavoJobDefinitionEntity"/>
        ///     </para>
        /// </param>
        /// <param name="finalAction">
        ///     What gets callend after children found in <see cref="ILantavoJobDefinitionEntity"/>
        /// </param>
        /// <param name="exclusion">
        ///     <para>
        ///         Exclusion condition predicate, which stops the evaluation when it returns <c>true</c>.
        ///     </para>
        ///     <remarks>
        ///         parameter value <c>this</c> instance and the return value indicates the exclusion/stop condition.
        ///     </remarks>
        /// </param>
        public virtual void CallOnObjectGraph(
            Action<ILantavoJobDefinitionEntity> initialAction, 
            Action<ILantavoJobDefinitionEntity, ILantavoJobDefinitionEntity> parentAction,
            Action<ILantavoJobDefinitionEntity> finalAction,
            Func<ILantavoJobDefinitionEntity, bool> exclusion)
        {
            // A true exclusion result skips both actions.
            if (exclusion != null && exclusion(this))
            {
                return;
            }

            // Only this instance is passed to the actions, and parentAction is never called here.
            // Either action may be null.
            initialAction?.Invoke(this);

            finalAction?.Invoke(this);
        }
        /// <summary>
        ///     Gets the name of the property representing the inverse association end of the navigate operation
        ///     to the parent entity.
        /// </summary>
        /// <value>
        ///     Return <code>null</code> if the entity is level 1 (root-level).
        /// </value>
        public virtual string ParentNavigationPropertyName { get { return ParentNavigationPropertyNameStatic; } }

        /// <summary>
        ///     Gets the static  name of the property representing the inverse association end of the navigate operation
        ///     to the parent entity.
        /// </summary>
        /// <value>
        ///     Return <code>null</code> if the entity is level 1 (root-level).
        /// </value>
        /// <remarks>
        ///     Cannot be customized.
        /// </remarks>
        public static string ParentNavigationPropertyNameStatic { get; } = null;

        /// <summary>
        ///     Gets a list of all simple (non parent hierarchy) related entities.
        /// </summary>
        /// <returns>List of all names contained in this class, that represent a related element..</returns>
        /// <remarks>
        ///     In this entity class, excluded navigation properties are removed (see IPD
        ///     ns:completeName="LantavoCompany.MergedFileDetailConfiguration")
        /// </remarks>
        public virtual IReadOnlyList<string> NonParentNavigationPropertyNamesWithFileDetail { get { return NonParentNavigationPropertyNamesStatic; } }

        /// <summary>
        ///     Gets a list of all  static navigation properties "FileDetail"
        ///     contained in this class.
        /// </summary>
        /// <returns>List of all names contained in this class, that enter the FileDetail hierarchy.</returns>
        /// <remarks>
        ///     In this entity class, excluded navigation properties are removed (see IPD
        ///     ns:completeName="LantavoCompany.MergedFileDetailConfiguration") Cannot be customized.
        /// </remarks>
        public static IReadOnlyList<string> NonParentNavigationPropertyNamesStatic { get; } = new List<string>();

        /// <summary>
        ///     Gets a list of all simple (non parent hierarchy) related entities.
        /// </summary>
        /// <returns>List of all names contained in this class, that represent a related element.</returns>
        /// <remarks>
        ///     In this entity class, excluded navigation properties are removed (see IPD
        ///     ns:completeName="LantavoCompany.MergedFileDetailConfiguration")
        /// </remarks>
        public virtual IReadOnlyList<string> NonParentNavigationPropertyNamesWithoutFileDetail { get { return NonParentNavigationPropertyNamesStatic; } }

        /// <summary>
        ///     Gets a list of all simple (non parent hierarchy) containing records.
        /// </summary>
        /// <returns>List of all names contained in this class, that represent a related element.</returns>
        /// <remarks>
        ///     In this entity class, excluded navigation properties are removed (see IPD
        ///     ns:completeName="LantavoCompany.MergedFileDetailConfiguration"). Stop at <c>BaseEntity</c> as no relations are visible from
        ///     root item.<para />
        ///     The path list is completed with an instance after every entry to
        ///     allow a client to enable logging for all entries.<para />
        ///     Examples: <c>RefA</c> [end], <c>RefA&lt;Inst1&gt;</c> [new],...,<c>RefA&lt;Inst1&gt;, RefB&lt;Inst2&gt;, RefD(n)&lt;InstN&gt;</c>
        ///     [end].
        /// </remarks>
        public virtual IReadOnlyList<string> NonParentNavigationPropertyPaths { get { return NonParentNavigationPropertyPathsStatic; } }

        /// <summary>
        ///     Gets a list of all simple (non parent hierarchy) containing records.
        /// </summary>
        /// <attention>
        /// This property is obsolated and will be deleted later. Please don't use this property anymore, use <see cref="NonParentNavigationPropertyPaths"/> instead!
        /// </attention>
        /// <returns>List of all names contained in this class, that represent a related element.</returns>
        /// <remarks>
        ///     In this entity class, excluded navigation properties are removed (see IPD
        ///     ns:completeName="LantavoCompany.MergedFileDetailConfiguration"). Stop at <c>BaseEntity</c> as no relations are visible from
        ///     root item.<para />
        ///     Examples: <c>RefA</c> [end], <c>RefA &gt; RefB &gt; RefD(n)</c> [end].
        /// </remarks>
        public virtual IReadOnlyList<string> NonParentNavigationPropertyPathsReduced { get { return NonParentNavigationPropertyPathsReducedStatic; } }

        /// <summary>
        ///     Gets a list of all simple (non parent hierarchy) containing records.
        /// </summary>
        /// <returns>List of all names contained in this class, that represent a related element.</returns>
        /// <remarks>
        ///     See description of\
        ///		<see cref="ILantavoJobDefinitionEntity.NonParentNavigationPropertyPaths" />.
        /// </remarks>
        public static IReadOnlyList<string> NonParentNavigationPropertyPathsStatic { get; } = new List<string>();

        /// <summary>
        ///     Gets a list of all simple (non parent hierarchy) containing records.
        /// </summary>
        /// <attention>
        /// This property is obsolated and will be deleted later. Please don't use this property anymore, use <see cref="NonParentNavigationPropertyPathsStatic"/> instead!
        /// </attention>
        /// <returns>List of all names contained in this class, that represent a related element.</returns>
        /// <remarks>
        ///     See description of
        ///		<see cref="ILantavoJobDefinitionEntity.NonParentNavigationPropertyPathsReduced" />.
        /// </remarks>
        public static IReadOnlyList<string> NonParentNavigationPropertyPathsReducedStatic { get; } = new List<string>();

        #endregion
        #endregion
    }
}
