/*
 * Holds one scaling instruction for a page. It has a mode in ScaleBy and the value each mode
 * reads: a factor, a target width, height, long or short edge, a predefined or custom page size,
 * or a maximum-scale mode. It also has flags for cropping, rotation, fitting and reduce-only. Each
 * setter raises PropertyChanged only when the value changes, so bulk copies notify just for fields
 * that differ. ValueEquals and ValueEqualizeTo compare and copy every field, while ContentEquals,
 * ApplyContent, TraceValues, IsValid and Rescale look only at the fields the current ScaleBy uses.
 */
namespace De.Lantavo.Common.Model{
	using De.Lantavo.Common;
	using System;
	using System.ComponentModel;
	using System.Runtime.Serialization;

	/// <summary>
	/// IsReference = true makes the data contract serializer keep object identity, so a setting
	/// referenced from several places deserializes as one shared instance.
	/// </summary>
	[DataContract(IsReference = true)]
	public class LantavoScalingSetting : INotifyPropertyChanged, ILantavoValueEquatable<LantavoScalingSetting>, ILantavoValueEqualizable<LantavoScalingSetting>
	{
		public const double MinimumScalingFactor = 0.01;
		public const double MaximumScalingFactor = 9.9999;

		/// <summary>
		/// Puts the setting into factor mode at 1.0 with the caller's page size id. Unlike the
		/// constructor defaults, Anchor becomes MiddleMiddle rather than TopLeft. PageSize is left
		/// as it is.
		/// </summary>
		public void Initialize(int pageSizeId)
		{
			ScaleBy = LantavoScaleBy.Factor;
			Width = 0;
			Height = 0;
			LongEdge = 0;
			ShortEdge = 0;
			Factor = 1.0;
			PageSizeId = pageSizeId;
			PageSizeOrientation = LantavoOrientation.Original;
			Anchor = LantavoAnchorPage.MiddleMiddle;
			DoCrop = false;
			AllowRotate = false;
			DoFitToPlacementPage = false;
			MaximumScaleMode = LantavoMaximumScaleMode.Any;
			DoReducingOnly = false;
		}

		/// <summary>
		/// Switches only the mode to Passthrough; the stored width, factor, page size and flags
		/// stay, so setting ScaleBy back later restores the earlier values. IsValid returns false
		/// in Passthrough because no case handles it.
		/// </summary>
		public void Reset()
		{
			ScaleBy = LantavoScaleBy.Passthrough;
		}

		private int _pageSizeId;
		private double _factor;
		private LantavoScaleBy _scaleBy;
		private LantavoAnchorPage _anchor;

		private double _width;
		private double _height;
		private double _longEdge;
		private double _shortEdge;
		private bool _doCrop;
		private bool _allowRotate;
		private LantavoMaximumScaleMode _maximumScaleMode;
		private LantavoOrientation _pageSizeOrientation;
		private bool _doFitToPlacementPage;
		private bool _doReducingOnly;
		/// <summary>
		/// Page size used when PageSizeId is Custom. The constructor creates it so that
		/// CopyContent, ValueEqualizeTo and ApplyContent, which write into it without a null check,
		/// have a target.
		/// </summary>
		private LantavoMillimeterSize _pageSize;
        /// <summary>
        /// Creates the PageSize object before applying defaults. The defaults leave the setting in
        /// factor mode at 1.0 with a TopLeft anchor and PageSizeId 0.
        /// </summary>
        public LantavoScalingSetting()
		{
			_pageSize = new LantavoMillimeterSize();
			AdditionalLantavoScalingSettingInitialization();
		}

		/// <summary>
		/// Runs from the constructor before any handler can be subscribed, so the notifications
		/// these setters raise have no listener. PageSizeOrientation ends as Original because that
		/// assignment comes last.
		/// </summary>
		private void AdditionalLantavoScalingSettingInitialization()
		{
			AllowRotate = false;
			DoCrop = false;
			DoFitToPlacementPage = false;
			DoReducingOnly = false;
			Height = 0;
			Width = 0;
			LongEdge = 0;
			ShortEdge = 0;
			PageSizeId = 0;
			PageSizeOrientation = LantavoOrientation.Undefined;
			Anchor = LantavoAnchorPage.TopLeft;
			Factor = 1.0;
			MaximumScaleMode = LantavoMaximumScaleMode.Any;
			PageSizeOrientation = LantavoOrientation.Original;
			ScaleBy = LantavoScaleBy.Factor;
		}

		public const string PageSizeIdPropertyName = "PageSizeId";

		/// <summary>
		/// Identifies a predefined page size for SizePredefined mode; IsValid accepts any positive
		/// id, or the Custom value together with a PageSize.
		/// </summary>
		[DataMember]
		public int PageSizeId
		{
			get => _pageSizeId;
			set
			{
				if(_pageSizeId != value)
				{
					_pageSizeId = value;
					RaisePropertyChanged(PageSizeIdPropertyName);
				}
			}
		}

		public const string FactorPropertyName = "Factor";

		[DataMember]
		public double Factor
		{
			get => _factor;
			set
			{
				if(_factor != value)
				{
					_factor = value;
					RaisePropertyChanged(FactorPropertyName);
				}
			}
		}

		public const string ScaleByPropertyName = "ScaleBy";

		/// <summary>
		/// Selects which of the other fields is in effect; ContentEquals, ApplyContent, IsValid,
		/// TraceValues and Rescale all switch on it.
		/// </summary>
		[DataMember]
		public LantavoScaleBy ScaleBy
		{
			get => _scaleBy;
			set
			{
				if(_scaleBy != value)
				{
					_scaleBy = value;
					RaisePropertyChanged(ScaleByPropertyName);
				}
			}
		}

		[DataMember]
		public LantavoAnchorPage Anchor
		{
			get => _anchor;
			set
			{
				if(_anchor != value)
				{
					_anchor = value;
					RaisePropertyChanged(nameof(Anchor));
				}
			}
		}

		public const string WidthPropertyName = "Width";

		[DataMember]
		public double Width
		{
			get => _width;
			set
			{
				if(_width != value)
				{
					_width = value;
					RaisePropertyChanged(WidthPropertyName);
				}
			}
		}

		public const string HeightPropertyName = "Height";

		[DataMember]
		public double Height
		{
			get => _height;
			set
			{
				if(_height != value)
				{
					_height = value;
					RaisePropertyChanged(HeightPropertyName);
				}
			}
		}

		public const string LongEdgePropertyName = "LongEdge";

		[DataMember]
		public double LongEdge
		{
			get => _longEdge;
			set
			{
				if(_longEdge != value)
				{
					_longEdge = value;
					RaisePropertyChanged(LongEdgePropertyName);
				}
			}
		}

		public const string ShortEdgePropertyName = "ShortEdge";

		[DataMember]
		public double ShortEdge
		{
			get => _shortEdge;
			set
			{
				if(_shortEdge != value)
				{
					_shortEdge = value;
					RaisePropertyChanged(ShortEdgePropertyName);
				}
			}
		}

		public const string DoCropPropertyName = "DoCrop";

		[DataMember]
		public bool DoCrop
		{
			get => _doCrop;
			set
			{
				if(_doCrop != value)
				{
					_doCrop = value;
					RaisePropertyChanged(DoCropPropertyName);
				}
			}
		}

		public const string AllowRotatePropertyName = "AllowRotate";

		[DataMember]
		public bool AllowRotate
		{
			get => _allowRotate;
			set
			{
				if(_allowRotate != value)
				{
					_allowRotate = value;
					RaisePropertyChanged(AllowRotatePropertyName);
				}
			}
		}

		public const string MaximumScaleModePropertyName = "MaximumScaleMode";

		[DataMember]
		public LantavoMaximumScaleMode MaximumScaleMode
		{
			get => _maximumScaleMode;
			set
			{
				if(_maximumScaleMode != value)
				{
					_maximumScaleMode = value;
					RaisePropertyChanged(MaximumScaleModePropertyName);
				}
			}
		}

		[DataMember]
		public LantavoOrientation PageSizeOrientation
		{
			get => _pageSizeOrientation;
			set
			{
				if(_pageSizeOrientation != value)
				{
					_pageSizeOrientation = value;
					RaisePropertyChanged(nameof(PageSizeOrientation));
				}
			}
		}

		public const string DoFitToPlacementPagePropertyName = "DoFitToPlacementPage";

		[DataMember]
		public bool DoFitToPlacementPage
		{
			get => _doFitToPlacementPage;
			set
			{
				if(_doFitToPlacementPage != value)
				{
					_doFitToPlacementPage = value;
					RaisePropertyChanged(DoFitToPlacementPagePropertyName);
				}
			}
		}

		public const string DoReducingOnlyPropertyName = "DoReducingOnly";

		[DataMember]
		public bool DoReducingOnly
		{
			get => _doReducingOnly;
			set
			{
				if(_doReducingOnly != value)
				{
					_doReducingOnly = value;
					RaisePropertyChanged(DoReducingOnlyPropertyName);
				}
			}
		}

		/// <summary>
		/// Compared by reference, so assigning a different instance with equal values still raises
		/// PropertyChanged. Assigning null is accepted, after which CopyContent and ValueEqualizeTo
		/// fail when they dereference PageSize.
		/// </summary>
		[DataMember]
		public LantavoMillimeterSize PageSize
		{
			get => _pageSize;
			set
			{
				if(!ReferenceEquals(_pageSize, value))
				{
					_pageSize = value;
					RaisePropertyChanged(nameof(PageSize));
				}
			}
		}
		/// <summary>
		/// Compares every stored field regardless of ScaleBy, so two Width-mode settings that hold
		/// different leftover Factor values are not equal here. An object of a derived type never
		/// equals a base instance. ignoreId is only passed on to the PageSize comparison.
		/// </summary>
		public virtual bool ValueEquals(LantavoScalingSetting other, bool ignoreId)
		{
			if(other == null)
			{
				return false;
			}
			if(ReferenceEquals(other, this))
			{
				return true;
			}
			if(other.GetType() != GetType())
			{
				return false;
			}

			if (this.PageSizeId != other.PageSizeId) { return false; }

			if (this.Factor != other.Factor) { return false; }

			if (this.ScaleBy != other.ScaleBy) { return false; }

			if (this.Anchor != other.Anchor) { return false; }

			if (this.Width != other.Width) { return false; }

			if (this.Height != other.Height) { return false; }

			if (this.LongEdge != other.LongEdge) { return false; }

			if (this.ShortEdge != other.ShortEdge) { return false; }

			if (this.DoCrop != other.DoCrop) { return false; }

			if (this.AllowRotate != other.AllowRotate) { return false; }

			if (this.MaximumScaleMode != other.MaximumScaleMode) { return false; }

			if (this.PageSizeOrientation != other.PageSizeOrientation) { return false; }

			if (this.DoFitToPlacementPage != other.DoFitToPlacementPage) { return false; }

			if (this.DoReducingOnly != other.DoReducingOnly) { return false; }

			// A null PageSize on this side matches only a null on the other; otherwise
			// PageSize.ValueEquals decides.
			if (PageSize == null
					? other.PageSize != null
					: !PageSize.ValueEquals(other.PageSize, ignoreId))
			{
				return false;
			}
			return true;
		}
		/// <summary>
		/// Copies every field from other, notifying for each one that changes. The page size is
		/// copied into the existing PageSize object rather than replaced. null is passed as the
		/// removal callback for the page size.
		/// </summary>
		public void ValueEqualizeTo(LantavoScalingSetting other, Action<object> actionWhenRemoved)
		{
			if(other == null)
			{
				throw new ArgumentNullException(nameof(other));
			}

			this.PageSizeId = other.PageSizeId;

			this.Factor = other.Factor;

			this.ScaleBy = other.ScaleBy;

			this.Anchor = other.Anchor;

			this.Width = other.Width;

			this.Height = other.Height;

			this.LongEdge = other.LongEdge;

			this.ShortEdge = other.ShortEdge;

			this.DoCrop = other.DoCrop;

			this.AllowRotate = other.AllowRotate;

			this.MaximumScaleMode = other.MaximumScaleMode;

			this.PageSizeOrientation = other.PageSizeOrientation;

			this.DoFitToPlacementPage = other.DoFitToPlacementPage;

			this.DoReducingOnly = other.DoReducingOnly;

			this.PageSize.ValueEqualizeTo(other.PageSize, null);
		}
		public event PropertyChangedEventHandler PropertyChanged;
		/// <summary>
		/// Every setter funnels through here with the property name; the name constants keep those
		/// strings in one place for subscribers that compare them.
		/// </summary>
		protected void RaisePropertyChanged(string propertyName)
		{
			LantavoNewToolsPortable.Raise(
					PropertyChanged, this, new PropertyChangedEventArgs(propertyName));
		}
        /// <summary>
        /// Chains to the parameterless constructor first so PageSize exists before CopyContent
        /// writes into it; a null argument throws ArgumentNullException.
        /// </summary>
        public LantavoScalingSetting(LantavoScalingSetting scalingSetting) : this()
		{
			CopyContent(scalingSetting);
		}
		/// <summary>
		/// Checks only the field the current mode reads. Example: ScaleBy Width with Width 0 is
		/// invalid even if Factor is 2. Passthrough and any other mode without a case return false.
		/// </summary>
		public bool IsValid()
		{
			switch(ScaleBy)
			{
				case LantavoScaleBy.Height:
					return Height > 0;
				case LantavoScaleBy.Width:
					return Width > 0;
				case LantavoScaleBy.SizePredefined:
					// Reads as (Custom with a PageSize whose IsGreaterEqualZero holds, or any
					// positive id) and an orientation other than Undefined or Mixed and an anchor
					// other than Origin. The && terms apply to both branches of the ||.
					return ((PageSizeId == (int)LantavoPredefinedPageSize.Custom && PageSize != null && PageSize.IsGreaterEqualZero) ||
							PageSizeId > 0) &&
									PageSizeOrientation != LantavoOrientation.Undefined &&
									PageSizeOrientation != LantavoOrientation.Mixed && Anchor != LantavoAnchorPage.Origin;
				case LantavoScaleBy.Factor:
					return Factor > 0;
				case LantavoScaleBy.ShortEdge:
					return ShortEdge > 0;
				case LantavoScaleBy.LongEdge:
					return LongEdge > 0;
				case LantavoScaleBy.MaximumScale:
					// MaximumScale is valid for every maximum-scale mode except Unlimited.
					return MaximumScaleMode != LantavoMaximumScaleMode.Unlimited;
				default:
					return false;
			}
		}

		/// <summary>
		/// Unlike ApplyContent, copies all fields whatever the mode, and copies the page size into
		/// the existing PageSize object.
		/// </summary>
		public void CopyContent(LantavoScalingSetting source)
		{
			if(source == null)
			{
				throw new ArgumentNullException(nameof(source));
			}

			this.ScaleBy = source.ScaleBy;
			this.Width = source.Width;
			this.Height = source.Height;
			this.LongEdge = source.LongEdge;
			this.ShortEdge = source.ShortEdge;
			this.Factor = source.Factor;
			this.PageSizeId = source.PageSizeId;
			this.PageSize.CopyContent(source.PageSize);
			this.PageSizeOrientation = source.PageSizeOrientation;
			this.Anchor = source.Anchor;
			this.DoCrop = source.DoCrop;
			this.AllowRotate = source.AllowRotate;
			this.DoFitToPlacementPage = source.DoFitToPlacementPage;
			this.MaximumScaleMode = source.MaximumScaleMode;
			this.DoReducingOnly = source.DoReducingOnly;
		}
		/// <summary>
		/// Merges only the active mode's values: ScaleBy and its fields, plus DoFitToPlacementPage
		/// and DoReducingOnly; every other field keeps its current value. Example: a source in
		/// Height mode with Height 200 sets ScaleBy and Height but leaves this Factor and Width
		/// untouched. A null source, or a source without a PageSize, makes the call do nothing.
		/// </summary>
		public void ApplyContent(LantavoScalingSetting source)
		{
			if(source == null || (source.PageSize == null))
			{
				return;
			}

			DoFitToPlacementPage = source.DoFitToPlacementPage;

			ScaleBy = source.ScaleBy;
			switch(source.ScaleBy)
			{
				case LantavoScaleBy.Width:
					Width = source.Width;
					break;
				case LantavoScaleBy.Height:
					Height = source.Height;
					break;
				case LantavoScaleBy.LongEdge:
					LongEdge = source.LongEdge;
					break;
				case LantavoScaleBy.ShortEdge:
					ShortEdge = source.ShortEdge;
					break;
				case LantavoScaleBy.Factor:
					Factor = source.Factor;
					break;
				case LantavoScaleBy.SizePredefined:
					Anchor = source.Anchor;
					PageSizeId = source.PageSizeId;
					// Copies the dimensions into the existing PageSize rather than sharing the
					// source's object.
					PageSize.Width = source.PageSize.Width;
					PageSize.Height = source.PageSize.Height;
					AllowRotate = source.AllowRotate;
					DoCrop = source.DoCrop;
					PageSizeOrientation = source.PageSizeOrientation;
					break;
				case LantavoScaleBy.MaximumScale:
					MaximumScaleMode = source.MaximumScaleMode;
					break;
			}
			DoReducingOnly = source.DoReducingOnly;
		}
		/// <summary>
		/// Compares the mode and only the fields that mode uses; DoFitToPlacementPage and
		/// DoReducingOnly are not compared. Example: two Factor-mode settings with factor 1.5 are
		/// equal even if their Width values differ. Passthrough and other uncovered modes are equal
		/// once ScaleBy matches.
		/// </summary>
		public bool ContentEquals(LantavoScalingSetting other)
		{
			if(other == null)
			{
				return false;
			}
			if(ReferenceEquals(this, other))
			{
				return true;
			}
			if(this.GetType() != other.GetType())
			{
				return false;
			}
			if(ScaleBy != other.ScaleBy)
			{
				return false;
			}

			switch(ScaleBy)
			{
				case LantavoScaleBy.Factor:
					if(this.Factor != other.Factor)
					{
						return false;
					}
					break;
				case LantavoScaleBy.Height:
					if(this.Height != other.Height)
					{
						return false;
					}
					break;
				case LantavoScaleBy.Width:
					if(this.Width != other.Width)
					{
						return false;
					}
					break;
				case LantavoScaleBy.LongEdge:
					if(this.LongEdge != other.LongEdge)
					{
						return false;
					}
					break;
				case LantavoScaleBy.ShortEdge:
					if(this.ShortEdge != other.ShortEdge)
					{
						return false;
					}
					break;
				case LantavoScaleBy.MaximumScale:
					if(this.MaximumScaleMode != other.MaximumScaleMode)
					{
						return false;
					}
					break;
				case LantavoScaleBy.SizePredefined:
					if(this.PageSizeId != other.PageSizeId
							|| this.PageSizeOrientation != other.PageSizeOrientation
							|| !CheckContentEqualsScaleToPageBase(other))
					{
						return false;
					}
					// Page size dimensions count only for the Custom id: both null counts as
					// equal, exactly one null as different, and otherwise IsEqualContent decides.
					// For other ids PageSize is ignored.
					if(PageSizeId == (int)LantavoPredefinedPageSize.Custom
							&& ((PageSize == null && other.PageSize != null)
									|| ((PageSize != null && other.PageSize == null)
											|| ((PageSize != null && other.PageSize != null)
													&& !PageSize.IsEqualContent(other.PageSize)))))
					{
						return false;
					}
					break;
			}
			return true;
		}

		/// <summary>
		/// Compares the placement flags used by page-size scaling; unlike ContentEquals, it throws
		/// on null instead of returning false.
		/// </summary>
		public bool CheckContentEqualsScaleToPageBase(LantavoScalingSetting other)
		{
			if(other == null)
			{
				throw new ArgumentNullException(nameof(other));
			}
			return Anchor == other.Anchor
					&& DoCrop == other.DoCrop
					&& AllowRotate == other.AllowRotate;
		}
		/// <summary>
		/// Writes nothing when the provider's TraceValuesDisabled flag is set. Otherwise it logs
		/// the mode, the fields that mode uses, and then the two trailing flags in every mode.
		/// </summary>
		public void TraceValues(string prefix)
		{
			if(LantavoScalingPlacementSuperProvider.TraceValuesDisabled)
			{
				return;
			}
			LantavoTracer.TraceDebug(prefix + "LantavoScalingSetting begin");
			LantavoTracer.TraceDebug(prefix + "ScaleBy: {0}", ScaleBy);
			switch(ScaleBy)
			{
				case LantavoScaleBy.Factor:
					LantavoTracer.TraceDebug(prefix + "Factor:               {0}", Factor);
					break;
				case LantavoScaleBy.Height:
					LantavoTracer.TraceDebug(prefix + "Height:               {0}", Height);
					break;
				case LantavoScaleBy.Width:
					LantavoTracer.TraceDebug(prefix + "Width:                {0}", Width);
					break;
				case LantavoScaleBy.LongEdge:
					LantavoTracer.TraceDebug(prefix + "LongEdge:             {0}", LongEdge);
					break;
				case LantavoScaleBy.ShortEdge:
					LantavoTracer.TraceDebug(prefix + "ShortEdge:            {0}", ShortEdge);
					break;
				case LantavoScaleBy.MaximumScale:
					LantavoTracer.TraceDebug(prefix + "MaximumScaleMode:     {0}", MaximumScaleMode);
					break;
				case LantavoScaleBy.SizePredefined:
					// For the Custom id the dimensions are logged instead of the id, and nothing
					// about the size is logged when PageSize is null.
					if(PageSizeId != (int)LantavoPredefinedPageSize.Custom)
					{
						LantavoTracer.TraceDebug(prefix + "PageSizeId:           {0}", PageSizeId);
					}
					else if(PageSize != null)
					{
						LantavoTracer.TraceDebug(prefix + "PageSize.Width:      {0}", PageSize.Width);
						LantavoTracer.TraceDebug(prefix + "PageSize.Height:     {0}", PageSize.Height);
					}
					LantavoTracer.TraceDebug(prefix + "PageSizeOrientation:  {0}", PageSizeOrientation);
					LantavoTracer.TraceDebug(prefix + "Anchor:               {0}", Anchor);
					LantavoTracer.TraceDebug(prefix + "DoCrop:               {0}", DoCrop);
					LantavoTracer.TraceDebug(prefix + "AllowRotate:          {0}", AllowRotate);
					break;
			}

			LantavoTracer.TraceDebug(prefix + "[DoFitToPlacementPage: {0}]", DoFitToPlacementPage);
			LantavoTracer.TraceDebug(prefix + "[DoReducingOnly:       {0}]", DoReducingOnly);
			LantavoTracer.TraceDebug(prefix + "LantavoScalingSetting end");
		}

		/// <summary>
		/// Computes the ratio newFactor / Factor and applies it to the active value. Example:
		/// Factor 2 and newFactor 3 give 1.5, so in Width mode a width of 100 becomes 150, and in
		/// Factor mode the factor becomes 3. SizePredefined, MaximumScale and Passthrough are left
		/// unchanged. A Factor of 0 gives an infinite or NaN ratio.
		/// </summary>
		public void Rescale(double newFactor)
		{
			var factor = (newFactor) / (Factor);
			switch(ScaleBy)
			{
				case LantavoScaleBy.Factor:
					Factor *= factor;
					break;
				case LantavoScaleBy.Height:
					Height *= factor;
					break;
				case LantavoScaleBy.Width:
					Width *= factor;
					break;
				case LantavoScaleBy.LongEdge:
					LongEdge *= factor;
					break;
				case LantavoScaleBy.ShortEdge:
					ShortEdge *= factor;
					break;
			}
		}
	}
}
