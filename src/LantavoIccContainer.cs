using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace De.Lantavo.Common.Model
{
	//=========================================================================================
	/// <summary>
	/// Transitional class for communication with SCPJOB.
	/// Container class for color parameters, inherited by LantavoIccContainerSetting.
	/// Legacy fields are no longer read or written but used to communicate with SCPJOB.
	/// </summary>
	//=========================================================================================
	[DataContract]
	public class LantavoIccContainer
	{
		/// <summary>Specifies whether any color management should be applied at all.</summary>
		[DataMember]
		public bool UseIcc { get; set; }

		/// <summary>Setting for gamut warning.</summary>
		[DataMember]
		public bool GamutWarning { get; set; }

		/// <summary>Setting for soft-proof.</summary>
		[DataMember]
		public bool SoftProof { get; set; }

		/// <summary>Setting for grey compensation.</summary>
		[DataMember]
		public bool CompensateGrey { get; set; }

		/// <summary>Setting for finding the darkest black value.</summary>
		[DataMember]
		public bool FindDarkestBlack { get; set; }

		/// <summary>specifies to keep black in conversion.</summary>
		[DataMember]
		public bool KeepBlack { get; set; }

		/// <summary>Specifies filename of current print profile.</summary>
		[DataMember]
		public string CurrentPrinterIcc { get; set; }

		/// <summary>Specified filename of scanner profile.</summary>
		[DataMember]
		public string ScannerIcc { get; set; }

		/// <summary>Name of display profile.</summary>
		[DataMember]
		public string DisplayProfileName { get; set; }

		/// <summary>File name of the ICC profile that has to be extracted from the PDF. 
		/// Only used by jobs submitted by a PDF-submit-device.</summary>
		[DataMember]
		public string ExtractedIccProfileFileName { get; private set; }

		/// <summary>File name of the profile used for color conversion from RGB to device CMYK.</summary>
		[DataMember]
		public string RgbInputIccProfileFileName { get; set; }

		/// <summary>File name of the profile used for color conversion from device CMYK to device CMYK.</summary>
		[DataMember]
		public string CmykInputIccProfileFileName { get; set; }

		/// <summary>Specifies the color space of the job's document.</summary>
		[DataMember]
		public LantavoColorManagementColorSpace ColorSpace { get; set; }

		/// <summary>Fallback output color space.</summary>
		[DataMember]
		public LantavoColorManagementColorSpace FallbackOutputColorSpace { get; set; }

		/// <summary>File name of the profile to be used for CMM color conversion.
		/// Usually is the printer profile, but not blackpack.icc or
		/// HKS-brandprofile for special colors, or other special devices.
		/// Used in job-ini file as OUTPUT_PROFILE.
		/// </summary>
		[DataMember]
		public string OutputProfile { get; set; }

		/// <summary>Specifies the rendering intent, e. g. perceptual.</summary>
		[DataMember]
		public LantavoRenderingIntent RenderingIntent { get; set; }

		/// <summary>Specifies whether or not to use embedded RGB ICC. 
		/// Some RGB-print drivers need to convert the RGB data even if there is an embedded ICC 
		/// because the devices have no printer ICC. Not used in LantavoJob, but in ROBO.</summary>
		[DataMember]
		public bool RgbUseEmbeddedProfile { get; set; }

		/// <summary>Specifies whether or not to use embedded CMYK ICC 
		/// Some CMYK-print drivers need to convert the CMYK data even if there is an embedded ICC 
		/// because the devices have no printer ICC. Not used in LantavoJob, but in ROBO.</summary>
		[DataMember]
		public bool CmykUseEmbeddedProfile { get; set; }

		/// <summary>Specifies whether or not to use fast color (legacy setting).</summary>
		[DataMember]
		public bool UseFastColor { get; set; }

		/// <summary>Specifies whether or not to use the specified X3 profile.</summary>
		[DataMember]
		public bool UseX3Profile { get; set; }

		/// <summary>Specifies whether or not to enable overprint.</summary>
		[DataMember]
		public bool EnableOverprint { get; set; }

		/// <summary>
		/// Specifies whether or not to disable color management for device CMYK.
		/// </summary>
		[DataMember]
		public bool DisableColorManagementForDeviceCmyk { get; set; }

		//-----------------------------------------------------------------------------------------
		/// <summary>
		/// Sets the values of this object.
		/// </summary>
		/// <param name="iccSetting">Specifies the ICC configuration setting as the source of the
		/// values to set.</param>
		/// <param name="profileProvider">Specifies an object for resolving file names.</param>
		/// <param name="exportIccFileName">Specifies the name of the file to export as.</param>
		//-----------------------------------------------------------------------------------------
		public void SetValuesFrom(LantavoIccSetting iccSetting, ILantavoListEntryProvider<LantavoColorProfile> profileProvider, string exportIccFileName)
		{
			// Both arguments are checked before any property is written.
			if (iccSetting == null)
				throw new ArgumentNullException(nameof(iccSetting));

			if (profileProvider == null)
				throw new ArgumentNullException(nameof(profileProvider));

			// The only place this property is set, because its setter is private.
			ExtractedIccProfileFileName = exportIccFileName;

			// When no active entry has the given ID, the file name becomes null rather than
			// keeping its previous value.
			RgbInputIccProfileFileName = profileProvider.FindActiveListEntryById(iccSetting.RgbInputProfileId)?.FileName;
			CmykInputIccProfileFileName = profileProvider.FindActiveListEntryById(iccSetting.CmykInputProfileId)?.FileName;
			// The flags below are copied one to one. UseIcc, GamutWarning, SoftProof,
			// CompensateGrey, FindDarkestBlack, KeepBlack, CurrentPrinterIcc, ScannerIcc,
			// DisplayProfileName, ColorSpace, FallbackOutputColorSpace and OutputProfile are not
			// touched and keep their previous values.
			RenderingIntent = iccSetting.RenderingIntent;
			RgbUseEmbeddedProfile = iccSetting.RgbUseEmbeddedProfile;
			CmykUseEmbeddedProfile = iccSetting.CmykUseEmbeddedProfile;
			UseFastColor = iccSetting.UseFastColor;
			UseX3Profile = iccSetting.UseX3Profile;
			EnableOverprint = iccSetting.EnableOverprint;
			DisableColorManagementForDeviceCmyk = iccSetting.DisableColorManagementForDeviceCmyk;
		}
	}
}
