/*
 * Holds one scan job's settings as a serializable model that reports its own changes: geometry,
 * image corrections, two filter chains, output file format and destination. Each hand-written
 * setter raises PropertyChanged only when the new value differs from the stored one. Once
 * InitializeManually has subscribed This_PropertyChanged, those notifications drive the
 * recalculation of presets that are not serialized (file format, stamp, scan quality), looked up
 * through the Providers lists. The file-format preset is also recomputed whenever the owned
 * FileFormatOutputSetting raises an event, and a flag stops a recomputed preset from being pushed
 * back into the setting it came from. CopyContentFrom, ValueEqualizeTo and ValueEquals copy or
 * compare the content field by field, and the object-graph methods descend into the two filter
 * chains.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using De.Lantavo.Common;

namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// IsReference = true makes the data contract serializer keep object identity, so an instance
    /// reached twice in a graph is written once and read back as one shared object. The KnownType
    /// attributes register the two filter chain types with that serializer.
    /// </summary>
    [DataContract(IsReference = true)]
    [KnownType(typeof (LantavoScanFilterChainColor))]
    [KnownType(typeof (LantavoScanFilterChainMono))]
    public class LantavoScanSetting : INotifyPropertyChanged, ILantavoJobDefinitionEntity<LantavoScanSetting>
    {
        #region Constants

        /// <summary>
        /// Resolutions offered for selection. The OutputResolution setter accepts any double and
        /// does not check it against this list.
        /// </summary>
        public static readonly IEnumerable<double> SelectableOutputResolutions = new List<double> { 100, 200, 300, 400, 600 };

        /// <summary>
        /// Margin bounds come in one pair for metric and one pair for imperial units. Each pair is
        /// symmetric about zero, so negative margins lie inside the allowed range.
        /// </summary>
        public const double MarginsMinimumMetric = -100.0;
        public const double MarginsMaximumMetric = 100.0;
        public const double MarginsMinimumImperial = -101.6;
        public const double MarginsMaximumImperial = 101.6;

        /// <summary>
        /// These names are passed to RaisePropertyChanged and are also used as case labels in
        /// This_PropertyChanged, which is why they must be compile-time constants. Changing a
        /// constant's text changes the name that subscribers receive.
        /// </summary>
        public const string ColorModePropertyName = "ColorMode";
        public const string FileFormatOutputSettingPropertyName = "FileFormatOutputSetting";
        public const string StampIdPropertyName = "StampId";
        public const string FilterChainColorPropertyName = "FilterChainColor";
        public const string FilterChainMonoPropertyName = "FilterChainMono";
        public const string ScannerSettingMonochromePropertyName = "ScannerSettingMonochrome";

        public const string FileNamePropertyName = "FileName";
        public const string FileDestinationFolderPropertyName = "FileDestinationFolder";
        public const string DoMultipagePropertyName = "DoMultipage";
        public const string OutputResolutionPropertyName = "OutputResolution";
        public const string ScanModePropertyName = "ScanMode";
        public const string ScannerIdPropertyName = "ScannerId";
        public const string ScanStatusPropertyName = "ScanStatus";
        public const string FileMailboxIdPropertyName = "FileMailboxId";

        public const string DoInvertPropertyName = "DoInvert";
        public const string MirroringPropertyName = "Mirroring";
        public const string RotationPropertyName = "Rotation";
        public const string DoDeskewPropertyName = "DoDeskew";
        public const string ScanSizePropertyName = "ScanSize";
        public const string AutomaticHeightPropertyName = "AutomaticHeight";
        public const string AutomaticWidthPropertyName = "AutomaticWidth";
        public const string RecipientEmailPropertyName = "RecipientEmail";

        /// <summary>
        /// A const of reference type can only be null. These constants name the "no single matching
        /// preset" result, so each Calculate...ForUpdate method returns null when nothing fits.
        /// </summary>
        public const LantavoFileFormatOutputPreset NonUnitaryFileFormatOutputPreset = null;
        public const LantavoStampPreset NonUnitaryStamp = null;
        public const LantavoScanQualityPreset NonUnitaryScanQuality = null;

        #endregion
        #region Pivotal Read/Write Attributes

        /// <summary>
        /// Id is assigned a fresh generated value in the constructor. Only
        /// FixTemporaryIdsOnObjectGraph replaces it, and only when it is zero or negative.
        /// CopyContentFrom and ValueEqualizeTo do not copy it.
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
                if ( _id != value )
                {
                    _id = value;
                    RaisePropertyChanged( "Id" );
                }
            }
        }

        [DataMember]
        public bool AutomaticHeight
        {
            get
            {
                return _automaticHeight;
            }
            set
            {
                if ( _automaticHeight != value )
                {
                    _automaticHeight = value;
                    RaisePropertyChanged( AutomaticHeightPropertyName );
                }
            }
        }

        [DataMember]
        public bool AutomaticWidth
        {
            get
            {
                return _automaticWidth;
            }
            set
            {
                if ( _automaticWidth != value )
                {
                    _automaticWidth = value;
                    RaisePropertyChanged( AutomaticWidthPropertyName );
                }
            }
        }

        [DataMember]
        public LantavoColorMode ColorMode
        {
            get
            {
                return _colorMode;
            }
            set
            {
                if ( _colorMode != value )
                {
                    _colorMode = value;
                    RaisePropertyChanged( ColorModePropertyName );
                }
            }
        }

        /// <summary>
        /// The setter compares doubles with !=, so any difference at all, however small, stores the
        /// new value and raises a notification.
        /// </summary>
        [DataMember]
        public double OutputResolution
        {
            get
            {
                return _outputResolution;
            }
            set
            {
                if ( _outputResolution != value )
                {
                    _outputResolution = value;
                    RaisePropertyChanged( OutputResolutionPropertyName );
                }
            }
        }

        [DataMember]
        public double ScalingFactor
        {
            get
            {
                return _scalingFactor;
            }
            set
            {
                if ( _scalingFactor != value )
                {
                    _scalingFactor = value;
                    RaisePropertyChanged( "ScalingFactor" );
                }
            }
        }

        [DataMember]
        public bool DoDeskew
        {
            get
            {
                return _doDeskew;
            }
            set
            {
                if ( _doDeskew != value )
                {
                    _doDeskew = value;
                    RaisePropertyChanged( DoDeskewPropertyName );
                }
            }
        }

        [DataMember]
        public LantavoMirroring Mirroring
        {
            get
            {
                return _mirroring;
            }
            set
            {
                if ( _mirroring != value )
                {
                    _mirroring = value;
                    RaisePropertyChanged( MirroringPropertyName );
                }
            }
        }

        [DataMember]
        public LantavoRotation Rotation
        {
            get
            {
                return _rotation;
            }
            set
            {
                if ( _rotation != value )
                {
                    _rotation = value;
                    RaisePropertyChanged( RotationPropertyName );
                }
            }
        }

        [DataMember]
        public bool DoInvert
        {
            get
            {
                return _doInvert;
            }
            set
            {
                if ( _doInvert != value )
                {
                    _doInvert = value;
                    RaisePropertyChanged( DoInvertPropertyName );
                }
            }
        }

        [DataMember]
        public string TopLabel
        {
            get
            {
                return _topLabel;
            }
            set
            {
                if ( _topLabel != value )
                {
                    _topLabel = value;
                    RaisePropertyChanged( "TopLabel" );
                }
            }
        }

        /// <summary>
        /// After InitializeManually, a change here makes This_PropertyChanged look up Stamp again
        /// by this id in the stamp provider's active list.
        /// </summary>
        [DataMember]
        public int StampId
        {
            get
            {
                return _stampId;
            }
            set
            {
                if ( _stampId != value )
                {
                    _stampId = value;
                    RaisePropertyChanged( StampIdPropertyName );
                }
            }
        }

        [DataMember]
        public LantavoProcessingStatuses ScanStatus
        {
            get
            {
                return _scanStatus;
            }
            set
            {
                if ( _scanStatus != value )
                {
                    _scanStatus = value;
                    RaisePropertyChanged( ScanStatusPropertyName );
                }
            }
        }

        [DataMember]
        public bool DoMultipage
        {
            get
            {
                return _doMultipage;
            }
            set
            {
                if ( _doMultipage != value )
                {
                    _doMultipage = value;
                    RaisePropertyChanged( DoMultipagePropertyName );
                }
            }
        }

        [DataMember]
        public bool DoIncrementFileName
        {
            get
            {
                return _doIncrementFileName;
            }
            set
            {
                if ( _doIncrementFileName != value )
                {
                    _doIncrementFileName = value;
                    RaisePropertyChanged( "DoIncrementFileName" );
                }
            }
        }

        [DataMember]
        public string FileDestinationFolder
        {
            get
            {
                return _fileDestinationFolder;
            }
            set
            {
                if ( _fileDestinationFolder != value )
                {
                    _fileDestinationFolder = value;
                    RaisePropertyChanged( FileDestinationFolderPropertyName );
                }
            }
        }

        /// <summary>
        /// The lifted != on a nullable DateTime treats two nulls as equal, so setting null over
        /// null raises nothing. CopyContentFrom leaves this value alone, while ValueEqualizeTo
        /// copies it.
        /// </summary>
        [DataMember]
        public DateTime? FinishedAt
        {
            get
            {
                return _finishedAt;
            }
            set
            {
                if ( _finishedAt != value )
                {
                    _finishedAt = value;
                    RaisePropertyChanged( "FinishedAt" );
                }
            }
        }

        [DataMember]
        public string FileName
        {
            get
            {
                return _fileName;
            }
            set
            {
                if ( _fileName != value )
                {
                    _fileName = value;
                    RaisePropertyChanged( FileNamePropertyName );
                }
            }
        }

        [DataMember]
        public int ScannerId
        {
            get
            {
                return _scannerId;
            }
            set
            {
                if ( _scannerId != value )
                {
                    _scannerId = value;
                    RaisePropertyChanged( ScannerIdPropertyName );
                }
            }
        }


        [DataMember]
        public bool DoDespeckle
        {
            get
            {
                return _doDespeckle;
            }
            set
            {
                if ( _doDespeckle != value )
                {
                    _doDespeckle = value;
                    RaisePropertyChanged( "DoDespeckle" );
                }
            }
        }

        [DataMember]
        public int FileMailboxId
        {
            get
            {
                return _fileMailboxId;
            }
            set
            {
                if ( _fileMailboxId != value )
                {
                    _fileMailboxId = value;
                    RaisePropertyChanged( FileMailboxIdPropertyName );
                }
            }
        }

        [DataMember]
        public LantavoCutMode ScanMode
        {
            get
            {
                return _scanMode;
            }
            set
            {
                if ( _scanMode != value )
                {
                    _scanMode = value;
                    RaisePropertyChanged( ScanModePropertyName );
                }
            }
        }

        /// <summary>
        /// Like FinishedAt and Id, this value is skipped by CopyContentFrom but copied by
        /// ValueEqualizeTo.
        /// </summary>
        [DataMember]
        public long ResultingFileSize
        {
            get
            {
                return _resultingFileSize;
            }
            set
            {
                if ( _resultingFileSize != value )
                {
                    _resultingFileSize = value;
                    RaisePropertyChanged( "ResultingFileSize" );
                }
            }
        }

        [DataMember]
        public string RecipientEmail
        {
            get
            {
                return _recipientEmail;
            }
            set
            {
                if ( _recipientEmail != value )
                {
                    _recipientEmail = value;
                    RaisePropertyChanged( RecipientEmailPropertyName );
                }
            }
        }

        [DataMember]
        public string FileFormatOutputPresetUserSid
        {
            get
            {
                return _fileFormatOutputPresetUserSid;
            }
            set
            {
                if ( _fileFormatOutputPresetUserSid != value )
                {
                    _fileFormatOutputPresetUserSid = value;
                    RaisePropertyChanged( "FileFormatOutputPresetUserSid" );
                }
            }
        }

        [DataMember]
        public string ScanQualityPresetUserSid
        {
            get
            {
                return _scanQualityPresetUserSid;
            }
            set
            {
                if ( _scanQualityPresetUserSid != value )
                {
                    _scanQualityPresetUserSid = value;
                    RaisePropertyChanged( "ScanQualityPresetUserSid" );
                }
            }
        }

        #endregion
        #region Pivitol Write, Private Read/Write Attibutes

        /// <summary>
        /// The setter is private, so outside code can change the size only through the returned
        /// instance. CopyContentFrom swaps in a new instance only when the content differs, so a
        /// size that is already equal keeps its identity and raises no notification.
        /// </summary>
        [DataMember]
        public LantavoMillimeterSize ScanSize
        {
            get
            {
                return _scanSize;
            }
            private set
            {
                if ( _scanSize != value )
                {
                    _scanSize = value;
                    RaisePropertyChanged( ScanSizePropertyName );
                }
            }
        }

        /// <summary>
        /// No code in this class replaces this instance after construction. CopyContentFrom updates
        /// it in place through CopyContent, so copying never raises a "Margins" notification from
        /// here.
        /// </summary>
        [DataMember]
        public LantavoMillimeterBorder Margins
        {
            get
            {
                return _margins;
            }
            private set
            {
                if ( _margins != value )
                {
                    _margins = value;
                    RaisePropertyChanged( "Margins" );
                }
            }
        }

        /// <summary>
        /// After InitializeManually, replacing this object, or the explicit notification raised in
        /// CopyContentFrom, makes the scan quality preset be recalculated.
        /// </summary>
        [DataMember]
        public LantavoScannerSpecificSetting ScannerSettingMonochrome
        {
            get
            {
                return _scannerSettingMonochrome;
            }
            set
            {
                if ( _scannerSettingMonochrome != value )
                {
                    _scannerSettingMonochrome = value;
                    RaisePropertyChanged( ScannerSettingMonochromePropertyName );
                }
            }
        }

        /// <summary>
        /// The constructor subscribed the InnerChanged and PropertyChanged handlers on the instance
        /// that existed at that time, and this setter does not move those subscriptions. Events
        /// raised by a replacement instance are therefore not observed. The notification raised
        /// here still leads, through This_PropertyChanged, to one preset recalculation.
        /// </summary>
        [DataMember]
        public LantavoFileFormatOutputSetting FileFormatOutputSetting
        {
            get
            {
                return _fileFormatOutputSetting;
            }
            set
            {
                if ( _fileFormatOutputSetting != value )
                {
                    _fileFormatOutputSetting = value;
                    RaisePropertyChanged( FileFormatOutputSettingPropertyName );
                }
            }
        }

        /// <summary>
        /// After InitializeManually, the notification raised by this setter rebuilds ScanQuality
        /// and recalculates ScanQualityPreset.
        /// </summary>
        [DataMember]
        public LantavoScanFilterChainColor FilterChainColor
        {
            get
            {
                return _filterChainColor;
            }
            set
            {
                if ( _filterChainColor != value )
                {
                    // The old chain is captured before the field is overwritten, so
                    // FixupFilterChainColor receives the replaced chain while the field already
                    // holds the new one.
                    var previousValue = _filterChainColor;
                    _filterChainColor = value;
                    FixupFilterChainColor( previousValue );

                    RaisePropertyChanged( FilterChainColorPropertyName );
                }
            }
        }

        [DataMember]
        public LantavoScanFilterChainMono FilterChainMono
        {
            get
            {
                return _filterChainMono;
            }
            set
            {
                if ( _filterChainMono != value )
                {
                    // Same ordering as the color chain: capture the old chain, store the new one,
                    // run the fixup, then notify.
                    var previousValue = _filterChainMono;
                    _filterChainMono = value;
                    FixupFilterChainMono( previousValue );

                    RaisePropertyChanged( FilterChainMonoPropertyName );
                }
            }
        }
        #endregion
        #region Unitary Read/Write Properties

        /// <summary>
        /// This preset is derived and not serialized. When it is assigned from outside, meaning the
        /// internal flag is false, This_PropertyChanged copies the preset's setting into
        /// FileFormatOutputSetting. Assigning null propagates nothing.
        /// </summary>
        public LantavoFileFormatOutputPreset FileFormatOutputPreset
        {
            get
            {
                return _fileFormatOutputPreset;
            }
            set
            {
                if ( _fileFormatOutputPreset != value )
                {
                    _fileFormatOutputPreset = value;
                    RaisePropertyChanged( FileFormatOutputPresetPropertyName );
                }
            }
        }

        /// <summary>
        /// The getter fills a null stamp lazily by looking up StampId. It assigns through the
        /// property, so a read can raise PropertyChanged. If no provider entry matches, the value
        /// stays null and the lookup runs again on every read.
        /// </summary>
        public LantavoStampPreset Stamp
        {
            get
            {
                if ( _stamp == null )
                {
                    Stamp = CalculateUnitaryStampForUpdate();
                }

                return _stamp;
            }
            set
            {
                if ( _stamp != value )
                {
                    _stamp = value;
                    RaisePropertyChanged( StampPropertyName );
                }
            }
        }

        /// <summary>
        /// Built lazily from this instance on first read. After InitializeManually it is also
        /// rebuilt whenever either filter chain property raises a change.
        /// </summary>
        public LantavoScanQualitySetting ScanQuality
        {
            get
            {
                if ( _scanQuality == null )
                {
                    ScanQuality = new LantavoScanQualitySetting( this );
                }


                return _scanQuality;
            }
            private set
            {
                if ( _scanQuality != value )
                {
                    _scanQuality = value;
                    RaisePropertyChanged( ScanQualityPropertyName );
                }
            }
        }

        /// <summary>
        /// Only the recalculation in This_PropertyChanged and AdditionalDeserializedMethod sets
        /// this value. It is the first active preset whose IsFitting accepts this setting, or null.
        /// </summary>
        public LantavoScanQualityPreset ScanQualityPreset
        {
            get
            {
                return _scanQualityPreset;
            }
            private set
            {
                if ( _scanQualityPreset != value )
                {
                    _scanQualityPreset = value;
                    RaisePropertyChanged( ScanQualityPresetPropertyName );
                }
            }
        }

        /// <summary>
        /// Every preset lookup reads from these providers. While Providers is null, each
        /// Calculate...ForUpdate method returns null. Setting Providers raises a notification, but
        /// This_PropertyChanged has no case for it, so the presets are not recomputed at that
        /// point.
        /// </summary>
        public ILantavoProviders Providers
        {
            get
            {
                return _providers;
            }
            set
            {
                if ( _providers != value )
                {
                    _providers = value;
                    RaisePropertyChanged( ProvidersPropertyName );
                }
            }
        }

        /// <summary>
        /// This value is serialized but is not copied by CopyContentFrom or ValueEqualizeTo and is
        /// not compared by ValueEquals.
        /// </summary>
        [DataMember]
        public string FileNameForTemplate
        {
            get
            {
                return _fileNameForTemplate;
            }
            set
            {
                if (_fileNameForTemplate != value)
                {
                    _fileNameForTemplate = value;
                    RaisePropertyChanged( FileNameForTemplatePropertyName );
                }
            }
        }

        #endregion
        #region CalculatedProperties

        /// <summary>
        /// The default extension is appended after an explicit dot. For example, folder "C:\Scans",
        /// FileName "doc" and extension "pdf" combine to "C:\Scans\doc.pdf". Path.Combine throws
        /// when FileDestinationFolder is null.
        /// </summary>
        public string FullFilename
        {
            get
            {
                return Path.Combine( FileDestinationFolder, FileName + "." + FileFormatOutputSetting.DefaultExtension );
            }
        }


        #endregion
        #region Construction
        /// <summary>
        /// The nested objects are created before the initialization call because that call
        /// subscribes to FileFormatOutputSetting's events. This_PropertyChanged is not subscribed
        /// here, so a newly built instance does not react to its own changes until
        /// InitializeManually runs.
        /// </summary>
        public LantavoScanSetting()
        {
            _scanSize = new LantavoMillimeterSize();
            _margins = new LantavoMillimeterBorder();
            _scannerSettingMonochrome = new LantavoScannerSpecificSetting();
            _fileFormatOutputSetting = new LantavoFileFormatOutputSetting();

            // Every instance gets its own Id, copies made with the copy constructor included.
            _id = LantavoIdGenerator.GenerateNewInt64<LantavoScanSetting>();

            AdditionalLantavoScanSettingInitialization();
        }

        /// <summary>
        /// this() runs first, so the new instance already has a generated Id and non-null nested
        /// objects before the argument is checked. The copy then fills in content but keeps that
        /// new Id.
        /// </summary>
        public LantavoScanSetting( LantavoScanSetting scanSetting )
            : this()
        {
            if ( scanSetting == null )
            {
                throw new ArgumentNullException( "scanSetting" );
            }

            CopyContentFrom( scanSetting );
        }

        /// <summary>
        /// The quiet preset calculation runs once at the end. At construction Providers is still
        /// null, so FileFormatOutputPreset starts out null.
        /// </summary>
        void AdditionalLantavoScanSettingInitialization()
        {
            FileFormatOutputSetting.InnerChanged += FileFormatOutputSetting_InnerChanged;
            FileFormatOutputSetting.PropertyChanged += FileFormatOutputSetting_PropertyChanged;
            CalculateAndSetFileFormatOutputPresetQuiet();
        }

        #endregion
        #region Change-Processing

        /// <summary>
        /// The flag marks the assignment as internal, so the FileFormatOutputPreset case in
        /// This_PropertyChanged, if it runs during this assignment, does not write the preset back
        /// into FileFormatOutputSetting. Clearing the flag in finally keeps a thrown exception from
        /// leaving it stuck at true. A stuck flag would silently block later outside preset
        /// assignments from propagating.
        /// </summary>
        void CalculateAndSetFileFormatOutputPresetQuiet()
        {
            try
            {
                _fileFormatOutputPresetChangedInternally = true;
                FileFormatOutputPreset = CalculateUnitaryFileFormatOutputPresetForUpdate();
            }
            finally
            {
                _fileFormatOutputPresetChangedInternally = false;
            }

        }

        /// <summary>
        /// Exceptions from the recalculation are traced and swallowed, so they do not reach the
        /// code that changed FileFormatOutputSetting.
        /// </summary>
        void FileFormatOutputSetting_PropertyChanged( object sender, PropertyChangedEventArgs e )
        {
            try
            {
                CalculateAndSetFileFormatOutputPresetQuiet();
            }
            catch ( Exception ex )
            {
                LantavoTracer.TraceException( ex );
            }
        }

        /// <summary>
        /// The inner-change event of the owned setting goes to the same quiet recalculation and has
        /// the same exception handling.
        /// </summary>
        void FileFormatOutputSetting_InnerChanged( object sender, EventArgs e )
        {
            try
            {
                CalculateAndSetFileFormatOutputPresetQuiet();
            }
            catch ( Exception ex )
            {
                LantavoTracer.TraceException( ex );
            }
        }

        /// <summary>
        /// This handler reacts to this instance's own notifications and is subscribed only in
        /// AdditionalDeserializedMethod. Each case recomputes a derived value, and the chains end
        /// because every setter raises only on an actual change. Exceptions are traced rather than
        /// thrown back into the setter that raised the event.
        /// </summary>
        void This_PropertyChanged( object sender, PropertyChangedEventArgs e )
        {
            try
            {
                switch ( e.PropertyName )
                {
                    case FileFormatOutputSettingPropertyName:
                        CalculateAndSetFileFormatOutputPresetQuiet();
                        break;
                    // This case covers only outside assignments. Internal recalculations set the
                    // flag, which keeps the setting-to-preset-to-setting round trip from starting.
                    case FileFormatOutputPresetPropertyName:
                        if ( FileFormatOutputPreset != null && !_fileFormatOutputPresetChangedInternally )
                        {
                            PropagateUnitaryFileFormat( FileFormatOutputPreset.Setting );
                        }
                        break;
                    // Stamp trace: StampId set to 7 looks up the entry with Id 7 and assigns it to
                    // Stamp. The StampPropertyName case then sets StampId to that entry's Id,
                    // which is still 7, so the StampId setter raises nothing and the loop stops.
                    case StampIdPropertyName:
                        Stamp = CalculateUnitaryStampForUpdate();
                        break;
                    // If the lookup found nothing, the Stamp getter retries the lookup and
                    // PropagateUnitaryStamp receives null, which leaves StampId unchanged.
                    case StampPropertyName:
                        PropagateUnitaryStamp( Stamp );
                        break;
                    // ScanQuality is rebuilt from the current chains before the preset search runs
                    // IsFitting against this instance.
                    case FilterChainColorPropertyName:
                        ScanQuality = new LantavoScanQualitySetting( this );
                        ScanQualityPreset = CalculateUnitaryScanQualityPresetForUpdate();
                        break;
                    case FilterChainMonoPropertyName:
                        ScanQuality = new LantavoScanQualitySetting( this );
                        ScanQualityPreset = CalculateUnitaryScanQualityPresetForUpdate();
                        break;
                    // Color mode and monochrome scanner settings affect only the preset choice, so
                    // ScanQuality is not rebuilt for them.
                    case ColorModePropertyName:
                    case ScannerSettingMonochromePropertyName:
                        ScanQualityPreset = CalculateUnitaryScanQualityPresetForUpdate();
                        break;
                }
            }
            catch ( Exception ex )
            {
                LantavoTracer.TraceException( ex );
            }
        }

        #endregion
        #region Other Methods

        /// <summary>
        /// Both chains are replaced by freshly created ones. Returning this allows calls like new
        /// LantavoScanSetting().CreateFilters().
        /// </summary>
        public LantavoScanSetting CreateFilters()
        {
            FilterChainColor = new LantavoScanFilterChainColor().CreateFilters();
            FilterChainMono = new LantavoScanFilterChainMono().CreateFilters();
            return this;
        }

        /// <summary>
        /// The depth follows ColorMode, for example Greyscale gives Bit8. Any value not listed maps
        /// to None.
        /// </summary>
        public LantavoColorDepths CurrentColorDepths()
        {
            switch ( ColorMode )
            {
                case LantavoColorMode.Monochrome:
                    return LantavoColorDepths.Bit1;
                case LantavoColorMode.Greyscale:
                    return LantavoColorDepths.Bit8;
                case LantavoColorMode.Color:
                    return LantavoColorDepths.Bit24;
                default:
                    return LantavoColorDepths.None;
            }
        }


        /// <summary>
        /// IsDeserializing is true only between this callback and OnDeserializedMethod, while the
        /// serializer is filling the fields.
        /// </summary>
        [OnDeserializing]
        public void OnDeserializingMethod( StreamingContext context )
        {
            IsDeserializing = true;
        }

        [OnDeserialized]
        public void OnDeserializedMethod( StreamingContext context )
        {
            IsDeserializing = false;
        }

        /// <summary>
        /// Must be called once per instance, after construction or deserialization, to start the
        /// change reactions. Each call adds another subscription to PropertyChanged, so calling it
        /// twice makes This_PropertyChanged run twice per change. It does not add the
        /// FileFormatOutputSetting subscriptions that the constructor makes.
        /// </summary>
        public virtual void InitializeManually( StreamingContext context )
        {
            AdditionalDeserializedMethod( context );
        }

        /// <summary>
        /// The subscription is made first, so the Stamp assignment below already goes through
        /// This_PropertyChanged, where PropagateUnitaryStamp writes the found stamp's Id back into
        /// StampId. The three derived values are then seeded from the current providers.
        /// </summary>
        void AdditionalDeserializedMethod( StreamingContext context )
        {
            PropertyChanged += This_PropertyChanged;

            CalculateAndSetFileFormatOutputPresetQuiet();
            Stamp = CalculateUnitaryStampForUpdate();
            ScanQualityPreset = CalculateUnitaryScanQualityPresetForUpdate();
        }

        /// <summary>
        /// Copies content property by property through the setters, so each changed value raises
        /// its own notification and, after InitializeManually, triggers its recalculation. Id,
        /// FinishedAt, ResultingFileSize and FileNameForTemplate are not copied. Nested objects are
        /// updated in place where possible.
        /// </summary>
        public void CopyContentFrom( LantavoScanSetting source )
        {
            if ( source == null )
            {
                throw new ArgumentNullException( "source" );
            }

            // Providers is copied first, so preset lookups triggered by the assignments that
            // follow already use the source's providers.
            Providers = source.Providers;
            ScanMode = source.ScanMode;
            AutomaticHeight = source.AutomaticHeight;
            AutomaticWidth = source.AutomaticWidth;
            ColorMode = source.ColorMode;

            DoDeskew = source.DoDeskew;
            DoInvert = source.DoInvert;
            DoDespeckle = source.DoDespeckle;


            // Margins has a private setter and is updated in place, so this line raises no
            // "Margins" notification.
            Margins.CopyContent( source.Margins );

            Mirroring = source.Mirroring;
            OutputResolution = source.OutputResolution;
            Rotation = source.Rotation;
            ScalingFactor = source.ScalingFactor;

            // A new instance is created only when the content differs. Keeping the old instance
            // otherwise avoids a needless ScanSize notification.
            if ( ScanSize.IsEqualContent( source.ScanSize ) == false )
            {
                ScanSize = new LantavoMillimeterSize( source.ScanSize );
            }


            StampId = source.StampId;
            TopLabel = source.TopLabel;
            ScanStatus = source.ScanStatus;

            DoIncrementFileName = source.DoIncrementFileName;
            DoMultipage = source.DoMultipage;
            FileDestinationFolder = source.FileDestinationFolder;
            FileName = source.FileName;
            FileMailboxId = source.FileMailboxId;

            // UpdateFrom changes the owned setting in place, so its reference never changes and
            // the setter would raise nothing. The difference is therefore checked beforehand and
            // the notification is raised explicitly afterwards.
            var raiseFileFormatOutputSettingChanged = false;
            if ( FileFormatOutputSetting != null )
            {
                // The comparison ignores Ids, so only a content difference causes the explicit
                // FileFormatOutputSetting notification.
                raiseFileFormatOutputSettingChanged = ( FileFormatOutputSetting.ValueEquals( source.FileFormatOutputSetting, true ) == false );
            }
            FileFormatOutputSetting.UpdateFrom( source.FileFormatOutputSetting );
            if ( raiseFileFormatOutputSettingChanged )
            {
                RaisePropertyChanged( FileFormatOutputSettingPropertyName );
            }

            // If the current color chain is null, raiseChanged stays false and the setter alone
            // decides whether to notify, based on whether the returned chain is a different
            // reference.
            var raiseChanged = false;
            if ( FilterChainColor != null )
            {
                raiseChanged = ( FilterChainColor.ValueEquals( source.FilterChainColor, true ) == false );
            }
            // When CopyContentFrom returns the same instance, the setter raises nothing and the
            // explicit raise below covers the content change. When a different instance comes
            // back, the setter raises as well.
            FilterChainColor = LantavoFilterChain.CopyContentFrom( FilterChainColor, source.FilterChainColor );
            if ( raiseChanged )
            {
                RaisePropertyChanged( FilterChainColorPropertyName );
            }

            // The same pattern is applied to the monochrome chain, and raiseChanged is reset first
            // so the color result does not carry over.
            raiseChanged = false;
            if ( FilterChainMono != null )
            {
                raiseChanged = ( FilterChainMono.ValueEquals( source.FilterChainMono, true ) == false );
            }
            FilterChainMono = LantavoFilterChain.CopyContentFrom( FilterChainMono, source.FilterChainMono );
            if ( raiseChanged )
            {
                RaisePropertyChanged( FilterChainMonoPropertyName );
            }

            // There is no null check here, unlike the chains above. The constructor creates this
            // object, and the code relies on it still being present.
            raiseChanged = ( ScannerSettingMonochrome.ValueEquals( source.ScannerSettingMonochrome, true ) == false );
            ScannerSettingMonochrome.CopyContentFrom( source.ScannerSettingMonochrome );
            if ( raiseChanged )
            {
                RaisePropertyChanged( ScannerSettingMonochromePropertyName );
            }

            ScannerId = source.ScannerId;

            RecipientEmail = source.RecipientEmail;
            ScanQualityPresetUserSid = source.ScanQualityPresetUserSid;
            FileFormatOutputPresetUserSid = source.FileFormatOutputPresetUserSid;

        }

        /// <summary>
        /// Monochrome and Greyscale both use the mono chain, and Color uses the color chain. There
        /// is no null check, so the selected chain must be set, for example by CreateFilters. Any
        /// other color mode returns false.
        /// </summary>
        public bool NeedAdaptiveCalculation( LantavoColorMode effectiveColorMode )
        {
            switch ( effectiveColorMode )
            {
                case LantavoColorMode.Monochrome:
                case LantavoColorMode.Greyscale:
                    return FilterChainMono.NeedAdaptiveCalculation();
                case LantavoColorMode.Color:
                    return FilterChainColor.NeedAdaptiveCalculation();
                default:
                    return false;
            }
        }

        /// <summary>
        /// Either chain may be null here; the null-conditional calls skip a missing chain.
        /// </summary>
        public void ClearCalculatedAdaptiveValues()
        {
            FilterChainMono?.ClearCalculatedAdaptiveValues();
            FilterChainColor?.ClearCalculatedAdaptiveValues();
        }

        /// <summary>
        /// Works like CopyContentFrom, except that an empty or null destination folder or file name
        /// in the source does not overwrite this instance's value. For example, source FileName ""
        /// and current "invoice" still give "invoice" afterwards.
        /// </summary>
        public void CopyContentFromForTemplate( LantavoScanSetting source )
        {
            if ( source == null )
            {
                throw new ArgumentNullException( "source" );
            }

            // The locals start out empty and are filled only when the source value is empty. A
            // current value that is itself empty is not restored, so the source's empty value then
            // remains.
            var fileName = string.Empty;
            var fileDestinationFolder = string.Empty;
            if ( string.IsNullOrEmpty( source.FileDestinationFolder ) )
            {
                fileDestinationFolder = FileDestinationFolder;
            }

            if ( string.IsNullOrEmpty( source.FileName ) )
            {
                fileName = FileName;
            }

            CopyContentFrom( source );

            if ( !string.IsNullOrEmpty( fileDestinationFolder ) )
            {
                FileDestinationFolder = fileDestinationFolder;
            }

            if ( !string.IsNullOrEmpty( fileName ) )
            {
                FileName = fileName;
            }
        }

        #endregion
        #region Providers and indirect navigation properties

        /// <summary>
        /// Searches the active presets three times, with the handling modes Always, Free and Never
        /// in that order, and returns the first match from the earliest pass. A preset that matches
        /// under Always therefore wins over any that match only under Free or Never. With no
        /// provider or no match, the result is null.
        /// </summary>
        private LantavoFileFormatOutputPreset CalculateUnitaryFileFormatOutputPresetForUpdate()
        {
            LantavoFileFormatOutputPreset result = null;
            if ( Providers?.FileFormatOutputPresetProvider != null )
            {
                result = Providers.FileFormatOutputPresetProvider.ActiveListEntries.FirstOrDefault( x => FileFormatOutputSetting.ContentEquals( x.Setting, ConfirmOnSubmissionHandling.Always ) );
                if ( result == null )
                {
                    result = Providers.FileFormatOutputPresetProvider.ActiveListEntries.FirstOrDefault( x => FileFormatOutputSetting.ContentEquals( x.Setting, ConfirmOnSubmissionHandling.Free ) );
                }
                if ( result == null )
                {
                    result = Providers.FileFormatOutputPresetProvider.ActiveListEntries.FirstOrDefault( x => FileFormatOutputSetting.ContentEquals( x.Setting, ConfirmOnSubmissionHandling.Never ) );
                }
               
            }
            return result ?? NonUnitaryFileFormatOutputPreset;
        }

        /// <summary>
        /// Copies the preset's setting into the owned FileFormatOutputSetting in place. If that
        /// raises the setting's events, the quiet recalculation runs under the flag and does not
        /// loop back here.
        /// </summary>
        private void PropagateUnitaryFileFormat( LantavoFileFormatOutputSetting value )
        {
            if ( value != null )
            {
                FileFormatOutputSetting.UpdateFixedPropertiesFrom( value );
            }
        }

        /// <summary>
        /// Matches purely by Id among the stamp provider's active entries. A StampId that no entry
        /// has gives null.
        /// </summary>
        private LantavoStampPreset CalculateUnitaryStampForUpdate()
        {
            LantavoStampPreset result = null;
            if ( Providers?.StampPresetProvider != null )
            {
                result = Providers.StampPresetProvider.ActiveListEntries.FirstOrDefault( x => x.Id == StampId );
            }
            return result ?? NonUnitaryStamp;
        }

        /// <summary>
        /// A null stamp is ignored, so StampId keeps its last value when no stamp matches.
        /// </summary>
        private void PropagateUnitaryStamp( LantavoStampPreset value )
        {
            if ( value != null )
            {
                StampId = value.Id;
            }
        }

        /// <summary>
        /// The first active preset for which IsFitting returns true is chosen, so the provider's
        /// list order decides between several fitting presets.
        /// </summary>
        private LantavoScanQualityPreset CalculateUnitaryScanQualityPresetForUpdate()
        {
            LantavoScanQualityPreset result = null;
            if ( Providers?.ScanQualityPresetProvider != null )
            {
                result = Providers.ScanQualityPresetProvider.ActiveListEntries.FirstOrDefault( x => x.IsFitting( this ) );
            }
            return result ?? NonUnitaryScanQuality;
        }

        public const string ProvidersPropertyName = "Providers";
        private ILantavoProviders _providers;
        public const string FileFormatOutputPresetPropertyName = "FileFormatOutputPreset";
        private LantavoFileFormatOutputPreset _fileFormatOutputPreset;
        /// <summary>
        /// True only inside CalculateAndSetFileFormatOutputPresetQuiet, and read by
        /// This_PropertyChanged to tell internal from outside preset assignments.
        /// </summary>
        private bool _fileFormatOutputPresetChangedInternally;
        public const string StampPropertyName = "Stamp";
        private LantavoStampPreset _stamp;
        public const string ScanQualityPropertyName = "ScanQuality";
        private LantavoScanQualitySetting _scanQuality;
        public const string ScanQualityPresetPropertyName = "ScanQualityPreset";
        private LantavoScanQualityPreset _scanQualityPreset;
        public const string FileNameForTemplatePropertyName = "FileNameForTemplate";
        private string _fileNameForTemplate;
        #endregion
        #region Backing Fields

        private long _id;
        private bool _automaticHeight;
        private bool _automaticWidth;
        private LantavoColorMode _colorMode;
        private double _outputResolution;
        private double _scalingFactor;
        private bool _doDeskew;
        private LantavoMirroring _mirroring;
        private LantavoRotation _rotation;
        private bool _doInvert;
        private string _topLabel;
        private int _stampId;
        private LantavoProcessingStatuses _scanStatus;
        private bool _doMultipage;
        private bool _doIncrementFileName;
        private string _fileDestinationFolder;
        private DateTime? _finishedAt;
        private string _fileName;
        private int _scannerId;
        private bool _doDespeckle;
        private int _fileMailboxId;
        private LantavoCutMode _scanMode;
        private long _resultingFileSize;
        private string _recipientEmail;
        private string _fileFormatOutputPresetUserSid;
        private string _scanQualityPresetUserSid;
        private LantavoMillimeterSize _scanSize;
        private LantavoMillimeterBorder _margins;
        private LantavoScannerSpecificSetting _scannerSettingMonochrome;
        private LantavoFileFormatOutputSetting _fileFormatOutputSetting;
        private LantavoScanFilterChainColor _filterChainColor;
        private LantavoScanFilterChainMono _filterChainMono;

        #endregion
        #region Equality

        /// <summary>
        /// An Id of zero or below counts as temporary and is replaced with a generated one. The
        /// chains are then fixed recursively, and a null chain is skipped.
        /// </summary>
        public virtual void FixTemporaryIdsOnObjectGraph( )
        {
          if ( Id <= 0 )
          {
            Id = LantavoIdGenerator.GenerateNewInt64<LantavoScanSetting>( );
          }

          if ( FilterChainColor != null )
          {
            FilterChainColor.FixTemporaryIdsOnObjectGraph( );
          }
          if ( FilterChainMono != null )
          {
            FilterChainMono.FixTemporaryIdsOnObjectGraph( );
          }
        }

        /// <summary>
        /// Compares every serialized scalar and nested value. The Id is included unless ignoreId is
        /// true, and ignoreId is passed down to the nested comparisons. Derived presets, Providers
        /// and FileNameForTemplate are not compared.
        /// </summary>
        public virtual bool ValueEquals( LantavoScanSetting other, bool ignoreId )
        {
          if ( other == null )
          {
            return false;
          }

          if ( ReferenceEquals( this, other ) )
          {
            return true;
          }

          // The runtime types must match exactly, so a subclass instance never equals a base
          // instance with the same values.
          if ( ( other.GetType() != this.GetType() ) )
          {
            return false;
          }

          if ( this.Id != other.Id )
          {
            if ( !ignoreId )
            {
              return false;
            }
          }
          if ( AutomaticHeight != other.AutomaticHeight )
          {
            return false;
          }
          if ( AutomaticWidth != other.AutomaticWidth )
          {
            return false;
          }
          if ( ColorMode != other.ColorMode )
          {
            return false;
          }
          // Doubles are compared exactly, so 300.0 and 300.0000001 count as different.
          if ( OutputResolution != other.OutputResolution )
          {
            return false;
          }
          if ( ScalingFactor != other.ScalingFactor )
          {
            return false;
          }
          if ( DoDeskew != other.DoDeskew )
          {
            return false;
          }
          if ( Mirroring != other.Mirroring )
          {
            return false;
          }
          if ( Rotation != other.Rotation )
          {
            return false;
          }
          if ( DoInvert != other.DoInvert )
          {
            return false;
          }
          if ( TopLabel != other.TopLabel )
          {
            return false;
          }
          if ( StampId != other.StampId )
          {
            return false;
          }
          if ( ScanStatus != other.ScanStatus )
          {
            return false;
          }
          if ( DoMultipage != other.DoMultipage )
          {
            return false;
          }
          if ( DoIncrementFileName != other.DoIncrementFileName )
          {
            return false;
          }
          if ( FileDestinationFolder != other.FileDestinationFolder )
          {
            return false;
          }
          if ( FinishedAt != other.FinishedAt )
          {
            return false;
          }
          if ( FileName != other.FileName )
          {
            return false;
          }
          if ( ScannerId != other.ScannerId )
          {
            return false;
          }
          if ( DoDespeckle != other.DoDespeckle )
          {
            return false;
          }
          if ( FileMailboxId != other.FileMailboxId )
          {
            return false;
          }
          if ( ScanMode != other.ScanMode )
          {
            return false;
          }
          if ( ResultingFileSize != other.ResultingFileSize )
          {
            return false;
          }
          if ( RecipientEmail != other.RecipientEmail )
          {
            return false;
          }
          if ( FileFormatOutputPresetUserSid != other.FileFormatOutputPresetUserSid )
          {
            return false;
          }
          if ( ScanQualityPresetUserSid != other.ScanQualityPresetUserSid )
          {
            return false;
          }

          // For each nested object, null equals only null. Otherwise the nested ValueEquals
          // decides.
          if ( ScanSize == null ? other.ScanSize != null : !ScanSize.ValueEquals( other.ScanSize, ignoreId ) )
          {
            return false;
          }
          if ( Margins == null ? other.Margins != null : !Margins.ValueEquals( other.Margins, ignoreId ) )
          {
            return false;
          }
          if ( ScannerSettingMonochrome == null ? other.ScannerSettingMonochrome != null : !ScannerSettingMonochrome.ValueEquals( other.ScannerSettingMonochrome, ignoreId ) )
          {
            return false;
          }
          if ( FileFormatOutputSetting == null ? other.FileFormatOutputSetting != null : !FileFormatOutputSetting.ValueEquals( other.FileFormatOutputSetting, ignoreId ) )
          {
            return false;
          }
          if ( FilterChainColor == null ? other.FilterChainColor != null : !FilterChainColor.ValueEquals( other.FilterChainColor, ignoreId ) )
          {
            return false;
          }
          if ( FilterChainMono == null ? other.FilterChainMono != null : !FilterChainMono.ValueEquals( other.FilterChainMono, ignoreId ) )
          {
            return false;
          }

          return true;
        }

        /// <summary>
        /// Brings this instance to the other's values through the setters, so notifications fire
        /// for each change. Unlike CopyContentFrom, it also copies FinishedAt and
        /// ResultingFileSize. It still leaves Id and Providers untouched.
        /// </summary>
        public void ValueEqualizeTo( LantavoScanSetting other, Action<object> actionWhenRemoved )
        {
          if ( other == null )
          {
            throw new ArgumentNullException( nameof( other ) );
          }

          this.AutomaticHeight = other.AutomaticHeight;
          this.AutomaticWidth = other.AutomaticWidth;
          this.ColorMode = other.ColorMode;
          this.OutputResolution = other.OutputResolution;
          this.ScalingFactor = other.ScalingFactor;
          this.DoDeskew = other.DoDeskew;
          this.Mirroring = other.Mirroring;
          this.Rotation = other.Rotation;
          this.DoInvert = other.DoInvert;
          this.TopLabel = other.TopLabel;
          this.StampId = other.StampId;
          this.ScanStatus = other.ScanStatus;
          this.DoMultipage = other.DoMultipage;
          this.DoIncrementFileName = other.DoIncrementFileName;
          this.FileDestinationFolder = other.FileDestinationFolder;
          this.FinishedAt = other.FinishedAt;
          this.FileName = other.FileName;
          this.ScannerId = other.ScannerId;
          this.DoDespeckle = other.DoDespeckle;
          this.FileMailboxId = other.FileMailboxId;
          this.ScanMode = other.ScanMode;
          this.ResultingFileSize = other.ResultingFileSize;
          this.RecipientEmail = other.RecipientEmail;
          this.FileFormatOutputPresetUserSid = other.FileFormatOutputPresetUserSid;
          this.ScanQualityPresetUserSid = other.ScanQualityPresetUserSid;

          // The nested objects are equalized in place with no removal callback, so all four must
          // be non-null on this instance.
          this.ScanSize.ValueEqualizeTo( other.ScanSize, null );
          this.Margins.ValueEqualizeTo( other.Margins, null );
          this.ScannerSettingMonochrome.ValueEqualizeTo( other.ScannerSettingMonochrome, null );
          this.FileFormatOutputSetting.ValueEqualizeTo( other.FileFormatOutputSetting, null );
          // Chains are matched by Id through IdComparer. actionWhenRemoved is passed through for a
          // chain that gets dropped, and the result is assigned through the setter so a
          // replacement notifies.
          FilterChainColor = LantavoEqualityTools.GetValueEqualized<LantavoScanFilterChainColor>( FilterChainColor, other.FilterChainColor, LantavoFilterChain.IdComparer, actionWhenRemoved );
          FilterChainMono = LantavoEqualityTools.GetValueEqualized<LantavoScanFilterChainMono>( FilterChainMono, other.FilterChainMono, LantavoFilterChain.IdComparer, actionWhenRemoved );
        }
        #endregion
        #region ObjectGraph
        /// <summary>
        /// exclusion is checked first, and an excluded instance is skipped together with its
        /// chains. initialAction runs on this before the chains are visited and finalAction after
        /// them. parentAction is only forwarded to the chains.
        /// </summary>
        public virtual void CallOnObjectGraph( Action<ILantavoJobDefinitionEntity> initialAction,
                                               Action<ILantavoJobDefinitionEntity, ILantavoJobDefinitionEntity> parentAction,
                                               Action <ILantavoJobDefinitionEntity> finalAction,
                                               Func<ILantavoJobDefinitionEntity,bool> exclusion)
        {
            if ( exclusion != null && exclusion( this ) )
            {
                return;
            }

            // Activities To Perform On This
            if (initialAction != null)
            {
                initialAction(this);
            }
            if ( FilterChainColor != null )
            {
                FilterChainColor.CallOnObjectGraph( initialAction, parentAction, finalAction, exclusion );
            }
            if ( FilterChainMono != null )
            {
                FilterChainMono.CallOnObjectGraph( initialAction, parentAction, finalAction, exclusion );
            }
            
            // Activities To Perform On This
            if ( finalAction != null )
            {
                finalAction( this );
            }
        }
        #endregion
        #region Navigation Properties

        /// <summary>
        /// Always null here, because the static value is null and this entity has no parent
        /// navigation property.
        /// </summary>
        public virtual string ParentNavigationPropertyName
        {
            get
            {
                return ParentNavigationPropertyNameStatic;
            }
        }

        /// <summary>
        /// Both the with-file-detail and the without-file-detail variants return the same two chain
        /// names.
        /// </summary>
        public virtual IReadOnlyList<string> NonParentNavigationPropertyNamesWithFileDetail
        {
            get
            {
                return NonParentNavigationPropertyNamesStatic;
            }
        }

        public virtual IReadOnlyList<string> NonParentNavigationPropertyNamesWithoutFileDetail
        {
            get
            {
                return NonParentNavigationPropertyNamesStatic;
            }
        }

        public virtual IReadOnlyList<string> NonParentNavigationPropertyPaths
        {
            get
            {
                return NonParentNavigationPropertyPathsStatic;
            }
        }

        public virtual IReadOnlyList<string> NonParentNavigationPropertyPathsReduced
        {
            get
            {
                return NonParentNavigationPropertyPathsReducedStatic;
            }
        }
        #endregion
        #region ILantavoValueEquatable<LantavoScanSetting>

        /// <summary>
        /// Two settings compare equal under this comparer when their Ids are equal, whatever their
        /// other content.
        /// </summary>
        public static readonly IEqualityComparer<LantavoScanSetting> IdComparer = new LantavoTransformationComparer<LantavoScanSetting, long>( x => x.Id );

        #endregion
        #region ILantavoJobDefinitionEntity<LantavoScanSetting>
        public static string ParentNavigationPropertyNameStatic { get; } = null;

        public static IReadOnlyList<string> NonParentNavigationPropertyNamesStatic { get; } = new List<string>
        {
            "FilterChainColor",
            "FilterChainMono"
        };

        /// <summary>
        /// Lists every navigation path, each intermediate level included, for both chains.
        /// </summary>
        public static IReadOnlyList<string> NonParentNavigationPropertyPathsStatic { get; } = new List<string>
        {
            #region Fast Fail Property Paths
            "FilterChainColor",
            "FilterChainColor.ColorExchange",
            "FilterChainColor.ColorExchange.ColorExchanges",
            "FilterChainColor.GreyCorrection",
            "FilterChainColor.GreyCorrection.GreyCorrections",
            "FilterChainColor.ModifyMonochrome",
            "FilterChainColor.SnapGrey",
            "FilterChainColor.SnapBlackWhite",
            "FilterChainColor.AutoThreshold",
            "FilterChainColor.GammaAdjust",
            "FilterChainColor.BlackWhitePoint",
            "FilterChainColor.SharpSmooth",
            "FilterChainMono",
            "FilterChainMono.ColorExchange",
            "FilterChainMono.ColorExchange.ColorExchanges",
            "FilterChainMono.GreyCorrection",
            "FilterChainMono.GreyCorrection.GreyCorrections",
            "FilterChainMono.ModifyMonochrome",
            "FilterChainMono.SnapGrey",
            "FilterChainMono.SnapBlackWhite",
            "FilterChainMono.AutoThreshold",
            "FilterChainMono.GammaAdjust",
            "FilterChainMono.BlackWhitePoint",
            "FilterChainMono.SharpSmooth",
            #endregion Fast Fail Property Path
        };


        /// <summary>
        /// Keeps only the deepest path of each branch. For example, FilterChainColor and
        /// FilterChainColor.ColorExchange are left out because
        /// FilterChainColor.ColorExchange.ColorExchanges has them as prefixes.
        /// </summary>
        public static IReadOnlyList<string> NonParentNavigationPropertyPathsReducedStatic { get; } = new List<string>
        {
            "FilterChainColor.ColorExchange.ColorExchanges",
            "FilterChainColor.GreyCorrection.GreyCorrections",
            "FilterChainColor.ModifyMonochrome",
            "FilterChainColor.SnapGrey",
            "FilterChainColor.SnapBlackWhite",
            "FilterChainColor.AutoThreshold",
            "FilterChainColor.GammaAdjust",
            "FilterChainColor.BlackWhitePoint",
            "FilterChainColor.SharpSmooth",
            "FilterChainMono.ColorExchange.ColorExchanges",
            "FilterChainMono.GreyCorrection.GreyCorrections",
            "FilterChainMono.ModifyMonochrome",
            "FilterChainMono.SnapGrey",
            "FilterChainMono.SnapBlackWhite",
            "FilterChainMono.AutoThreshold",
            "FilterChainMono.GammaAdjust",
            "FilterChainMono.BlackWhitePoint",
            "FilterChainMono.SharpSmooth",
        };

        /// <summary>
        /// Called by the FilterChainColor setter with the replaced chain, after the field already
        /// holds the new one and before the notification is raised.
        /// </summary>
        private void FixupFilterChainColor( LantavoScanFilterChainColor previousValue )
        {
        }

        private void FixupFilterChainMono( LantavoScanFilterChainMono previousValue )
        {
        }
        #endregion
        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Every property notification in this class goes through this method, which hands the
        /// event, this sender and new event args to LantavoNewToolsPortable.Raise.
        /// </summary>
        protected void RaisePropertyChanged( string propertyName )
        {
            LantavoNewToolsPortable.Raise( PropertyChanged, this, new PropertyChangedEventArgs( propertyName ) );
        }

        #endregion
        #region Properties

        /// <summary>
        /// Set only by the two serialization callbacks, so it is true only while a deserialization
        /// of this instance is in progress.
        /// </summary>
        protected bool IsDeserializing { get; private set; }

        #endregion
    }
}
