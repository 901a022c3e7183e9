using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ComponentModel;

namespace De.Lantavo.Common.Model
{
    /// <summary>
    ///     Represents an instance of the database entity "LantavoFont".
    ///     This class has the StandardImplementationPattern V3.7.10.
    /// </summary>
    [DataContract(IsReference = true)]
    public class LantavoFont : INotifyPropertyChanged, ILantavoJobDefinitionEntity<LantavoFont>
    {
        /// <summary>
        /// Generated in the constructor. It is compared only when ignoreId is false, and
        /// ValueEqualizeTo never aligns it.
        /// </summary>
        private long _id;
        /// <summary>
        /// Both names stay null until set; no defaults are applied.
        /// </summary>
        private string _name;
        private string _replaceFontName;

        #region Constructors and Destructors

        /// <summary>
        ///     Initializes a new instance of the <see cref="LantavoFont" /> class.
        /// </summary>
        public LantavoFont()
        {
            // Each instance gets a new Id from the generator for this type. Unlike the filter
            // classes, there is no Reset step and no copy constructor.
            _id = LantavoIdGenerator.GenerateNewInt64<LantavoFont>();
            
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


        /// <summary>
        ///     Gets or sets the value for <see cref="Name" />
        /// </summary>
        [DataMember]
        public string Name
        {
            get { return _name; }
            set
            {
                // String != compares ordinally and case-sensitively, so changing "Abc" to "abc"
                // raises PropertyChanged, while setting null over null does not.
                if (_name != value)
                {
                    _name = value;

                    RaisePropertyChanged("Name");
                }
            }
        }


        /// <summary>
        ///     Gets or sets the value for <see cref="ReplaceFontName" />
        /// </summary>
        [DataMember]
        public string ReplaceFontName
        {
            get { return _replaceFontName; }
            set
            {
                // Same comparison as Name. Setting null over a name, or an empty string over null,
                // counts as a change.
                if (_replaceFontName != value)
                {
                    _replaceFontName = value;

                    RaisePropertyChanged("ReplaceFontName");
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
            // DataContractSerializer runs no constructor, so a deserialized font takes its Id only
            // from the data. The flag is true only until OnDeserializedMethod runs.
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
        public static readonly IEqualityComparer<LantavoFont> IdComparer =
            new LantavoTransformationComparer<LantavoFont, long>(x => x.Id);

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
                Id = LantavoIdGenerator.GenerateNewInt64<LantavoFont>();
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
        public virtual bool ValueEquals(LantavoFont other, bool ignoreId)
        {
            // NULL-Value and other.GetType() = this.GetType() check
            if (other == null)
            {
                // Null never matches. The same reference always does. Exact runtime types must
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

            // Id is compared only when ignoreId is false. Both names are always compared.
            if (Id != other.Id && !ignoreId)
            {
                return false;
            }
            // Ordinal and case-sensitive. Two null names are equal; a null name and an empty name
            // are not.
            if (Name != other.Name)
            {
                return false;
            }
            // Same rule as Name, so fonts differing only in the case of the replacement name are
            // not equal.
            if (ReplaceFontName != other.ReplaceFontName)
            {
                return false;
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
        public void ValueEqualizeTo(LantavoFont other, Action<object> actionWhenRemoved)
        {
            #region Argumentchecks

            // other must not be null. Only the two names are aligned.
            if (other == null)
            {
                throw new ArgumentNullException("other");
            }

            #endregion

            // Id is never aligned. Name is set before ReplaceFontName, and each raises
            // PropertyChanged only when it differs.
            Name = other.Name;
            ReplaceFontName = other.ReplaceFontName;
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
