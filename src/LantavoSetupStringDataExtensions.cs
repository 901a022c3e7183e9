using System;
using System.Linq;
using System.Runtime.Serialization.Json;
using System.IO;
using System.Text.RegularExpressions;
using De.Lantavo.Common;

namespace De.Lantavo.Common.Model {
	/// <summary>
	/// Provides extension methods to easily handle key-value pairs of a <see cref="LantavoSetupStringData"/>
	/// without have to worry about that <see cref="LantavoSetupStringData.SetupStringKeyValues"/> is a collection
	/// or to be created by deserialization.
	/// </summary>
	public static class LantavoSetupStringDataExtensions {
		#region Methods

		/// <summary>
		/// Adds an element with the provided key and value to the <see cref="LantavoSetupStringData.SetupStringKeyValues"/>
		/// of the current <see cref="LantavoSetupStringData"/> object. <para/>
		/// An existing value will be overwritten.
		/// </summary>
		/// <param name="setupStringData">LantavoSetupStringData object for which the key-value is added.</param>
		/// <param name="key">The key of the element to add.</param>
		/// <param name="value">The value of the element to add. The value can be null.</param>
		public static void Add(this LantavoSetupStringData setupStringData, String key, String value) {
			if (setupStringData is null) {
				throw new ArgumentNullException(nameof(setupStringData));
			}
			LantavoSetupStringKeyValue keyValue;
			try {
				// Keys match case-insensitively here as in ContainsKey and TryGetValue.
				keyValue = setupStringData.SetupStringKeyValues.SingleOrDefault(x => String.Equals(x.Key, key, StringComparison.OrdinalIgnoreCase));
			} catch (InvalidOperationException) {
				// Case sensitive fallback if multiple key-value pairs with the same case insensitive key were deserialized.
				// (LantavoSetupString(Part)ParseResponse use a case insensitive dictionary, thus they should be case-insensitive
				//  unique as well)
				keyValue = setupStringData.SetupStringKeyValues.FirstOrDefault(x => x.Key == key);
			}
			if (keyValue != null) {
				keyValue.Value = value;
				return;
			}
			keyValue = new LantavoSetupStringKeyValue {
				Key = key,
				Value = value
			};
			setupStringData.SetupStringKeyValues.Add(keyValue);
		}

		/// <summary>
		/// Determines whether the <see cref="LantavoSetupStringData.SetupStringKeyValues"/> of the
		/// current <see cref="LantavoSetupStringData"/> object contains the specified key.
		/// </summary>
		/// <param name="setupStringData">LantavoSetupStringData object to be examined.</param>
		/// <param name="key">The key to locate in the <see cref="LantavoSetupStringData.SetupStringKeyValues"/>.</param>
		/// <returns>true if the <see cref="LantavoSetupStringData.SetupStringKeyValues"/> contains an element with the specified key; otherwise, false.</returns>
		public static Boolean ContainsKey(this LantavoSetupStringData setupStringData, String key) {
			if (setupStringData == null) {
				throw new ArgumentNullException(nameof(setupStringData));
			}
			return setupStringData.SetupStringKeyValues.Any(x => String.Equals(x.Key, key, StringComparison.OrdinalIgnoreCase));
		}

		/// <summary>
		/// Gets the value associated with the specified key.
		/// </summary>
		/// <param name="setupStringData">Object to get the value from</param>
		/// <param name="key">The key of the value to get.</param>
		/// <returns>The <see cref="String"/> of the specified key, if found; otherwise, String.Empty. This parameter is passed uninitialized.</returns>
		public static String GetValue(this LantavoSetupStringData setupStringData, String key) {
			TryGetValue(setupStringData, key, out String value);

			return value;
		}

		/// <summary>
		/// Gets the value associated with the specified key.
		/// </summary>
		/// <param name="setupStringData">Object to test the key and try to get the value from</param>
		/// <param name="key">The key of the value to get.</param>
		/// <param name="value">When this method returns, contains the <see cref="String"/> of the specified key, if the key is found; otherwise, String.Empty. This parameter is passed uninitialized.</param>
		/// <returns>true if the <see cref="LantavoSetupStringData.SetupStringKeyValues"/> contains an element with the specified key; otherwise, false.</returns>
		public static Boolean TryGetValue(this LantavoSetupStringData setupStringData, String key, out String value) {
			if (setupStringData == null) {
				throw new ArgumentNullException(nameof(setupStringData));
			}

			LantavoSetupStringKeyValue keyValue;
			try {
				keyValue = setupStringData.SetupStringKeyValues.SingleOrDefault(x => String.Equals(x.Key, key, StringComparison.OrdinalIgnoreCase));
			} catch (InvalidOperationException) {
				// Case sensitive fallback as in Add, for deserialized pairs sharing a key ignoring case.
				keyValue = setupStringData.SetupStringKeyValues.FirstOrDefault(x => x.Key == key);
			}
			// A missing key and a key with a null value both yield String.Empty; only the return
			// value tells them apart.
			value = keyValue?.Value ?? String.Empty;

			return keyValue != null;
		}

		/// <summary>
		/// Parses keys and values contained in a setup-string argument.
		/// </summary>
		/// <param name="setupStringData">Object to add the key-value pairs to.</param>
		/// <param name="parameter">Argument from the command line to be parsed.</param>
		public static void ParseParameter(this LantavoSetupStringData setupStringData, String parameter) {
			String input = (parameter ?? String.Empty).Trim();
			// Because of unquoted comment docking to the last key-value pair
			// (e.g. Color= /XYZ -- comment => XYZ is part of value because of the specification)
			// is valid, the comment is removed manually, if not already done by the shell.
			Int32 commentIndex = input.IndexOf("--", StringComparison.OrdinalIgnoreCase);
			if (commentIndex != -1) {
				input = input.Substring(0, commentIndex);
			}

			// I. Recognize (Single) Parameter as a part of well known structure
			//		Rules
			//		- key = name[0..n], n >= 1 (non empty), [0-9a-zA-Z_-] (predefined key charset)
			//		- value = ("'|")*([^'|"]+([/:&])*[^'|"]*)*("'|")*
			//			* empty value is allowed
			//			* delimiters in the string are not allowed to be tagged with one of the following apostrophe, vertical bar or quotation mark (SWSM-1279)
			//			* delimiters in the string are allowed to be tagged with one of the following slash, colon or ampersand

			// II. Parse multiple Parameters (Parameter-String) for well known structure
			//		Rules
			//		- key = name[0..n], n >= 1 (non empty), [0-9a-zA-Z_-] (predefined key charset)
			//		- value = ("'|")*([^'|"]+([/:&])*[^'|"]*)*("'|")*
			//			* empty value is allowed
			//			* delimiters in the string are not allowed to be tagged with one of the following apostrophe, vertical bar or quotation mark (SWSM-1279)
			//			* delimiters in the string are allowed to be tagged with one of the following slash, colon or ampersand
			//		- pair = ^key[:space:]*=[:space:]*value[:space:]*$
			//		- set = ^(pair(/pair)*)?[:space:]*$
			//		- comment = ^--.*
			//		- key/pair tagging uses global delimiter '/' in the following way (where '{}' means multiple and '[]' means one)
			//			* [space][pair]
			//		- case insensitive (SWSM-1416)
			//		- allow quotations around the string if string or filename contains spaces (SWSM-1607)
			foreach (Match m in _parameterRegex.Matches(input)) {
				// The quoted flag is read out but not used; stored values never include the
				// surrounding quotes because the regex excludes them.
				if (TryReadKeyValue(m, out String key, out String value, out Boolean quoted)) {
					setupStringData.Add(key, value);
				}
			}
		}

		/// <summary>
		/// Parses <see cref="Parameter">setup-string parameters</see> within the diffrent lines of a setup-string
		/// file like /KEY =" VALUE " which are assigned to a LantavoSetupStringData
		/// </summary>
		/// <param name="setupStringData">Object to add the key-value pairs to.</param>
		/// <param name="filePath">File path of setup-string file.</param>
		public static void ParseFile(this LantavoSetupStringData setupStringData, String filePath) {
			if (setupStringData == null) {
				throw new ArgumentNullException(nameof(setupStringData));
			}

			// Each line is parsed on its own, so a pair cannot span lines; later lines overwrite
			// earlier keys through Add.
			using (StreamReader reader = new StreamReader(filePath)) {
				while (!reader.EndOfStream) {
					setupStringData.ParseParameter(reader.ReadLine());
				}
			}
		}

		/// <summary>
		/// Counts the number of key-value pairs in the current LantavoSetupStringData.SetupStringKeyValues
		/// </summary>
		/// <param name="setupStringData">Object to get the number of elements from.</param>
		/// <returns>The nummer of key-value pairs in the LantavoSetupStringData.SetupStringKeyValues.</returns>
		public static Int32 Count(this LantavoSetupStringData setupStringData) {
			if (setupStringData == null) {
				throw new ArgumentNullException(nameof(setupStringData));
			}

			return setupStringData.SetupStringKeyValues.Count;
		}

		/// <summary>
		/// Recognizes the key and the value of a match found by regex for a setup-string-parameter.
		/// </summary>
		/// <param name="match">matching result of a regex search</param>
		/// <param name="key">key part of the parameter</param>
		/// <param name="value">value part of the parameter</param>
		/// <param name="quoted">boolean if value was quoted or not</param>
		/// <returns>true if it is a parameter, that means matching is correct</returns>
		private static Boolean TryReadKeyValue(Match match, out String key, out String value, out Boolean quoted) {

			key = match.Groups["key"].Success ? match.Groups["key"].Value : null;
			value = match.Groups["value"].Success ? match.Groups["value"].Value : null;
			quoted = match.Groups["quote"].Success && match.Groups["close"].Success;

			// A match counts only with both a key and a value, balanced quotes, and no text after
			// a closing quote. For example, /A="x"y is rejected because "y" lands in rest.
			return (match.Groups["key"].Success && match.Groups["value"].Success && match.Groups["quote"].Success == match.Groups["close"].Success && (!match.Groups["rest"].Success || String.IsNullOrEmpty(match.Groups["rest"].Value)));
		}

		/// <summary>
		/// Regular expression to read the parameter(s) part of a setup-string.
		/// </summary>
		/// <remarks>
		/// 	<para>REMARKS:</para>
		/// 	<para>- matches</para>
		/// 	<list type="bullet">
		/// 		<item>[[key value] [key value] rest][[key value] rest] rest</item>
		/// 		<item>rest is more or anything else found as content, serparated with red spaces</item>
		/// 		<item>red marked rest is more or anything else found, but whitespaces (isSpace)</item>
		/// 	</list>
		/// 	<para>- should match also the following (not acceptable by the LANTAVO client itself)</para>
		/// 	<list type="bullet">
		/// 		<item>printdrv.pdf</item>
		/// 	</list>
		/// 	<para>- key :=matches: [a-zA-Z0-9_-&lt;space&gt]+</para>
		/// 	<para>- value :=matches:			</para>
		/// 	<list type="bullet">
		/// 		<item>"                               (empty value in quotation mark)</item>
		/// 		<item>|                               (empty value not in quotation mark)</item>
		/// 		<item>[^'"]+                          (value without quotation mark)</item>
		/// 		<item>Italic ="[^"]*"Italic           (value with quotation, but not empty)</item>
		/// 	</list>
		/// 	<para>- regexr.com is a good website for generating matches and explains regular expressions very good.</para>
		/// </remarks>
		private static Regex _parameterRegex = new Regex(@"(?:/\s*)(?:(?<rest>[^/=]*)|(?<key>[^/=]*)(?<!\s)(?:\s*=\s*)(?<quote>"")?(?(quote)(?<value>(?:[^""]|"""")*)(?<close>"")?(?<rest>[^/]*)|(?<value>[^/]*))(?<!\s)(?:\s*))(?=/|\z)");
		#endregion
	}
}
