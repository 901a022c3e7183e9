using De.Lantavo.Common;

using System;
using System.Runtime.Serialization;

namespace De.Lantavo.Common.Model {

	/// <summary>
	/// Holds all the setting required for adaptive optimization a scan
	/// </summary>
	[DataContract]
	public class LantavoScanQualitySetting {

		/// <summary>
		/// Gets the color FilterChain.
		/// </summary>
		/// <value>The color filter chain.</value>
		[DataMember]
		public LantavoScanFilterChainColor FilterChainColor {
			get;
			private set;
		}

		/// <summary>
		/// Gets the mono FilterChain.
		/// </summary>
		/// <value>The mono filter chain.</value>
		[DataMember]
		public LantavoScanFilterChainMono FilterChainMono {
			get;
			private set;
		}

		/// <summary>
		/// Gets the scan color mode.
		/// </summary>
		/// <value>The color mode.</value>
		[DataMember]
		public LantavoColorMode ColorMode {
			get;
			private set;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="LantavoScanQualitySetting"/> class.
		/// </summary>
		/// <param name="scanSetting">The ScanSetting.</param>
		/// <exception cref="ArgumentNullException">if <paramref name="scanSetting"/> is null.</exception>
		public LantavoScanQualitySetting(LantavoScanSetting scanSetting) {
			if (scanSetting is null) {
				throw new ArgumentNullException(nameof(scanSetting));
			}

			// Shares the scan setting's chain instances instead of copying them, so later edits to
			// those chains show through here.
			this.FilterChainColor = scanSetting.FilterChainColor;
			this.FilterChainMono = scanSetting.FilterChainMono;
			this.ColorMode = scanSetting.ColorMode;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="LantavoScanQualitySetting"/> class.
		/// </summary>
		/// <param name="preset">The ScanQualityPreset.</param>
		/// <exception cref="ArgumentNullException">if <paramref name="preset"/> is null.</exception>
		public LantavoScanQualitySetting(LantavoScanQualityPreset preset) {
			if (preset is null) {
				throw new ArgumentNullException(nameof(preset));
			}

			this.FilterChainColor = preset.FilterChainColor;
			this.FilterChainMono = preset.FilterChainMono;
			// filter chains with color or gray perform color transfer,
			// if preset mode is black and white but scanner does not scan in b/w mode.
			this.ColorMode = LantavoColorMode.Auto;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="LantavoScanQualitySetting"/> class.
		/// </summary>
		/// <remarks>For serialization only.</remarks>
		public LantavoScanQualitySetting() {
		}

		/// <summary>
		/// Determines whether a adaptive optimization calculation should be performed based on the specified mode.
		/// </summary>
		/// <param name="effectiveColorMode">effective scan color mode</param>
		/// <returns>
		/// <c>true</c> if need an adaptive optimization calculation; otherwise, <c>false</c>.
		/// </returns>
		public Boolean NeedAdaptiveCalculation(LantavoColorMode effectiveColorMode) {
			// BlackAndWhite and unknown modes never need the calculation; Gray and Color ask the
			// matching chain, which must be non-null, unlike after the parameterless constructor.
			switch (effectiveColorMode) {
				case LantavoColorMode.BlackAndWhite:
					return false;
				case LantavoColorMode.Gray:
					return this.FilterChainMono.NeedAdaptiveCalculation();
				case LantavoColorMode.Color:
					return this.FilterChainColor.NeedAdaptiveCalculation();
				default:
					return false;
			}
		}
	}
}
