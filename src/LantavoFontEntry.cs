using System;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;

namespace De.Lantavo.Common.Model
{
	//=============================================================================================
	/// <summary>
	/// Implements LANTAVO generic font entries.
	/// </summary>
	//=============================================================================================
	[DataContract]
	public class LantavoFontEntry: LantavoListEntry<LantavoFontEntry, LantavoFontEntryIconKey>
	{
		/// <summary>
		/// Separates weight, style and stretch inside one property set, e.g.
		/// "Normal\tNormal\tNormal".
		/// </summary>
		public const char FONT_PROPERTY_DELIMITER = '\t';
		/// <summary>
		/// Separates whole property sets, one per line. Environment.NewLine is only known at run
		/// time, hence static readonly rather than const. It is "\r\n" on Windows and "\n"
		/// elsewhere.
		/// </summary>
		public static readonly String FONT_PROPERTIES_DELIMITER = Environment.NewLine;

		/// <summary>
		/// Splits input of the form "NAME,PROPERTIES" in ParseFontString.
		/// </summary>
		private const char INPUT_FONT_NAME_PROPERTIES_SEPARATOR = ',';
		/// <summary>
		/// IsFontIdentical compares only the text after the last '#' as the font name.
		/// </summary>
		private const char INPUT_FONT_NAME_SEPARATOR = '#';

		#region Attributes

		private LantavoFontSource _fontSource;

		private string _name = String.Empty;

		private string _fontProperties = String.Empty;
		
		#endregion Attributes

		#region Properties

		[DataMember]
		public String Name
		{
			get
			{ 
				return _name;
			}
			set
			{ // Do not change
				if(value == null) 
					throw new ArgumentNullException("value");

				// The comparison ignores case, so a value that differs only in case is neither
				// stored nor announced. Null is rejected above, so this setter never stores null.
				if(!String.Equals(_name, value, StringComparison.OrdinalIgnoreCase)) {

					_name = value;

					OnPropertyChanged("Name");
				}
			}
		}

		[DataMember]
		public String FontProperties
		{
			get
			{ 
				return _fontProperties;
			}
			set
			{ // Do not change
				if(value == null) 
					throw new ArgumentNullException("value");

				// As with Name, a change that differs only in case is dropped without
				// PropertyChanged.
				if(!String.Equals(_fontProperties, value, StringComparison.OrdinalIgnoreCase)) {

					_fontProperties = value;

					OnPropertyChanged("FontProperties");
				}
			}
		}

		[DataMember]
		public LantavoFontSource FontSource
		{
			get
			{ 
				return _fontSource;
			}
			set
			{ // Do not change
				if(_fontSource != value) {

					_fontSource = value;

					OnPropertyChanged("FontSource");
				}
			}
		}

		#endregion Properties

		#region Construction

		//-----------------------------------------------------------------------------------------
		/// <summary>Default constructor.</summary>
		//-----------------------------------------------------------------------------------------
		public LantavoFontEntry()
		{
			TagType = LantavoTagType.FONT;
		}
		
		#endregion Construction

		#region ILantavoValueEquatable<LantavoFontEntry> Members

		//-----------------------------------------------------------------------------------------
		/// <summary>
		/// Value-based comparison.
		/// </summary>
		/// <param name="other">A LantavoFontEntry object that is to be compared with/against
		/// this instance.</param>
		/// <param name="ignoreId">If true, IDs, creation and modification timestamps are ignored in
		/// comparisons.</param>
		/// <param name="ignoreIsActive">if true, the IsActive property is ignored in
		/// comparisons.</param>
		/// <returns>true if all properties except those listed above have the same values.</returns>
		//-----------------------------------------------------------------------------------------
		public override bool ValueEquals(LantavoFontEntry other, bool ignoreId, bool ignoreIsActive)
		{
			if(!ValueEqualsBase(other, ignoreId, ignoreIsActive))
				return false;

			// All string checks ignore case, consistent with the setters, so entries that differ
			// only in case compare equal.
			if(String.Compare(Name, other.Name, StringComparison.OrdinalIgnoreCase) != 0)
				return false;

			if(String.Compare(FontProperties, other.FontProperties, StringComparison.OrdinalIgnoreCase) != 0)
				return false;

			if(FontSource != other.FontSource)
				return false;

			return true;
		}

		//-----------------------------------------------------------------------------------------
		/// <summary>
		/// Content-based comparison. Value-comparison is applied to the properties which identify the content.
		/// </summary>
		/// <param name="other">A LantavoFontEntry object that is to be compared with/against
		/// this instance.</param>
		/// <returns>true if all properties except those above have the same values.</returns>
		//-----------------------------------------------------------------------------------------
		public override bool ContentEquals(LantavoFontEntry other)
		{
			if(((object) other) == null) // Not equal if other is null
				return false;

			if(ReferenceEquals(this, other)) // Equal if the references are equal
				return true;

			if(GetType() != other.GetType()) // Equal if both are of the same type
				return false;

			if(String.Compare(DisplayName, other.DisplayName, StringComparison.OrdinalIgnoreCase) != 0)
				return false;
			
			if(String.Compare(Name, other.Name, StringComparison.OrdinalIgnoreCase) != 0)
				return false;

			if(String.Compare(FontProperties, other.FontProperties, StringComparison.OrdinalIgnoreCase) != 0)
				return false;

			if(FontSource != other.FontSource)
				return false;

			// Not to be included: Id, ModificationDate of others

			return true;
		}

		//-----------------------------------------------------------------------------------------
		/// <summary>
		/// Copies all properties except Id, CreationDate and LastModificationDate from the specified entry.
		/// </summary>
		/// <param name="sourceEntry">Specifies the source from which to copy properties.</param>
		/// <param name="ignoreId">Specifies whether or not to ignore the ID.</param>
		/// <returns>true if properties were copied, or false if the source entry was identical to this instance.</returns>
		//-----------------------------------------------------------------------------------------
		public override bool CopyContentFrom(LantavoFontEntry sourceEntry, bool ignoreId)
		{
			if(!CopyContentFromBase(sourceEntry, ignoreId))
				return false;

			Name = sourceEntry.Name;
			FontProperties = sourceEntry.FontProperties;
			FontSource = sourceEntry.FontSource;

			return true;
		}

		#endregion

		#region Object overrides

		//-----------------------------------------------------------------------------------------
		/// <summary>
		/// Provides a string representation of the entry.
		/// </summary>
		/// <returns>A flat, human-readable detailed string containing the properties of the entry.</returns>
		//-----------------------------------------------------------------------------------------
		public override String ToString()
		{
			// Flattens the multi-line properties for a one-line log. "a\tb\tc" + NewLine +
			// "d\te\tf" becomes "a,b,c;d,e,f".
			return String.Format(CultureInfo.InvariantCulture, "{0}, Name={1}, FontSource={2}, FontProperties={3}.", 
				base.ToString(), Name, FontSource, FontProperties.Replace(FONT_PROPERTY_DELIMITER, ',').Replace(FONT_PROPERTIES_DELIMITER, ";").FlatLine());
		}

		#endregion Object overrides

		#region Static Methods

		//-----------------------------------------------------------------------------------------
		/// <summary>
		/// Checks if the passed in fontEntry itentical to the passed in name and usage properties.
		/// </summary>
		/// <param name="fontEntry">Specifies the font entry to compare.</param>
		/// <param name="fontName">Specifies teh font name to compare with.</param>
		/// <param name="fontProperties">Specifies the font properties to compare with.</param>
		/// <returns><value>true</value> if the values are identical, otherwise <value>false</value>.</returns>
		//-----------------------------------------------------------------------------------------
		public static bool IsFontIdentical(LantavoFontEntry fontEntry, string fontName, string fontProperties)
		{
			if (fontEntry == null)
				throw new ArgumentNullException("fontEntry");

			// "ADOBE#Arial" matches fontName "Arial". A name without '#' is compared whole. Name
			// is dereferenced directly because its setter rejects null.
			var sameFontName = String.Compare(fontEntry.Name.Split(new []{INPUT_FONT_NAME_SEPARATOR}).Last(), fontName, StringComparison.OrdinalIgnoreCase) == 0;

			if (sameFontName)
			{
				// fontProperties must equal one whole line of FontProperties, ignoring case. A
				// partial match such as the weight alone does not count. Empty lines are removed,
				// so an empty fontProperties never matches.
				sameFontName = fontEntry.FontProperties.Split(new []{FONT_PROPERTIES_DELIMITER}, StringSplitOptions.RemoveEmptyEntries).
					FirstOrDefault(x => String.Compare(x, fontProperties, StringComparison.OrdinalIgnoreCase) == 0) != null;
			}
				
			
			return sameFontName;
		}

		/// <summary>
		/// Returns (true, name, normalized properties). Item1 is true on every path. Blank or
		/// whitespace-only input yields a null name and null properties. The name keeps any
		/// "ADOBENAME#" prefix.
		/// </summary>
		public static Tuple<bool,string, string> ParseFontString(String value)
		{
			string fontName;
			string fontProperty;
			// Input value to index (last value), actual font name (last value)
			// Instance format ADOBENAME#FONTNAME,FONTPROPERTIES
			// FONTPROPERTIES = FontWeight note that bold is in the further also "Medium" possible (GTX-59) FontStyle FontStretch
			if (!string.IsNullOrWhiteSpace(value))
			{
				var fontParts = value.Split(INPUT_FONT_NAME_PROPERTIES_SEPARATOR);

				// Exactly one comma splits name from properties. With no comma or several commas,
				// the whole input becomes the name and the properties default to all Normal. For
				// example, "A,B,C" keeps its commas in the name.
				if (fontParts.Count() == 2) // FontName + FontProperty
				{
					fontName = fontParts[0];
					fontProperty = ParseFontProperty(fontParts[1]);
				}
				else // FontName only
				{
					fontName = value;
					fontProperty = ParseFontProperty(null);
				}
			}
			else
			{
				fontName = null;
				fontProperty = null;
			}

			return new Tuple<bool, string, string>(true, fontName, fontProperty);
		}

		/// <summary>
		/// Normalizes free text into "weight\tstyle\tstretch", with each part defaulting to Normal.
		/// Null or blank input gives "Normal\tNormal\tNormal".
		/// </summary>
		public static string ParseFontProperty(String fontPropertyPart)
		{
			// Default values
			var fontWeight = LantavoFontWeight.Normal.ToString();
			var fontStyle = LantavoFontStyle.Normal.ToString();
			var fontStretch = LantavoFontStretch.Normal.ToString();

			if (!string.IsNullOrWhiteSpace(fontPropertyPart))
			{
				// Parse basic text properties
				foreach (LantavoFontWeight lantavoFontWeight in Enum.GetValues(typeof(LantavoFontWeight)))
				{
					// For each enum, the first member in Enum.GetValues order whose name occurs
					// anywhere in the text wins and is removed from it. The match is ordinal and
					// case-sensitive.
					if (fontPropertyPart.Contains(lantavoFontWeight.ToString()))
					{
						fontWeight = lantavoFontWeight.ToString();
						fontPropertyPart = fontPropertyPart.Remove(fontPropertyPart.IndexOf(fontWeight, StringComparison.Ordinal), fontWeight.Length);
						break;
					}
				}

				foreach (LantavoFontStyle lantavoFontStyle in Enum.GetValues(typeof(LantavoFontStyle)))
				{
					if (fontPropertyPart.Contains(lantavoFontStyle.ToString()))
					{
						fontStyle = lantavoFontStyle.ToString();
						fontPropertyPart = fontPropertyPart.Remove(fontPropertyPart.IndexOf(fontStyle, StringComparison.Ordinal), fontStyle.Length);
						break;
					}
				}

				foreach (LantavoFontStretch lantavoFontStretch in Enum.GetValues(typeof(LantavoFontStretch)))
				{
					if (fontPropertyPart.Contains(lantavoFontStretch.ToString()))
					{
						fontStretch = lantavoFontStretch.ToString();
						fontPropertyPart = fontPropertyPart.Remove(fontPropertyPart.IndexOf(fontStretch, StringComparison.Ordinal), fontStretch.Length);
						break;
					}
				}

				// Check if there are other parameters left
				if (!string.IsNullOrEmpty(fontPropertyPart))
				{
					LantavoTracer.TraceWarning(string.Format(CultureInfo.InvariantCulture, "Unexpected font properties: {0}", fontPropertyPart));
				}
			}

			return string.Format(CultureInfo.InvariantCulture, "{0}{3}{1}{3}{2}", fontWeight, fontStyle, fontStretch,
				LantavoFontEntry.FONT_PROPERTY_DELIMITER);
		}

		#endregion
	}
}
