using System.Runtime.Serialization;
using De.Lantavo.Common;

namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// ParentChildrenBaseClass that uses CreationListChildrenClass as children and parent
    /// </summary>
    [DataContract(IsReference = true)]
    public abstract class LantavoUnitaryJobPropertiesBase : LantavoParentChildrenBase<ILantavoJobCreationListItem, ILantavoJobCreationListItem>
    {
        #region Properties

        #region Refenrence Properties

        /// <summary>
        /// Listeners match change notices against this name, so it has to stay equal to the
        /// property name "Providers".
        /// </summary>
        public const string ProvidersPropertyName = "Providers";

        /// <summary>
        /// Without a DataMember attribute this field is not written by the DataContract serializer,
        /// so providers are not kept across serialization.
        /// </summary>
        private ILantavoProviders _providers;

        /// <summary>
        /// References to active providers
        /// </summary>
        public ILantavoProviders Providers
        {
            get { return _providers; }
            set
            {
                // An interface cannot overload ==, so this compares references. Assigning the same
                // instance, or null when already null, raises no notice.
                if (_providers == value)
                    return;

                // The field is stored before the notice so that handlers reading Providers see the
                // new value.
                _providers = value;

                OnPropertyChanged(ProvidersPropertyName);
            }
        }
        #endregion

        /// <summary>
        /// The number of copies that have to be produced for the process or to be monitored for the job.
        /// </summary>
        public const int NonUnitaryCopies = -1;


        /// <summary>
        /// The scaling percentage that has to be applied for the job, if it's not done by operator interaction
        /// </summary>
        public const double NonUnitaryScalingPercentage = -1.0;


        /// <summary>
        /// Indicate whether the touching of the process with the paper path configuration shall be monitored.
        /// </summary>
        /// <value> Returns <c>true</c> if touching alarm is aktive, otherwise <c>false</c>.
        /// Returns <c>null</c> if JobDriven property is not aktive.
        /// </value>
        public static readonly bool? NonUnitaryIsOversized;


        /// <summary>
        /// The target the process wants to use
        /// </summary>
        public const ILantavoTarget NonUnitaryTarget = null;


        /// <summary>
        /// The type of the stamp to use. The actual one is extracted from a configuration file.
        /// </summary>
        public const LantavoStampPreset NonUnitaryStamp = null;


        /// <summary>
        /// The stamp identifier for the stamps to use. Takes precedence over <see cref="NonUnitaryStamp"/>
        /// </summary>
        public const int NonUnitaryStampId = -1;
        /// <summary>
        /// The exit-tray-locations the process wants to use
        /// </summary>
        public const LantavoExitTrayLocation NonUnitaryExitTrayLocations =
           0;

        /// <summary>
        /// The media info subset
        /// </summary>
        public const LantavoMediaInfoSubset NonUnitaryMediaInfoSubset = null;

        /// <summary>
        /// The print mode subset
        /// </summary>
        public const LantavoPrintModeSubset NonUnitaryPrintModeSubset = null;

        /// <summary>
        /// The Hpgl preset
        /// </summary>
        public const LantavoHpglPreset NonUnitaryHpglPreset = null;

        /// <summary>
        /// The Ps preset
        /// </summary>
        public const LantavoPsPreset NonUnitaryPsPreset = null;

        /// <summary>
        /// The technical label preset
        /// </summary>
        public const LantavoTechnicalLabelPreset NonUnitaryTechnicalLabelPreset = null;

        /// <summary>
        /// The user rotation to be used when printing the data.
        /// User rotation means that the data is being rotated (in clockwise order), so that it is the same orientation as the media.
        /// This is required since some printers print rotated data on back side rotated and some on front sight, so by rotating the data it
        /// will be same for all printers.
        /// This value overwrites the value defined in the configuration (if different)
        /// </summary>
        public const LantavoRotation NonUnitaryUserRotation = LantavoRotation.NoRotation;


        /// <summary>
        /// Indicates if the data shall be mirrored when printing.
        /// </summary>
        public const LantavoMirroring NonUnitaryMirroring = LantavoMirroring.NoMirroring;


        /// <summary>
        /// Defines the state (<see cref="LantavoProcessState"/>) in which the Process should be
        /// </summary>
        public const LantavoProcessState NonUnitaryActive = LantavoProcessState.Finished;


        /// <summary>
        /// The effective rotation the data has to be printed with
        /// </summary>
        public const LantavoRotation NonUnitaryEffectiveRotation = LantavoRotation.NoRotation;


        /// <summary>
        /// The feeder type the media is loaded
        /// </summary>
        public const LantavoFeederType NonUnitaryFeederType = LantavoFeederType.RollFeeder;


        /// <summary>
        /// Defines the size of the loaded media
        /// </summary>
        public const int NonUnitaryFeederMediaSizeId = -2;


        /// <summary>
        /// Indicate whether the default media shall be used if the possible.
        /// </summary>
        public static readonly bool? NonUnitaryUseDefaultMedia;


        /// <summary>
        /// Specifies if the media waste needs to be ignored when calculating the media consumption.
        /// </summary>
        /// <value>
        /// <c>true</c> if the consumption calculations shall be performed ignoring the media waste; otherwise, <c>false</c>.
        /// </value>
        public static readonly bool? NonUnitaryIgnoreWastage;


        /// <summary>
        /// Gets or sets a value indicating whether [print quality preset] [the ink area used for this job] is inked.
        /// </summary>
        public static readonly bool? NonUnitaryIsInkedArea;


        /// <summary>
        /// defines which print quality preset should be used for printing
        /// </summary>
        public const LantavoPrintQualityPreset NonUnitaryPrintQualityPreset = null;


        /// <summary>
        /// Defines the user on whose behalf the print quality preset is being used
        /// </summary>
        /// <remarks>
        /// User Id can be found by selecting print quality preset as JobProperty in PrintQualityModes page
        /// </remarks>
        public const string NonUnitaryPrintQualityUserSid = null;

        /// <summary>
        /// defines which scaling & placement preset should be used for printing
        /// </summary>
        public const LantavoScalingPlacementPreset NonUnitaryScalingPlacementPreset = null;

        /// <summary>
        /// Defines the user on whose behalf the Hpgl preset is being used
        /// </summary>
        /// <remarks>
        /// User Id can be found by selecting Hpgl preset as JobProperty in PrintQualityModes page
        /// </remarks>
        public const string NonUnitaryHpglUserSid = null;

        /// <summary>
        /// Defines the user on whose behalf the Ps preset is being used
        /// </summary>
        /// <remarks>
        /// User Id can be found by selecting Ps preset as JobProperty in PrintQualityModes page
        /// </remarks>
        public const string NonUnitaryPsUserSid = null;

        /// <summary>
        /// Defines the user on whose behalf the scaling placement preset is being used
        /// </summary>
        /// <remarks>
        /// User Id can be found by selecting scaling & placement preset as JobProperty in PrintQualityModes page
        /// </remarks>
        public const string NonUnitaryScalingPlacementPresetUserSid = null;


        /// <summary>
        /// These defaults differ from the NonUnitary markers above. For example, the not-set
        /// rotation is NoRotation while the default is Rotated180, and the not-set mirroring is
        /// NoMirroring while the default is Mirrored.
        /// </summary>
        public const LantavoRotation DefaultUnitaryUserRotation = LantavoRotation.Rotated180;
        public const LantavoMirroring DefaultUnitaryMirroring = LantavoMirroring.Mirrored;
        /// <summary>
        /// Both the not-set marker and the default are RollFeeder, so the feeder type alone cannot
        /// tell an unset value from a defaulted one.
        /// </summary>
        public const LantavoFeederType DefaultUnitaryFeederType = LantavoFeederType.RollFeeder;
        /// <summary>
        /// The default of -1 is kept apart from the not-set marker -2, so -1 counts as a real size
        /// id here.
        /// </summary>
        public const int DefaultUnitaryFeederMediaSizeId = -1;

        #endregion



        #region Constructors

        /// <summary>
        /// This subscribes to no child events, and Providers stays null until it is assigned.
        /// </summary>
        protected LantavoUnitaryJobPropertiesBase()
            : this(subscribeChildrenRelatedEvents: false)
        {
        }

        protected LantavoUnitaryJobPropertiesBase(bool subscribeChildrenRelatedEvents)
            : base(subscribeChildrenRelatedEvents)
        {
        }

        /// <summary>
        /// The base always receives false for child events and skips its own initialisation,
        /// whatever the flag holds. The flag only decides whether the initialisation below runs.
        /// </summary>
        protected LantavoUnitaryJobPropertiesBase(bool subscribeChildrenRelatedEvents, ILantavoProviders providers)
            : base(subscribeChildrenRelatedEvents: false, doNotInitializePropertiesAndFields: true)
        {
            // The field is assigned directly, so no change notice is raised during construction.
            _providers = providers;

            if (subscribeChildrenRelatedEvents)
            {
                // This runs only when subscribeChildrenRelatedEvents is true. With false, it is
                // left undone.
                InitializePropertiesAndFields(subscribeChildrenRelatedEvents);
            }
        }
        #endregion
    }
}
