/*
 * Describes a page stamp made of text, an image or both, with its placement, font, border, colour
 * and opacity, as a serializable object that raises change notifications. Each scalar setter
 * raises PropertyChanged only when the value differs. The Border and TextFontColor objects are
 * created once by the constructor, and UpdateFrom and ValueEqualizeTo copy into them rather than
 * replacing them. UpdateComplexFrom adds one ComplexUpdateOccurred event after the copy. Two
 * comparisons differ in strictness: ContentEquals ignores letter case in strings and nested Ids,
 * while ValueEquals compares strings exactly.
 */
using System;
using System.ComponentModel;

using De.Lantavo.Common;
using System.Runtime.Serialization;

namespace De.Lantavo.Common.Model
{
	/// <summary>
	/// IsReference = true lets the DataContract serializer keep shared references to nested objects
	/// instead of duplicating them.
	/// </summary>
	[DataContract(IsReference = true)]
	public class LantavoStampSetting : ILantavoUpdateFrom<LantavoStampSetting>, ILantavoUpdateComplexFrom<LantavoStampSetting>, INotifyPropertyChanged, ILantavoValueEquatable<LantavoStampSetting>, ILantavoValueEqualizable<LantavoStampSetting>
	{
		/// <summary>
		/// True when either the text or the image path holds a non-whitespace character. Example:
		/// TextContent "  " with ImagePath "" gives false, and setting ImagePath to "a.png" gives
		/// true. Nothing here checks that the image exists.
		/// </summary>
		public bool HasContent
		{
			get
			{
				return !String.IsNullOrWhiteSpace(this.TextContent) || !String.IsNullOrWhiteSpace(this.ImagePath);
			}
		}

		/// <summary>
		/// Raised once by UpdateComplexFrom after all individual PropertyChanged events of a
		/// whole-object copy, so listeners can react to the batch instead of to each property.
		/// </summary>
		public event EventHandler<EventArgs> ComplexUpdateOccurred;

		protected void OnComplexUpdateOccurred()
		{
			LantavoNewToolsPortable.Raise(this.ComplexUpdateOccurred, this, EventArgs.Empty);
		}

		/// <summary>
		/// Runs the default constructor first so Border and TextFontColor exist before UpdateFrom
		/// copies into them. A null source throws ArgumentNullException.
		/// </summary>
		public LantavoStampSetting(LantavoStampSetting other)
			: this()
		{
			this.UpdateFrom(other);
		}

		/// <summary>
		/// Same copy as UpdateFrom, followed by one ComplexUpdateOccurred. If UpdateFrom throws on
		/// a null source, the event is not raised.
		/// </summary>
		public void UpdateComplexFrom(LantavoStampSetting other)
		{
			this.UpdateFrom(other);

			this.OnComplexUpdateOccurred();
		}

		/// <summary>
		/// Copies every setting from other through the setters, so each differing value raises its
		/// own PropertyChanged. Border and TextFontColor are filled by CopyContent into this
		/// object's existing instances, so references to them held elsewhere stay attached. Both
		/// must be non-null on this object.
		/// </summary>
		public void UpdateFrom(LantavoStampSetting other)
		{
			if (other == null) { throw new ArgumentNullException("other"); }

			this.Anchor = other.Anchor;
			this.Angle = other.Angle;
			this.Border.CopyContent(other.Border);
			this.MergingMethod = other.MergingMethod;
			this.TextImagePlacement = other.TextImagePlacement;
			this.TextImageHorizontalSpacing = other.TextImageHorizontalSpacing;
			this.TextImageVerticalSpacing = other.TextImageVerticalSpacing;
			this.ScaleWithImage = other.ScaleWithImage;
			this.ScalePositionWithImage = other.ScalePositionWithImage;
			this.TextContent = other.TextContent;
			this.TextFontColor.CopyContent(other.TextFontColor);
			this.TextFontFamily = other.TextFontFamily;
			this.TextFontHeight = other.TextFontHeight;
			this.TextFontIsBold = other.TextFontIsBold;
			this.TextFontIsItalic = other.TextFontIsItalic;
			this.TextFontIsUnderline = other.TextFontIsUnderline;
			this.Opacity = other.Opacity;
			this.ImagePath = other.ImagePath;
			this.ImageWidth = other.ImageWidth;
			this.ImageHeight = other.ImageHeight;
		}

		/// <summary>
		/// Looser than ValueEquals: TextContent, TextFontFamily and ImagePath ignore case, and
		/// Border and TextFontColor are compared with ignoreId true. Example: font families "Arial"
		/// and "ARIAL" are equal here but not in ValueEquals. The runtime types must still match
		/// exactly.
		/// </summary>
		public bool ContentEquals(LantavoStampSetting other)
		{
			if (other == null) { return false; }

			if (object.ReferenceEquals(this, other)) { return true; }

			if (this.GetType() != other.GetType()) { return false; }

			if (this.Anchor != other.Anchor) { return false; }

			if (this.Angle != other.Angle) { return false; }

			// A null Border on this side matches only a null Border on the other side, and the
			// same rule holds for TextFontColor below.
			if (this.Border == null ? other.Border != null : !this.Border.ValueEquals(other.Border, true)) { return false; }

			if (this.MergingMethod != other.MergingMethod) { return false; }

			if (this.TextImagePlacement != other.TextImagePlacement) { return false; }

			if (this.TextImageHorizontalSpacing != other.TextImageHorizontalSpacing) { return false; }

			if (this.TextImageVerticalSpacing != other.TextImageVerticalSpacing) { return false; }

			if (this.ScaleWithImage != other.ScaleWithImage) { return false; }

			if (this.ScalePositionWithImage != other.ScalePositionWithImage) { return false; }

			if (!String.Equals(this.TextContent, other.TextContent, StringComparison.OrdinalIgnoreCase)) { return false; }

			if (this.TextFontColor == null ? other.TextFontColor != null : !this.TextFontColor.ValueEquals(other.TextFontColor, true)) { return false; }

			if (!String.Equals(this.TextFontFamily, other.TextFontFamily, StringComparison.OrdinalIgnoreCase)) { return false; }

			if (this.TextFontHeight != other.TextFontHeight) { return false; }

			if (this.TextFontIsBold != other.TextFontIsBold) { return false; }

			if (this.TextFontIsItalic != other.TextFontIsItalic) { return false; }

			if (this.TextFontIsUnderline != other.TextFontIsUnderline) { return false; }

			// Doubles are compared exactly, so 0.1 + 0.2 and 0.3 differ, and two distinct settings
			// that both hold NaN are unequal.
			if (this.Opacity != other.Opacity) { return false; }

			if (!String.Equals(this.ImagePath, other.ImagePath, StringComparison.OrdinalIgnoreCase)) { return false; }

			if (this.ImageWidth != other.ImageWidth) { return false; }

			if (this.ImageHeight != other.ImageHeight) { return false; }

			return true;
		}

		#region Scalar properties

		/// <summary>
		/// The nested objects are allocated before the defaults are applied because the initializer
		/// calls Reset and SetContent on them. DataContract deserialization does not run this
		/// constructor, so these defaults apply only to objects created in code.
		/// </summary>
		public LantavoStampSetting()
		{
			this._border = new LantavoMillimeterBorder();
			this._textFontColor = new LantavoColorQuad();

			AdditionalLantavoStampSettingInitialization();
		}

		private void AdditionalLantavoStampSettingInitialization()
		{
			// Defaults: anchor MiddleCenter, angle 0, Opacity 1, text over image with the image
			// left of the text, and empty text and image path, so HasContent starts out false.
			this.Anchor = LantavoAnchorPage.MiddleCenter;
			this.Angle = 0;
			this.Border.Reset();
			this.MergingMethod = LantavoStampMergingMethod.TextOverImage;
			this.TextImagePlacement = LantavoTextImagePlacement.ImageLeftTextRight;
			this.TextImageHorizontalSpacing = 0;
			this.ScaleWithImage = false;
			this.ScalePositionWithImage = false;
			this.TextContent = String.Empty;
			this.TextFontColor.SetContent(0, 0, 0, 255);
			this.TextFontFamily = String.Empty;
			this.TextFontHeight = 0;
			this.TextFontIsBold = false;
			this.TextFontIsItalic = false;
			this.TextFontIsUnderline = false;
			this.Opacity = 1;
			this.ImagePath = String.Empty;
			this.ImageWidth = 0;
			// Unlike the horizontal spacing, TextImageVerticalSpacing is not assigned here and
			// keeps the field default 0.
			this.ImageHeight = 0;
		}

		/// <summary>
		/// Every scalar setter below follows one pattern. It assigns and raises PropertyChanged
		/// with the property name only when the new value differs, so assigning the same value
		/// again is silent.
		/// </summary>
		private String _textContent;
		[DataMember]
		public String TextContent
		{
			get { return _textContent; }
			set
			{
				// String != is an ordinal comparison, so changing only the letter case still
				// counts as a change and notifies.
				if (_textContent != value)
				{
					_textContent = value;
					RaisePropertyChanged("TextContent");
				}
			}
		}

		private double _textFontHeight;
		[DataMember]
		public double TextFontHeight
		{
			get { return _textFontHeight; }
			set
			{
				if (_textFontHeight != value)
				{
					_textFontHeight = value;
					RaisePropertyChanged("TextFontHeight");
				}
			}
		}

		private double _angle;
		[DataMember]
		public double Angle
		{
			get { return _angle; }
			set
			{
				if (_angle != value)
				{
					_angle = value;
					RaisePropertyChanged("Angle");
				}
			}
		}

		private double _opacity;
		[DataMember]
		public double Opacity
		{
			get { return _opacity; }
			set
			{
				// For doubles, NaN != NaN is true, so assigning NaN raises PropertyChanged on
				// every assignment, even when NaN is already stored.
				if (_opacity != value)
				{
					_opacity = value;
					RaisePropertyChanged("Opacity");
				}
			}
		}

		private LantavoAnchorPage _anchor;
		[DataMember]
		public LantavoAnchorPage Anchor
		{
			get { return _anchor; }
			set
			{
				if (_anchor != value)
				{
					_anchor = value;
					RaisePropertyChanged("Anchor");
				}
			}
		}

		private string _textFontFamily;
		[DataMember]
		public string TextFontFamily
		{
			get { return _textFontFamily; }
			set
			{
				if (_textFontFamily != value)
				{
					_textFontFamily = value;
					RaisePropertyChanged("TextFontFamily");
				}
			}
		}

		private bool _textFontIsBold;
		[DataMember]
		public bool TextFontIsBold
		{
			get { return _textFontIsBold; }
			set
			{
				if (_textFontIsBold != value)
				{
					_textFontIsBold = value;
					RaisePropertyChanged("TextFontIsBold");
				}
			}
		}

		private bool _textFontIsItalic;
		[DataMember]
		public bool TextFontIsItalic
		{
			get { return _textFontIsItalic; }
			set
			{
				if (_textFontIsItalic != value)
				{
					_textFontIsItalic = value;
					RaisePropertyChanged("TextFontIsItalic");
				}
			}
		}

		private bool _textFontIsUnderline;
		[DataMember]
		public bool TextFontIsUnderline
		{
			get { return _textFontIsUnderline; }
			set
			{
				if (_textFontIsUnderline != value)
				{
					_textFontIsUnderline = value;
					RaisePropertyChanged("TextFontIsUnderline");
				}
			}
		}

		private LantavoStampMergingMethod _mergingMethod;
		[DataMember]
		public LantavoStampMergingMethod MergingMethod
		{
			get { return _mergingMethod; }
			set
			{
				if (_mergingMethod != value)
				{
					_mergingMethod = value;
					RaisePropertyChanged("MergingMethod");
				}
			}
		}

		private LantavoTextImagePlacement _textImagePlacement;
		[DataMember]
		public LantavoTextImagePlacement TextImagePlacement
		{
			get { return _textImagePlacement; }
			set
			{
				if (_textImagePlacement != value)
				{
					_textImagePlacement = value;
					RaisePropertyChanged("TextImagePlacement");
				}
			}
		}

		private double _textImageHorizontalSpacing;
		[DataMember]
		public double TextImageHorizontalSpacing
		{
			get { return _textImageHorizontalSpacing; }
			set
			{
				if (_textImageHorizontalSpacing != value)
				{
					_textImageHorizontalSpacing = value;
					RaisePropertyChanged("TextImageHorizontalSpacing");
				}
			}
		}

		private string _imagePath;
		[DataMember]
		public string ImagePath
		{
			get { return _imagePath; }
			set
			{
				if (_imagePath != value)
				{
					_imagePath = value;
					RaisePropertyChanged("ImagePath");
				}
			}
		}

		private double _imageWidth;
		[DataMember]
		public double ImageWidth
		{
			get { return _imageWidth; }
			set
			{
				if (_imageWidth != value)
				{
					_imageWidth = value;
					RaisePropertyChanged("ImageWidth");
				}
			}
		}

		private double _imageHeight;
		[DataMember]
		public double ImageHeight
		{
			get { return _imageHeight; }
			set
			{
				if (_imageHeight != value)
				{
					_imageHeight = value;
					RaisePropertyChanged("ImageHeight");
				}
			}
		}

		private bool _scaleWithImage;
		[DataMember]
		public bool ScaleWithImage
		{
			get { return _scaleWithImage; }
			set
			{
				if (_scaleWithImage != value)
				{
					_scaleWithImage = value;
					RaisePropertyChanged("ScaleWithImage");
				}
			}
		}

		private bool _scalePositionWithImage;
		[DataMember]
		public bool ScalePositionWithImage
		{
			get { return _scalePositionWithImage; }
			set
			{
				if (_scalePositionWithImage != value)
				{
					_scalePositionWithImage = value;
					RaisePropertyChanged("ScalePositionWithImage");
				}
			}
		}

		private double _textImageVerticalSpacing;
		[DataMember]
		public double TextImageVerticalSpacing
		{
			get { return _textImageVerticalSpacing; }
			set
			{
				if (_textImageVerticalSpacing != value)
				{
					_textImageVerticalSpacing = value;
					RaisePropertyChanged("TextImageVerticalSpacing");
				}
			}
		}

		/// <summary>
		/// The Border and TextFontColor setters compare references. Assigning a different instance
		/// with identical content still notifies. Null is accepted, although UpdateFrom and
		/// ValueEqualizeTo dereference both objects.
		/// </summary>
		private LantavoMillimeterBorder _border;
		[DataMember]
		public LantavoMillimeterBorder Border
		{
			get { return _border; }
			set
			{
				if (!object.ReferenceEquals(_border, value))
				{
					_border = value;
					RaisePropertyChanged("Border");
				}
			}
		}

		private LantavoColorQuad _textFontColor;
		[DataMember]
		public LantavoColorQuad TextFontColor
		{
			get { return _textFontColor; }
			set
			{
				if (!object.ReferenceEquals(_textFontColor, value))
				{
					_textFontColor = value;
					RaisePropertyChanged("TextFontColor");
				}
			}
		}

		#endregion

		#region ValueEquatable

		/// <summary>
		/// Strict comparison: strings use ordinal, case-sensitive !=, doubles use exact !=, and
		/// ignoreId is forwarded to Border and TextFontColor. It checks the same settings as
		/// ContentEquals in a different order.
		/// </summary>
		public virtual bool ValueEquals(LantavoStampSetting other, bool ignoreId)
		{
			if (other == null) { return false; }
			if (object.ReferenceEquals(other, this)) { return true; }
			if (other.GetType() != this.GetType()) { return false; }

			if (this.TextContent != other.TextContent) { return false; }
			if (this.TextFontHeight != other.TextFontHeight) { return false; }
			if (this.Angle != other.Angle) { return false; }
			if (this.Opacity != other.Opacity) { return false; }
			if (this.Anchor != other.Anchor) { return false; }
			if (this.TextFontFamily != other.TextFontFamily) { return false; }
			if (this.TextFontIsBold != other.TextFontIsBold) { return false; }
			if (this.TextFontIsItalic != other.TextFontIsItalic) { return false; }
			if (this.TextFontIsUnderline != other.TextFontIsUnderline) { return false; }
			if (this.MergingMethod != other.MergingMethod) { return false; }
			if (this.TextImagePlacement != other.TextImagePlacement) { return false; }
			if (this.TextImageHorizontalSpacing != other.TextImageHorizontalSpacing) { return false; }
			if (this.ImagePath != other.ImagePath) { return false; }
			if (this.ImageWidth != other.ImageWidth) { return false; }
			if (this.ImageHeight != other.ImageHeight) { return false; }
			if (this.ScaleWithImage != other.ScaleWithImage) { return false; }
			if (this.ScalePositionWithImage != other.ScalePositionWithImage) { return false; }
			if (this.TextImageVerticalSpacing != other.TextImageVerticalSpacing) { return false; }

			if (this.Border == null ? other.Border != null : !this.Border.ValueEquals(other.Border, ignoreId)) { return false; }
			if (this.TextFontColor == null ? other.TextFontColor != null : !this.TextFontColor.ValueEquals(other.TextFontColor, ignoreId)) { return false; }

			return true;
		}

		/// <summary>
		/// Copies the same settings as UpdateFrom, but nested objects go through their own
		/// ValueEqualizeTo with a null removal callback instead of CopyContent.
		/// ComplexUpdateOccurred is not raised. Both nested objects must be non-null on this side.
		/// </summary>
		public void ValueEqualizeTo(LantavoStampSetting other, Action<object> actionWhenRemoved)
		{
			if (other == null) { throw new ArgumentNullException("other"); }

			this.TextContent = other.TextContent;
			this.TextFontHeight = other.TextFontHeight;
			this.Angle = other.Angle;
			this.Opacity = other.Opacity;
			this.Anchor = other.Anchor;
			this.TextFontFamily = other.TextFontFamily;
			this.TextFontIsBold = other.TextFontIsBold;
			this.TextFontIsItalic = other.TextFontIsItalic;
			this.TextFontIsUnderline = other.TextFontIsUnderline;
			this.MergingMethod = other.MergingMethod;
			this.TextImagePlacement = other.TextImagePlacement;
			this.TextImageHorizontalSpacing = other.TextImageHorizontalSpacing;
			this.ImagePath = other.ImagePath;
			this.ImageWidth = other.ImageWidth;
			this.ImageHeight = other.ImageHeight;
			this.ScaleWithImage = other.ScaleWithImage;
			this.ScalePositionWithImage = other.ScalePositionWithImage;
			this.TextImageVerticalSpacing = other.TextImageVerticalSpacing;
			this.Border.ValueEqualizeTo(other.Border, null);
			this.TextFontColor.ValueEqualizeTo(other.TextFontColor, null);
		}
		
		#endregion

		#region INotifyPropertyChanged Members

		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Every setter reports through here, passing the event, this object as sender and the
		/// property name to LantavoNewToolsPortable.Raise.
		/// </summary>
		protected void RaisePropertyChanged(String propertyName)
		{
			LantavoNewToolsPortable.Raise(this.PropertyChanged, this, new PropertyChangedEventArgs(propertyName));
		}

		#endregion

	}
}
