using De.Lantavo.Common;

using System;
using System.Linq;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace De.Lantavo.Common.Model {
	/// <summary>
	/// Represents a scan quality preset available for specific scan devices to provide improved
	/// scan quality.
	/// </summary>
	[DataContract]
	public class LantavoScanQualityPreset : LantavoListEntry<LantavoScanQualityPreset, LantavoScanQualityPresetIconKey> {
		#region Constants

		/// <summary>
		/// The default ID value for <see cref="ScannerId"/> indicating that the scanner is not
		/// specified.
		/// </summary>
		public const Int32 UndefinedScannerId = -1;

		/// <summary>
		/// The name of the property <see cref="FilterChainColor"/>.
		/// </summary>
		public const String FilterChainColorPropertyName = "FilterChainColor";

		/// <summary>
		/// Stores the value of the property <see cref="FilterChainColor"/>.
		/// </summary>
		private LantavoScanFilterChainColor _filterChainColor;

		/// <summary>
		/// The name of the property <see cref="FilterChainMono"/>.
		/// </summary>
		public const String FilterChainMonoPropertyName = "FilterChainMono";

		/// <summary>
		/// Stores the value of the property <see cref="FilterChainMono"/>.
		/// </summary>
		private LantavoScanFilterChainMono _filterChainMono;

		/// <summary>
		/// The name of the property <see cref="ScannerSetting"/>.
		/// </summary>
		public const String ScannerSettingPropertyName = "ScannerSetting";

		/// <summary>
		/// Stores the value of the property <see cref="ScannerSetting"/>.
		/// </summary>
		/// <remarks>Not part of ValueEquals, because it is loaded on demand.</remarks>
		private LantavoScannerSpecificSetting _scannerSetting;

		/// <summary>
		/// The name of the property <see cref="ColorActive"/>.
		/// </summary>
		public const String ColorActivePropertyName = "ColorActive";

		/// <summary>
		/// Stores the value of the property <see cref="ColorActive"/>.
		/// </summary>
		private Boolean _colorActive;

		/// <summary>
		/// The name of the property <see cref="BlackAndWhiteOrGrayActive"/>.
		/// </summary>
		public const String BlackAndWhiteOrGrayActivePropertyName = "BlackAndWhiteOrGrayActive";

		/// <summary>
		/// Stores the value of the property <see cref="BlackAndWhiteOrGrayActive"/>.
		/// </summary>
		private Boolean _blackAndWhiteOrGrayActive;

		/// <summary>
		/// The name of the property <see cref="BlackAndWhiteOrGrayMode"/>.
		/// </summary>
		public const String BlackAndWhiteModePropertyName = "BlackAndWhiteOrGrayMode";

		/// <summary>
		/// Stores the value of the property <see cref="BlackAndWhiteOrGrayMode"/>.
		/// </summary>
		private LantavoColorMode _blackAndWhiteOrGrayMode;

		/// <summary>
		/// The name of the property <see cref="ScannerId"/>.
		/// </summary>
		public const String ScannerIdPropertyName = "ScannerId";

		/// <summary>
		/// Stores the value of the property <see cref="ScannerId"/>.
		/// </summary>
		private Int32 _scannerId;

		#endregion

		#region Properties

		/// <summary>
		/// Gets the <see cref="LantavoScanFilterChainColor"/> of the current <see cref="LantavoScanQualityPreset"/>.
		/// </summary>
		[DataMember]
		public LantavoScanFilterChainColor FilterChainColor {
			get {
				return _filterChainColor;
			}
			// Compares by reference, so assigning a different chain instance with equal content
			// still raises a change notification.
			private set {
				//UEQ
				if (!Object.ReferenceEquals(_filterChainColor, value)) {
					_filterChainColor = value;
					OnPropertyChanged(FilterChainColorPropertyName);
				}
			}
		}

		/// <summary>
		/// Gets the <see cref="LantavoScanFilterChainMono"/> of the current <see cref="LantavoScanQualityPreset"/>.
		/// </summary>
		[DataMember(Name="FilterChainBlackAndWhite")]
		public LantavoScanFilterChainMono FilterChainMono {
			get {
				return _filterChainMono;
			}
			// Serialized under the data member name "FilterChainBlackAndWhite", while change
			// notifications use "FilterChainMono"; renaming either side breaks stored presets or
			// bindings separately.
			private set {
				//UEQ
				if (!Object.ReferenceEquals(_filterChainMono, value)) {
					_filterChainMono = value;
					OnPropertyChanged(FilterChainMonoPropertyName);
				}
			}
		}

		/// <summary>
		/// Gets the <see cref="LantavoScannerSpecificSetting"/> of the current <see cref="LantavoScanQualityPreset"/>
		/// </summary>
		/// <remarks>Not part of ValueEquals, because it is loaded on demand.</remarks>
		[DataMember]
		public LantavoScannerSpecificSetting ScannerSetting {
			get {
				return _scannerSetting;
			}
			// Excluded from ValueEquals per the field remark, yet ValueEquals and ContentEquals
			// below still compare it, so stored presets differing only here are not equal.
			private set {
				//UEQ
				if (!Object.ReferenceEquals(_scannerSetting, value)) {
					_scannerSetting = value;
					OnPropertyChanged(ScannerSettingPropertyName);
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether scanning in color mode should be applied.
		/// </summary>
		[DataMember]
		public Boolean ColorActive {
			get {
				return _colorActive;
			}
			set {
				if (_colorActive != value) {
					_colorActive = value;
					OnPropertyChanged(ColorActivePropertyName);
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether scanning in black-and-white or gray mode should
		/// be applied.
		/// </summary>
		[DataMember]
		public Boolean BlackAndWhiteOrGrayActive {
			get {
				return _blackAndWhiteOrGrayActive;
			}
			set {
				if (_blackAndWhiteOrGrayActive != value) {
					_blackAndWhiteOrGrayActive = value;
					OnPropertyChanged(BlackAndWhiteOrGrayActivePropertyName);
				}
			}
		}

		/// <summary>
		/// Gets or sets the <see cref="LantavoColorMode"/> for monochrome images.
		/// </summary>
		[DataMember]
		public LantavoColorMode BlackAndWhiteOrGrayMode {
			get {
				return _blackAndWhiteOrGrayMode;
			}
			// Only BlackAndWhite or Gray is accepted; any other mode throws before the field
			// changes. Setting the current value again skips the check and does not throw.
			set {
				if (_blackAndWhiteOrGrayMode != value) {
					if (value != LantavoColorMode.BlackAndWhite && value != LantavoColorMode.Gray) {
						throw new ArgumentOutOfRangeException("value", value, "Invalid black-and-white or gray mode for monochrome scans.");
					}
					_blackAndWhiteOrGrayMode = value;
					OnPropertyChanged(BlackAndWhiteModePropertyName);
				}
			}
		}

		/// <summary>
		/// Gets or sets the ID of the <see cref="LantavoScanDevice"/> for which the current
		/// <see cref="LantavoScanQualityPreset"/> is valid.
		/// </summary>
		[DataMember]
		public Int32 ScannerId {
			get {
				return _scannerId;
			}
			set {
				if (_scannerId != value) {
					_scannerId = value;
					OnPropertyChanged(ScannerIdPropertyName);
				}
			}
		}

		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="LantavoScanQualityPreset"/> class.
		/// </summary>
		public LantavoScanQualityPreset() {
			//for DataContract de/serialization only
			FilterChainColor = LantavoJobDefinitionExtensions.CreateFilters<LantavoScanFilterChainColor>(new LantavoScanFilterChainColor());
			// The setter guard runs in the constructor, so BlackAndWhiteOrGrayMode must be set to
			// an allowed mode here; the field's default enum value is not checked against the
			// rule.
			FilterChainMono = LantavoJobDefinitionExtensions.CreateFilters<LantavoScanFilterChainMono>(new LantavoScanFilterChainMono());
			// A new preset is bound to no scanner until ScannerId is set, so IsFitting fails
			// against any scan setting with a real scanner ID.
			ScannerId = UndefinedScannerId;
			BlackAndWhiteOrGrayMode = LantavoColorMode.BlackAndWhite;
			BlackAndWhiteOrGrayActive = true;
			// Both Color and BlackAndWhiteOrGray start active, which makes ApplySettingTo keep or
			// only adjust the target's ColorMode instead of forcing one mode.
			ColorActive = true;
			ScannerSetting = new LantavoScannerSpecificSetting();
		}

		#endregion

		#region Methods

		/// <summary>
		/// Returns a value that indicates whether the current <see cref="LantavoScanQualityPreset"/>
		/// instance has the same data values as the <paramref name="other"/> object.
		/// </summary>
		/// <param name="other">
		/// Another object of the type <see cref="LantavoScanQualityPreset"/> to compare to.
		/// </param>
		/// <param name="ignoreId">
		/// Specifies whether <see cref="LantavoScanQualityPreset.PresetId"/> is ignored.
		/// </param>
		/// <param name="ignoreIsActive">
		/// Specifies whether <see cref="LantavoScanQualityPreset.IsActive"/> is ignored.
		/// </param>
		/// <returns>
		/// true if both objects have the same data values; otherwise, false.
		/// </returns>
		/// <remarks>
		/// <para>Not part of ValueEquals: <see cref="ScannerSetting"/></para>
		/// </remarks>
		public override Boolean ValueEquals(LantavoScanQualityPreset other, Boolean ignoreId, Boolean ignoreIsActive) {
			// Calls the ScannerSetting and filter chain comparisons on this instance, so they
			// assume those members are non-null, which the constructor sets up.
			return base.ValueEqualsBase(
				other,
				ignoreId,
				ignoreIsActive)
				&& this.ScannerId == other.ScannerId
				&& this.BlackAndWhiteOrGrayMode == other.BlackAndWhiteOrGrayMode
				&& this.BlackAndWhiteOrGrayActive == other.BlackAndWhiteOrGrayActive
				&& this.ColorActive == other.ColorActive
				&& this.ScannerSetting.ValueEquals(other.ScannerSetting, ignoreId)
				&& this.FilterChainsValueEquals(other.FilterChainColor, other.FilterChainMono, ignoreId)
				&& this.UserSid == other.UserSid;
		}

		/// <summary>
		/// Determines whether the specified object is equal to the current object, not considering
		/// the <see cref="ILantavoListEntry.PresetId"/>, <see cref="ILantavoListEntry.Name"/>,
		/// <see cref="ILantavoListEntry.Description"/> and <see cref="ILantavoListEntry.IsActive"/>
		/// properties.
		/// </summary>
		/// <remarks>
		/// This method serves as a special implementation of <see cref="IEquatable{T}"/> ignoring
		/// specific properties. The <see cref="ILantavoListEntry.PresetId"/>,
		/// <see cref="ILantavoListEntry.Name"/>, <see cref="ILantavoListEntry.Description"/> and
		/// <see cref="ILantavoListEntry.IsActive"/> properties are not considered to make it possible
		/// to create a similar preset under a different name.
		/// </remarks>
		public override Boolean ContentEquals(LantavoScanQualityPreset other) {
			if (other is null) {
				return false;
			}

			if (ReferenceEquals(this, other)) {
				return true;
			}

			if (this.GetType() != other.GetType()) {
				return false;
			}

			// Filter chains are compared by content, not identity, so two presets with equal but
			// separate chain objects count as equal.
			if (this.ScannerId != other.ScannerId
				|| this.BlackAndWhiteOrGrayMode != other.BlackAndWhiteOrGrayMode
				|| this.BlackAndWhiteOrGrayActive != other.BlackAndWhiteOrGrayActive
				|| this.ColorActive != other.ColorActive
				|| !this.ScannerSetting.ContentEquals(other.ScannerSetting)
				|| !LantavoFilterChain.FilterChainContentEquals(this.FilterChainColor, other.FilterChainColor)
				|| !LantavoFilterChain.FilterChainContentEquals(this.FilterChainMono, other.FilterChainMono)
				|| this.UserSid != other.UserSid) {
				return false;
			}

			return true;
		}

		/// <summary>
		/// Copies the values of the properties of the <paramref name="sourceEntry"/> instance to
		/// the current instance.
		/// </summary>
		/// <param name="sourceEntry">
		/// The <see cref="LantavoScanQualityPreset"/> instance to copy from.
		/// </param>
		/// <param name="ignoreId">
		/// Specifies whether <see cref="LantavoScanQualityPreset.PresetId"/> is ignored.
		/// </param>
		/// <returns>
		/// true if the content of the <paramref name="sourceEntry"/> instance were successfully
		/// copied; otherwise, false.
		/// </returns>
		/// <remarks>
		/// <para>Not part of ValueEquals: <see cref="ScannerSetting"/></para>
		/// </remarks>
		public override Boolean CopyContentFrom(LantavoScanQualityPreset sourceEntry, Boolean ignoreId) {
			// If the base copy refuses the source, nothing here is copied, and the method returns
			// false with this instance unchanged.
			if (!this.CopyContentFromBase(sourceEntry, ignoreId)) {
				return false;
			}

			this.ScannerId = sourceEntry.ScannerId;
			this.BlackAndWhiteOrGrayMode = sourceEntry.BlackAndWhiteOrGrayMode;
			this.BlackAndWhiteOrGrayActive = sourceEntry.BlackAndWhiteOrGrayActive;
			this.ColorActive = sourceEntry.ColorActive;

			// Copies into the existing ScannerSetting instance rather than replacing it, so
			// holders of the reference see the new values.
			this.ScannerSetting.CopyContentFrom(sourceEntry.ScannerSetting);
			this.FilterChainsCopyContentFrom(sourceEntry.FilterChainColor, sourceEntry.FilterChainMono);

			this.UserSid = sourceEntry.UserSid;
			return true;
		}

		/// <summary>
		/// Determines if this scan quality preset fits to the specified <paramref name="scanSetting"/>.
		/// </summary>
		/// <remarks>
		///   <para>Fitting (<see cref="IsFitting(LantavoScanSetting)"/>) indicates the use case of an JobSubset.Identifier or
		///   a <see cref="LantavoListReference"/> of a ScanSetting, it is more restrictive than
		///   <see cref="LantavoJobDefinitionExtensions.IsEquatable(LantavoScanQualityPreset, LantavoScanSetting)"/> as it checks
		///   ScannerId and BlackAndWhiteOrGray/Color Active and Mode.</para>
		/// </remarks>
		/// <param name="scanSetting">The scan setting.</param>
		/// <returns>
		/// 	<c>true</c> if this preset and the scan setting are fitting to each other; otherwise, <c>false</c>.
		/// </returns>
		public Boolean IsFitting(LantavoScanSetting scanSetting) {
			// A null setting never fits, so callers need no null check before matching.
			if (scanSetting is null) {
				return false;
			}
			//0. ScannerId
			Boolean isFitting = this.ScannerId == scanSetting.ScannerId;
			//1. Color
			switch (scanSetting.ColorMode) {
				case LantavoColorMode.Color:
					isFitting = isFitting && this.ColorActive;
					isFitting = isFitting && LantavoFilterChain.FilterChainContentEquals(this.FilterChainColor, scanSetting.FilterChainColor);
					break;
				case LantavoColorMode.Gray:
					isFitting = isFitting && (this.BlackAndWhiteOrGrayActive && this.BlackAndWhiteOrGrayMode == LantavoColorMode.Gray);
					isFitting = isFitting && LantavoFilterChain.FilterChainContentEquals(this.FilterChainMono, scanSetting.FilterChainMono);
					break;
				case LantavoColorMode.BlackAndWhite:
					isFitting = isFitting && (this.BlackAndWhiteOrGrayActive && this.BlackAndWhiteOrGrayMode == LantavoColorMode.BlackAndWhite);
					isFitting = isFitting && LantavoFilterChain.FilterChainContentEquals(this.FilterChainMono, scanSetting.FilterChainMono);
					isFitting = isFitting && this.ScannerSetting.ValueEquals(scanSetting.ScannerSettingMonochrome, false);
					break;
			}

			return isFitting;
		}

		/// <summary>
		/// Applies all settings of this preset to the specified <see cref="LantavoScanSetting"/> instance.
		/// </summary>
		/// <param name="setting">The scan setting.</param>
		/// <exception cref="ArgumentNullException">Thrown if <paramref name="setting"/> is null.</exception>
		public void ApplySettingTo(LantavoScanSetting setting) {
			if (setting is null) {
				throw new ArgumentNullException(nameof(setting));
			}

			// Only the ScannerId and the filter chains are copied outright; ColorMode changes only
			// as the active flags below allow.
			setting.ScannerId = ScannerId;
			setting.ScannerSettingMonochrome.CopyContentFrom(ScannerSetting);
			setting.FilterChainColor = LantavoFilterChain.CopyContentFrom(setting.FilterChainColor, FilterChainColor);
			setting.FilterChainMono = LantavoFilterChain.CopyContentFrom(setting.FilterChainMono, FilterChainMono);

			// Truth table: only Color active gives Color; only BlackAndWhiteOrGray active gives
			// that mode; both active keeps Color or replaces any other mode with
			// BlackAndWhiteOrGrayMode; neither active leaves ColorMode unchanged.
			if (ColorActive && !BlackAndWhiteOrGrayActive) {
				setting.ColorMode = LantavoColorMode.Color;
			} else if (!ColorActive && BlackAndWhiteOrGrayActive) {
				setting.ColorMode = BlackAndWhiteOrGrayMode;
			} else if (BlackAndWhiteOrGrayActive && setting.ColorMode != LantavoColorMode.Color) {
				// ColorMode is inconsistent with BlackAndWhiteOrGrayMode (ScanQualityPresetEditorViewModel.OnScanSettingChanged)
				setting.ColorMode = BlackAndWhiteOrGrayMode;
			}
			// Carries the preset's UserSid into the setting, which IsFitting and
			// ExtractScanQualityPreset rely on to link the scan back to this preset.
			setting.ScanQualityPresetUserSid = UserSid;
		}
		#endregion

		#region Static methods

		/// <summary>
		/// Extracts a <see cref="LantavoScanQualityPreset"/> from the specified <see cref="LantavoJobFile"/>.
		/// </summary>
		/// <param name="jobFile">
		/// The <see cref="LantavoJobFile"/> to extract the <see cref="LantavoScanQualityPreset"/> from.
		/// </param>
		/// <returns>
		/// The extracted <see cref="LantavoScanQualityPreset"/> or null if it could not be extracted.
		/// </returns>
		public static LantavoScanQualityPreset ExtractScanQualityPreset(LantavoJobFile jobFile) {
			LantavoScanQualityPreset scanQualityPreset = null;
			// A null job file gives null; a non-null job file is assumed to have a ScanSetting,
			// since ScanSetting.ScannerId is read without a null check.
			if (jobFile != null) {
				scanQualityPreset = new LantavoScanQualityPreset {
					ScannerId = jobFile.ScanSetting.ScannerId
				};
				// Any ColorMode other than the three listed leaves both active flags true from the
				// constructor.
				switch (jobFile.ScanSetting.ColorMode) {
					case LantavoColorMode.BlackAndWhite:
					case LantavoColorMode.Gray:
						scanQualityPreset.BlackAndWhiteOrGrayMode = jobFile.ScanSetting.ColorMode;
						scanQualityPreset.ColorActive = false;
						scanQualityPreset.BlackAndWhiteOrGrayActive = true;
						break;
					case LantavoColorMode.Color:
						scanQualityPreset.ColorActive = true;
						scanQualityPreset.BlackAndWhiteOrGrayActive = false;
						break;
				}
				scanQualityPreset.ScannerSetting.CopyContentFrom(jobFile.ScanSetting.ScannerSettingMonochrome);
				// copy only the filters
				scanQualityPreset.FilterChainsCopyContentFrom(
					jobFile.ScanSetting.FilterChainColor,
					jobFile.ScanSetting.FilterChainMono);
				// Only this line guards against a null ScanSetting; the earlier accesses would
				// already have thrown.
				scanQualityPreset.UserSid = jobFile?.ScanSetting?.ScanQualityPresetUserSid;
			}
			return scanQualityPreset;
		}
		#endregion

		#region Helper methods

		/// <summary>
		/// Copies the content of the filter chains from the specified objects
		/// </summary>
		/// <param name="otherFilterChainColor"></param>
		/// <param name="otherFilterChainMono"></param>
		private void FilterChainsCopyContentFrom(LantavoScanFilterChainColor otherFilterChainColor, LantavoScanFilterChainMono otherFilterChainMono) {
			// The helper's return value is assigned back because it may hand back a different
			// instance from the one passed in.
			this.FilterChainColor = LantavoFilterChain.CopyContentFrom(this.FilterChainColor, otherFilterChainColor);
			this.FilterChainMono = LantavoFilterChain.CopyContentFrom(this.FilterChainMono, otherFilterChainMono);
		}

		/// <summary>
		/// Checks if the properties to be compared are equal
		/// </summary>
		/// <param name="otherFilterChainColor"></param>
		/// <param name="otherFilterChainMono"></param>
		/// <param name="ignoreId"></param>
		/// <returns></returns>
		private Boolean FilterChainsValueEquals(LantavoScanFilterChainColor otherFilterChainColor, LantavoScanFilterChainMono otherFilterChainMono, Boolean ignoreId) {
			return LantavoFilterChain.FilterChainValueEquals(
				this.FilterChainColor,
				otherFilterChainColor,
				ignoreId) && LantavoFilterChain.FilterChainValueEquals(
				 this.FilterChainMono,
				 otherFilterChainMono,
				 ignoreId);
		}
		#endregion
	}
}
