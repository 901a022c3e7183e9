using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ComponentModel;
using System.Globalization;

namespace De.Lantavo.Common.Model
{
    /// <summary>
    ///     Represents an instance of the database entity "LantavoFilterSnapGrey".
    ///     This class has the StandardImplementationPattern V3.7.10.
    /// </summary>
    [DataContract(IsReference = true)]
    public class LantavoFilterSnapGrey : INotifyPropertyChanged, ILantavoJobDefinitionEntity<LantavoFilterSnapGrey>
    {
        /// <summary>
        /// Generated in the constructor. CopyContent and ValueEqualizeTo never copy it, and it is
        /// compared only when ignoreId is false.
        /// </summary>
        private long _id;
        /// <summary>
        /// The byte type limits every saturation value to 0..255. This class enforces no relation
        /// between the low, high and maximum values.
        /// </summary>
        private byte _inputSaturationLow;
        private byte _inputSaturationHigh;
        private byte _outputSaturationLow;
        private byte _outputSaturationHigh;
        private byte _outputSaturationMaximum;

        #region Constructors and Destructors

        #region Contract Reference Implementation

        /// <summary>
        ///     Clones the given <paramref name="value" /> and creates a new instance of type
        ///     <see cref="LantavoFilterSnapGrey" />.
        /// </summary>
        /// <param name="value">Deep copy performed from the given <paramref name="value"/></param>
        /// <exception cref="ArgumentNullException">
        ///     If the given <paramref name="value" /> is <c>null</c>.
        /// </exception>
        public LantavoFilterSnapGrey(LantavoFilterSnapGrey value)
            : this()
        {
            // this() has already assigned a fresh Id and applied the Reset defaults before the
            // values are copied.
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            // Only the five saturation values come from value. The Id stays the one just
            // generated.
            CopyContent(value);
        }

        #endregion

        /// <summary>
        ///     Initializes a new instance of the <see cref="LantavoFilterSnapGrey" /> class.
        /// </summary>
        public LantavoFilterSnapGrey()
        {
            // Each instance gets its own Id from the generator for this type. A copy made through
            // the copy constructor gets a new one too.
            _id = LantavoIdGenerator.GenerateNewInt64<LantavoFilterSnapGrey>();
            
            AdditionalLantavoFilterSnapGreyInitialization();
        }

        /// <summary>
        ///     Called after the initialization of LantavoFilterSnapGrey.
        /// </summary>
        private void AdditionalLantavoFilterSnapGreyInitialization()
        {
            // Applies the defaults: 0 for both low values, 255 for the high and maximum values. A
            // new instance therefore equals a reset one when Ids are ignored.
            Reset();
        }
        #endregion

        #region Methods

        /// <summary>
        ///     Returns indication, that the content of this and other is equal.
        /// </summary>
        /// <param name="other">compare partner, can be null</param>
        /// <param name="ignoreId">The member Id of the Instance shall be ignored?</param>
        /// <returns>True if the content of this and other is equal.</returns>
        public bool ContentEquals(LantavoFilterSnapGrey other, bool ignoreId)
        {
            // Delegates to the virtual ValueEquals, so an override in a subclass changes
            // ContentEquals as well.
            return ValueEquals(other, ignoreId);
        }

        /// <summary>
        ///     Copies the content of the given source.
        /// </summary>
        /// <param name="source">source of copy operation</param>
        public void CopyContent(LantavoFilterSnapGrey source)
        {
            // Id is not copied, only the five saturation values.
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            // High is set before Low here, while ValueEqualizeTo sets Low first. Handlers see
            // PropertyChanged in this order, and only for values that differ from the current
            // ones.
            InputSaturationHigh = source.InputSaturationHigh;
            InputSaturationLow = source.InputSaturationLow;
            OutputSaturationHigh = source.OutputSaturationHigh;
            OutputSaturationLow = source.OutputSaturationLow;
            OutputSaturationMaximum = source.OutputSaturationMaximum;
        }

        /// <summary>
        ///     Resets the saturation values to their defaults.
        /// </summary>
        public void Reset()
        {
            // Defaults span the whole byte range: the lows are 0, the highs and the maximum are
            // 255. Any change here also changes what a newly constructed instance holds.
            InputSaturationLow = 0;
            InputSaturationHigh = 255;
            OutputSaturationLow = 0;
            OutputSaturationHigh = 255;
            OutputSaturationMaximum = 255;
        }

        /// <summary>
        /// Renders the values as string.
        /// </summary>
        /// <returns>a string with this content</returns>
        public override string ToString()
        {
            // Invariant culture keeps the numbers independent of the thread culture. After Reset
            // the text is "ISatLo=0, ISatHi=255, OSatLo=0, OSatHi=255, OSatMax=255".
            return string.Format(
                CultureInfo.InvariantCulture,
                "ISatLo={0}, ISatHi={1}, OSatLo={2}, OSatHi={3}, OSatMax={4}",
                InputSaturationLow,
                InputSaturationHigh,
                OutputSaturationLow,
                OutputSaturationHigh,
                OutputSaturationMaximum);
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
        ///     Gets or sets the value for <see cref="InputSaturationLow" />
        /// </summary>
        [DataMember]
        public byte InputSaturationLow
        {
            get { return _inputSaturationLow; }
            set
            {
                // Any byte is accepted, independent of InputSaturationHigh. An equal value raises
                // nothing.
                if (_inputSaturationLow != value)
                {
                    _inputSaturationLow = value;

                    RaisePropertyChanged("InputSaturationLow");
                }
            }
        }


        /// <summary>
        ///     Gets or sets the value for <see cref="InputSaturationHigh" />
        /// </summary>
        [DataMember]
        public byte InputSaturationHigh
        {
            get { return _inputSaturationHigh; }
            set
            {
                // Any byte is accepted, independent of InputSaturationLow. The Reset default is
                // 255.
                if (_inputSaturationHigh != value)
                {
                    _inputSaturationHigh = value;

                    RaisePropertyChanged("InputSaturationHigh");
                }
            }
        }


        /// <summary>
        ///     Gets or sets the value for <see cref="OutputSaturationLow" />
        /// </summary>
        [DataMember]
        public byte OutputSaturationLow
        {
            get { return _outputSaturationLow; }
            set
            {
                // Any byte is accepted, independent of the high and maximum output values.
                if (_outputSaturationLow != value)
                {
                    _outputSaturationLow = value;

                    RaisePropertyChanged("OutputSaturationLow");
                }
            }
        }


        /// <summary>
        ///     Gets or sets the value for <see cref="OutputSaturationHigh" />
        /// </summary>
        [DataMember]
        public byte OutputSaturationHigh
        {
            get { return _outputSaturationHigh; }
            set
            {
                if (_outputSaturationHigh != value)
                {
                    _outputSaturationHigh = value;

                    RaisePropertyChanged("OutputSaturationHigh");
                }
            }
        }


        /// <summary>
        ///     Gets or sets the value for <see cref="OutputSaturationMaximum" />
        /// </summary>
        [DataMember]
        public byte OutputSaturationMaximum
        {
            get { return _outputSaturationMaximum; }
            set
            {
                // Any byte is accepted. It is neither checked against OutputSaturationHigh nor
                // limited by it.
                if (_outputSaturationMaximum != value)
                {
                    _outputSaturationMaximum = value;

                    RaisePropertyChanged("OutputSaturationMaximum");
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
            // DataContractSerializer runs no constructor, so the Reset defaults are not applied to
            // a deserialized instance. A member absent from the data stays 0; for example, a
            // missing InputSaturationHigh gives 0, not 255.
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
        public static readonly IEqualityComparer<LantavoFilterSnapGrey> IdComparer =
            new LantavoTransformationComparer<LantavoFilterSnapGrey, long>(x => x.Id);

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
                Id = LantavoIdGenerator.GenerateNewInt64<LantavoFilterSnapGrey>();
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
        public virtual bool ValueEquals(LantavoFilterSnapGrey other, bool ignoreId)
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

            // Id is compared only when ignoreId is false. The five saturation values are always
            // compared.
            if (Id != other.Id && !ignoreId)
            {
                return false;
            }
            if (InputSaturationLow != other.InputSaturationLow)
            {
                return false;
            }
            if (InputSaturationHigh != other.InputSaturationHigh)
            {
                return false;
            }
            if (OutputSaturationLow != other.OutputSaturationLow)
            {
                return false;
            }
            if (OutputSaturationHigh != other.OutputSaturationHigh)
            {
                return false;
            }
            if (OutputSaturationMaximum != other.OutputSaturationMaximum)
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
        public void ValueEqualizeTo(LantavoFilterSnapGrey other, Action<object> actionWhenRemoved)
        {
            #region Argumentchecks

            // other must not be null. Id is never aligned, only the five saturation values.
            if (other == null)
            {
                throw new ArgumentNullException("other");
            }

            #endregion

            // Values are set Low before High. Each setter raises PropertyChanged only if its value
            // differs.
            InputSaturationLow = other.InputSaturationLow;
            InputSaturationHigh = other.InputSaturationHigh;
            OutputSaturationLow = other.OutputSaturationLow;
            OutputSaturationHigh = other.OutputSaturationHigh;
            OutputSaturationMaximum = other.OutputSaturationMaximum;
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
