using System;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace De.Lantavo.Common.Model
{
    /// <summary>
    ///     Represents an instance of the database element "LantavoFinishing".
    ///     This class has the StandardImplementationPattern V3.7.10.
    /// </summary>
    [DataContract(IsReference = true)]
    public class LantavoFinishing : INotifyPropertyChanged, ILantavoValueEquatable<LantavoFinishing>, ILantavoValueEqualizable<LantavoFinishing>
    {
        /// <summary>
        /// Holds 0 after the parameterless constructor. NonUnitaryFoldingId (-1) marks the
        /// non-unitary case.
        /// </summary>
        private int _foldingId;
        private LantavoExitTrayLocation _exitTray;

        #region Constructors and Destructors

        #region Contract Reference Implementation

        /// <summary>
        ///     Clones the given <paramref name="source" /> and creates a new instance of type
        ///     <see cref="LantavoFinishing" />.
        /// </summary>
        /// <param name="source">Deep copy performed from the given <paramref name="source"/></param>
        /// <exception cref="ArgumentNullException">
        ///     If the given <paramref name="source" /> is <c>null</c>.
        /// </exception>
        public LantavoFinishing(LantavoFinishing source)
            : this()
        {
            // Providers is not taken from source; only FoldingId and ExitTray are.
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            // The FoldingId change triggers CalcFolding, which does nothing while Providers is
            // null.
            FoldingId = source.FoldingId;
            ExitTray = source.ExitTray;
        }
        #endregion

        /// <summary>
        ///     Initializes a new instance of the <see cref="LantavoFinishing" /> class.
        /// </summary>
        public LantavoFinishing()
        {
            AdditionalLantavoFinishingInitialization();
        }

        /// <summary>
        ///     Initializes a new instance with start values of the <see cref="LantavoFinishing" /> class.
        /// </summary>
        /// <param name="foldingId">Splitting id Value of folding process.</param>
        /// <param name="exitTray">Final exit tray location of folded sheet.</param>
        /// <param name="providers">Providers the look up for lists.</param>
        public LantavoFinishing(int foldingId, LantavoExitTrayLocation exitTray, ILantavoProviders providers)
            : this()
        {
            // Providers must be set before FoldingId, so that the FoldingId change event can
            // resolve Folding through the provider.
            Providers = providers;
            FoldingId = foldingId;
            ExitTray = exitTray;
        }

        /// <summary>
        ///     Called after the initialization of LantavoFinishing.
        /// </summary>
        private void AdditionalLantavoFinishingInitialization()
        {
            RegisterOwnPropertyChanged();
        }
        #endregion

        #region Factory methods

        /// <summary>
        ///     Generates a new instance of the <see cref="LantavoFinishing"/> class
        ///     that will NOT contain the job if not unitary (non-folded).
        /// </summary>
        /// <param name="providers">Providers the look up for lists.</param>
        /// <returns>a new instance of LantavoFinishing</returns>
        public static LantavoFinishing CreateNonUnitary(ILantavoProviders providers)
        {
            // Uses folding id -1 with the NonUnitary exit tray. Folding resolves through the given
            // providers.
            return new LantavoFinishing(NonUnitaryFoldingId, NonUnitaryExitTray, providers);
        }
        #endregion

        #region Constants

        /// <summary>
        ///     Property name of the Folding ID relationship.
        /// </summary>
        public const string FoldingIdPropertyName = "FoldingId";
        #endregion

        /// <summary>
        ///     Property name of the <see cref="ExitTray" /> property.
        /// </summary>
        public const string ExitTrayPropertyName = "ExitTray";

        #region Properties

        #region Scalar Properties

        /// <summary>
        ///     name of property.
        /// </summary>
        public const string FoldingPropertyName = "Folding";

        /// <summary>
        /// The non unitary folding id.
        /// </summary>
        public const int NonUnitaryFoldingId = -1;

        /// <summary>
        /// The non unitary exit tray.
        /// </summary>
        public const LantavoExitTrayLocation NonUnitaryExitTray = LantavoExitTrayLocation.NonUnitary;

        /// <summary>
        /// Cache derived from FoldingId through Providers. It is not a DataMember, so it is
        /// recomputed, not serialized.
        /// </summary>
        private LantavoFoldingPreset _folding;

        /// <summary>
        /// Stays false after DataContract deserialization, because no constructor runs. The Folding
        /// getter then subscribes and resolves once on first read.
        /// </summary>
        private bool _ownPropertyChangedRegistered;

        /// <summary>
        ///     Gets or sets the value for <see cref="Folding" />
        /// </summary>
        public LantavoFoldingPreset Folding
        {
            get
            {
                if (!_ownPropertyChangedRegistered)
                {
                    RegisterOwnPropertyChanged();
                    CalcFolding();
                }

                return _folding;
            }

            set
            {
                // A null preset is stored as NonUnitaryFoldingId. _folding is updated only through
                // the FoldingId change, so Folding may read back the provider's entry, or null,
                // instead of value.
                if (value == null)
                {
                    FoldingId = NonUnitaryFoldingId;
                }
                else
                {
                    FoldingId = value.Id;
                }

            }
        }

        /// <summary>
        ///     name of property.
        /// </summary>
        public const string ProvidersPropertyName = "Providers";

        private ILantavoProviders _providers;

        /// <summary>
        ///     Gets or sets the value for <see cref="Providers" />
        /// </summary>
        public ILantavoProviders Providers
        {
            get
            {
                return _providers;
            }

            set
            {
                // Changing Providers does not recompute Folding. Only a FoldingId change, or the
                // first read after deserialization, does.
                if (ReferenceEquals(_providers, value))
                {
                    return;
                }

                _providers = value;

                RaisePropertyChanged(ProvidersPropertyName);
            }
        }


        /// <summary>
        ///     Gets or sets the value for <see cref="FoldingId" />
        /// </summary>
        [DataMember]
        public int FoldingId
        {
            get { return _foldingId; }

            set
            {
                // Folding is resolved only when FoldingId actually changes. The own handler may
                // then raise a second event, for Folding.
                if (_foldingId != value)
                {
                    _foldingId = value;

                    RaisePropertyChanged(FoldingIdPropertyName);
                }
            }
        }


        /// <summary>
        ///     Gets or sets the value for <see cref="ExitTray" />
        /// </summary>
        [DataMember]
        public LantavoExitTrayLocation ExitTray
        {
            get { return _exitTray; }

            set
            {
                if (_exitTray != value)
                {
                    _exitTray = value;

                    RaisePropertyChanged(ExitTrayPropertyName);
                }
            }
        }
        #endregion

        #endregion
        #region Methods

        /// <summary>
        ///     Updates the specified finishing properties.
        /// </summary>
        /// <param name="foldingId">The folding identifier.</param>
        /// <param name="exitTray">The exit tray.<br />Required for non-activated functionality.</param>
        public void Update(int foldingId, LantavoExitTrayLocation exitTray)
        {
            // FoldingId is set first, so Folding is resolved before the ExitTray event is raised.
            FoldingId = foldingId;
            ExitTray = exitTray;
        }

        /// <summary>
        ///     Copies content from source (flat).
        /// </summary>
        /// <param name="source">The source.</param>
        public void CopyContentFrom(LantavoFinishing source)
        {
            CopyContentFrom(source, LantavoCopyContentMode.All);
        }

        /// <summary>
        ///     Copies content from source in the specified copy mode.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="copyMode">Specify whether to omit any source conversion data (ref. to <see cref="LantavoCopyContentMode"/>).</param>
        public void CopyContentFrom(LantavoFinishing source, LantavoCopyContentMode copyMode)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            // Providers is copied in every mode and before FoldingId, so the folding lookup uses
            // the source's provider. DuringJobReconstruction leaves FoldingId and ExitTray
            // unchanged.
            Providers = source.Providers;
            if (copyMode != LantavoCopyContentMode.DuringJobReconstruction)
            {
                FoldingId = source.FoldingId;
                ExitTray = source.ExitTray;
            }
        }

        /// <summary>
        ///     Handles the PropertyChanged event of this json deserialized object model conto.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="PropertyChangedEventArgs" /> instance containing the event data.</param>
        private void Own_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // This runs inside property setters through the event. Catching and tracing keeps a
            // failing lookup from throwing out of the FoldingId setter.
            try
            {
                if (e.PropertyName == FoldingIdPropertyName)
                {
                    CalcFolding();
                }
            }
            catch (Exception ex)
            {
                // This method must never throw any exception.
                LantavoTracer.TraceException(ex);
            }
        }

        private void RegisterOwnPropertyChanged()
        {
            // Set before subscribing, so that the Folding getter does not subscribe again.
            _ownPropertyChangedRegistered = true;

            PropertyChanged += Own_PropertyChanged;
        }

        private void CalcFolding()
        {
            // Without a provider, _folding keeps its previous value and no event is raised.
            if (this.Providers != null && this.Providers.FoldingPresetProvider != null)
            {
                var lFolding = this.Providers.FoldingPresetProvider.FindActiveListEntryById(FoldingId);

                // The lookup may return null. The Folding event is raised only when the resolved
                // reference changes.
                if (!ReferenceEquals(lFolding, _folding))
                {
                    _folding = lFolding;

                    RaisePropertyChanged(FoldingPropertyName);
                }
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
        /// <param name="ignoreId">parameter ignoreId is not used; containing class has no ID member</param>
        /// <returns>True if this and other are equal.</returns>
        public virtual bool ValueEquals(LantavoFinishing other, bool ignoreId)
        {
            // NULL-Value and other.GetType() = this.GetType() check
            if (other == null)
            {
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

            // Only the two serialized values are compared. Providers and Folding are not, and
            // ignoreId has no effect.
            if (FoldingId != other.FoldingId)
            {
                return false;
            }

            if (ExitTray != other.ExitTray)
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
        ///     callback when <c>one of the current elements</c> is removed.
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
        public void ValueEqualizeTo(LantavoFinishing other, Action<object> actionWhenRemoved)
        {
            #region Argumentchecks

            if (other == null)
            {
                throw new ArgumentNullException("other");
            }

            #endregion

            // Providers is not aligned. A FoldingId change re-resolves Folding through this
            // instance's own provider.
            FoldingId = other.FoldingId;
            ExitTray = other.ExitTray;
        }

        #endregion
        #region Implementation of INotifyPropertyChanged (including RaisePropertyChanged)

        /// <summary>
        ///     Will be executed, when any scalar value changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        ///     Raises the <see cref="INotifyPropertyChanged.PropertyChanged" /> event.
        /// </summary>
        /// <param name="propertyName">Changed Property name.</param>
        protected void RaisePropertyChanged(string propertyName)
        {
            PropertyChanged.Raise(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion

    }
}
