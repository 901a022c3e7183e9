namespace De.Lantavo.Common.Model
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Runtime.Serialization;

	/// <summary>
	/// Holds the color mode, color management and print filter chains of a print job.
	/// </summary>
	/// <seealso cref="ILantavoJobDefinitionEntity" />
	/// <seealso cref="ILantavoValueEquatable{LantavoPrintQualitySetting}" />
	/// <seealso cref="ILantavoValueEqualizable{LantavoPrintQualitySetting}" />
	[DataContract(IsReference = true)]
	[KnownType(typeof(LantavoPrintFilterChainGray))]
	[KnownType(typeof(LantavoPrintFilterChainBlack))]
	[KnownType(typeof(LantavoPrintFilterChainRgb))]
	[KnownType(typeof(LantavoPrintFilterChainCmyk))]
	[KnownType(typeof(LantavoPrintFilterChainLab))]
	public class LantavoPrintQualitySetting : INotifyPropertyChanged, ILantavoJobDefinitionEntity<LantavoPrintQualitySetting>,
		ILantavoJobDefinitionEntity, ILantavoValueEquatable<LantavoPrintQualitySetting>, ILantavoValueEqualizable<LantavoPrintQualitySetting>,
		ILantavoEntityId, ILantavoEntityId<long>
	{
		/// <summary>
		/// Compares instances by their id.
		/// </summary>
		public static readonly IEqualityComparer<LantavoPrintQualitySetting> IdComparer =
			new LantavoTransformationComparer<LantavoPrintQualitySetting, long>(x => x.Id);

		/// <summary>
		/// Id is the only field that ContentEquals and CopyContentFrom leave out. ValueEquals
		/// checks it unless ignoreId is set.
		/// </summary>
		private long _id;
		private LantavoColorMode _colorMode;
		private LantavoColorManagementColorSpace _colorManagementColorSpace;
		private LantavoIccSetting _iccSetting;
		private LantavoPrintFilterChainGray _filterChainGray;
		private LantavoPrintFilterChainBlack _filterChainBlack;
		private LantavoPrintFilterChainRgb _filterChainRgb;
		private LantavoPrintFilterChainCmyk _filterChainCmyk;
		private LantavoPrintFilterChainLab _filterChainLab;

		/// <summary>
		/// Initializes a new instance of the <see cref="LantavoPrintQualitySetting"/> class.
		/// </summary>
		/// <param name="printQualitySetting">The print quality setting.</param>
		/// <exception cref="System.ArgumentNullException">printQualitySetting</exception>
		public LantavoPrintQualitySetting(LantavoPrintQualitySetting printQualitySetting)
			: this()
		{
			// this() has already generated a fresh id by the time this check runs. The copy never
			// takes over the source's id, so the new instance stays distinct under IdComparer.
			if (printQualitySetting == null)
			{ throw new ArgumentNullException(nameof(printQualitySetting)); }

			// Copies with LantavoCopyContentMode.All, so ColorMode is taken over too.
			CopyContentFrom(printQualitySetting);
		}

		/// <summary>
		/// Creates the filters.
		/// </summary>
		public void CreateFilters()
		{
			// Each chain is replaced by a new instance, so the previous chain objects are dropped.
			// Every one of the five properties raises a change notification.
			FilterChainRgb = new LantavoPrintFilterChainRgb().CreateFilters (LantavoColorManagementColorSpace.Rgb);
			FilterChainLab = new LantavoPrintFilterChainLab().CreateFilters(LantavoColorManagementColorSpace.Lab);
			FilterChainCmyk = new LantavoPrintFilterChainCmyk().CreateFilters(LantavoColorManagementColorSpace.Cmyk);
			FilterChainGray = new LantavoPrintFilterChainGray().CreateFilters (LantavoColorManagementColorSpace.Rgb);
			FilterChainBlack = new LantavoPrintFilterChainBlack().CreateFilters();
		}

		/// <summary>
		/// Content equals. i.e. ignoring the id.
		/// </summary>
		/// <param name="other">The other.</param>
		/// <returns></returns>
		public bool ContentEquals(LantavoPrintQualitySetting other)
		{
			// Null never matches, and this check runs before anything reads other.
			if (other == null)
			{ return false; }

			if (ReferenceEquals(this, other))
			{ return true; }

			// The exact runtime types must match, so a subclass instance never content-equals a
			// base instance, even with identical values.
			if (GetType() != other.GetType())
			{ return false; }

			if (ColorMode != other.ColorMode)
			{ return false; }

			// Colour space and ICC setting only count outside GrayScale and BlackWhite. In those
			// two modes they may differ and the instances still compare equal.
			if (ColorMode != LantavoColorMode.GrayScale && ColorMode != LantavoColorMode.BlackWhite)
			{
				if (ColorManagementColorSpace != other.ColorManagementColorSpace)
				{ return false; }

				// IccSetting must be non-null here. Its comparison is told the colour space, so
				// what counts as equal depends on it.
				if (!IccSetting.ContentEquals(other.IccSetting, ColorManagementColorSpace))
				{ return false; }
			}

			// Only the chains relevant to the mode, and for Color to the colour space, are
			// compared. The rest may differ freely. Each chain compared here must be non-null on
			// this instance.
			switch (ColorMode)
			{
				case LantavoColorMode.GrayScale:
					if (!FilterChainBlack.ContentEquals (other.FilterChainBlack))
					{ return false; }
					break;
				case LantavoColorMode.BlackWhite:
					if (!FilterChainGray.ContentEquals (other.FilterChainGray))
					{ return false; }
					break;
				case LantavoColorMode.Color:
					switch (ColorManagementColorSpace)
					{
						case LantavoColorManagementColorSpace.Lab:
							if (!FilterChainLab.ContentEquals(other.FilterChainLab))
							{ return false; }
							break;
						case LantavoColorManagementColorSpace.Rgb:
							if (!FilterChainRgb.ContentEquals(other.FilterChainRgb))
							{ return false; }
							break;
						case LantavoColorManagementColorSpace.Cmyk:
						// BlackChannel is compared through the CMYK chain, the same as Cmyk.
						case LantavoColorManagementColorSpace.BlackChannel:
							if (!FilterChainCmyk.ContentEquals(other.FilterChainCmyk))
							{ return false; }
							break;
						// Any other colour space compares all three colour chains.
						default:
							if (!FilterChainLab.ContentEquals(other.FilterChainLab))
							{ return false; }
							if (!FilterChainRgb.ContentEquals(other.FilterChainRgb))
							{ return false; }
							if (!FilterChainCmyk.ContentEquals(other.FilterChainCmyk))
							{ return false; }
							break;
					}
					break;
				// Hightlight compares all five chains.
				case LantavoColorMode.Hightlight:
					if (!FilterChainBlack.ContentEquals(other.FilterChainBlack))
					{ return false; }
					if (!FilterChainGray.ContentEquals(other.FilterChainGray))
					{ return false; }
					if (!FilterChainLab.ContentEquals(other.FilterChainLab))
					{ return false; }
					if (!FilterChainRgb.ContentEquals(other.FilterChainRgb))
					{ return false; }
					if (!FilterChainCmyk.ContentEquals(other.FilterChainCmyk))
					{ return false; }

					break;
				// An unknown mode value is unequal even when the content is identical. Only the
				// same reference, caught above, matches.
				default:
					return false;
			}

			return true;
		}

		/// <summary>
		/// Copies the content from.
		/// </summary>
		/// <param name="source">The source.</param>
		/// <exception cref="System.ArgumentNullException">source</exception>
		/// <remarks>The id will not be copied.</remarks>
		public void CopyContentFrom(LantavoPrintQualitySetting source)
		{
			// Shorthand for a full copy, ColorMode included.
			CopyContentFrom(source, LantavoCopyContentMode.All);
		}

		/// <summary>
		/// Copies the content from.
		/// </summary>
		/// <param name="source">The source.</param>
		/// <param name="copyMode">The copy mode.</param>
		/// <exception cref="System.ArgumentNullException">source</exception>
		/// <remarks>The id will not be copied, regardless of the copy mode.</remarks>
		public void CopyContentFrom(LantavoPrintQualitySetting source, LantavoCopyContentMode copyMode)
		{
			if (source == null)
			{ throw new ArgumentNullException(nameof(source)); }

			// Colour space, ICC setting and chains are copied before ColorMode. So listeners on
			// ColorMode already see the new chains.
			ColorManagementColorSpace = source.ColorManagementColorSpace;
			// The existing IccSetting instance is updated in place, so it must not be null. No
			// IccSetting notification is raised.
			IccSetting.CopyContentFrom(source.IccSetting);
			// The result is assigned back, so each setter notifies only when a different chain
			// instance comes back.
			FilterChainRgb = LantavoFilterChain.CopyContentFrom(FilterChainRgb, source.FilterChainRgb);
			FilterChainLab = LantavoFilterChain.CopyContentFrom(FilterChainLab, source.FilterChainLab);
			FilterChainCmyk = LantavoFilterChain.CopyContentFrom(FilterChainCmyk, source.FilterChainCmyk);
			FilterChainGray = LantavoFilterChain.CopyContentFrom(FilterChainGray, source.FilterChainGray);
			FilterChainBlack = LantavoFilterChain.CopyContentFrom(FilterChainBlack, source.FilterChainBlack);

			// During job reconstruction the current ColorMode is kept. Every other mode copies it.
			// The id is never copied in any mode.
			switch (copyMode)
			{
				case LantavoCopyContentMode.DuringJobReconstruction:
					break;
				default:
					ColorMode = source.ColorMode;
					break;
			}
		}

		/// <summary>
		/// Determines whether [is null filter].
		/// </summary>
		/// <returns>
		///   <c>true</c> if [is null filter]; otherwise, <c>false</c>.
		/// </returns>
		public bool IsNullFilter()
		{
			// Only the chain selected by mode and colour space is asked. Lab, unlisted colour
			// spaces and every other mode, Hightlight included, always report false.
			switch (ColorMode)
			{
				case LantavoColorMode.GrayScale:
					return FilterChainBlack.IsNullFilter();
				case LantavoColorMode.BlackWhite:
					return FilterChainGray.IsNullFilter();
				case LantavoColorMode.Color:
					switch (ColorManagementColorSpace)
					{
						case LantavoColorManagementColorSpace.Lab:
							return false;
						case LantavoColorManagementColorSpace.Rgb:
							return FilterChainRgb.IsNullFilter();
						case LantavoColorManagementColorSpace.Cmyk:
						case LantavoColorManagementColorSpace.BlackChannel:
							return FilterChainCmyk.IsNullFilter();
						default:
							return false;
					}
				default:
					return false;
			}
		}

		/// <summary>
		/// Check whether the adaptive print filter features are activated.
		/// </summary>
		public bool NeedAdaptiveCalculation(LantavoColorMode effectiveColorMode)
		{
			// The chain is chosen by the effective mode passed in, not by ColorMode. Only
			// BlackWhite (gray chain) and Color with Rgb can return true.
			switch (effectiveColorMode)
			{
				case LantavoColorMode.GrayScale:
					return false;
				case LantavoColorMode.BlackWhite:
					return FilterChainGray.NeedAdaptiveCalculation();
				case LantavoColorMode.Color:
					switch (ColorManagementColorSpace)
					{
						case LantavoColorManagementColorSpace.Lab:
							return false;
						case LantavoColorManagementColorSpace.Rgb:
							return FilterChainRgb.NeedAdaptiveCalculation();
						case LantavoColorManagementColorSpace.Cmyk:
						case LantavoColorManagementColorSpace.BlackChannel:
							return false;
						default:
							return false;
					}
				case LantavoColorMode.Hightlight:
					return false;
				default:
					return false;
			}
		}

		/// <summary>
		/// Clears the calculated adaptive values.
		/// </summary>
		public void ClearCalculatedAdaptiveValues()
		{
			// All five chains are cleared regardless of mode, so each must be non-null. For
			// example, call this after CreateFilters has run.
			FilterChainBlack.ClearCalculatedAdaptiveValues();
			FilterChainGray.ClearCalculatedAdaptiveValues();
			FilterChainRgb.ClearCalculatedAdaptiveValues();
			FilterChainLab.ClearCalculatedAdaptiveValues();
			FilterChainCmyk.ClearCalculatedAdaptiveValues();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="LantavoPrintQualitySetting"/> class.
		/// </summary>
		public LantavoPrintQualitySetting()
		{
			// New instances get an IccSetting but no filter chains. The chains stay null until
			// CreateFilters, a copy or deserialization sets them. DataContractSerializer does not
			// run this constructor, so a deserialized instance gets its id and IccSetting only
			// from the data.
			_iccSetting = new LantavoIccSetting();
			_id = LantavoIdGenerator.GenerateNewInt64<LantavoPrintQualitySetting>();
		}

		/// <summary>
		/// Gets or sets the id.
		/// </summary>
		[DataMember]
		public long Id
		{
			get { return _id; }
			set
			{
				if (_id != value)
				{
					_id = value;
					RaisePropertyChanged("Id");
				}
			}
		}

		/// <summary>
		/// Gets or sets the color mode.
		/// </summary>
		[DataMember]
		public LantavoColorMode ColorMode
		{
			get { return _colorMode; }
			set
			{
				if (_colorMode != value)
				{
					_colorMode = value;
					RaisePropertyChanged("ColorMode");
				}
			}
		}

		/// <summary>
		/// Gets or sets the color management color space.
		/// </summary>
		[DataMember]
		public LantavoColorManagementColorSpace ColorManagementColorSpace
		{
			get { return _colorManagementColorSpace; }
			set
			{
				if (_colorManagementColorSpace != value)
				{
					_colorManagementColorSpace = value;
					RaisePropertyChanged("ColorManagementColorSpace");
				}
			}
		}

		/// <summary>
		/// Gets or sets the icc setting.
		/// </summary>
		[DataMember]
		public LantavoIccSetting IccSetting
		{
			get { return _iccSetting; }
			set
			{
				// Compared by reference, so assigning another instance with equal content still
				// notifies. Null is accepted.
				if (!ReferenceEquals(_iccSetting, value))
				{
					_iccSetting = value;
					RaisePropertyChanged("IccSetting");
				}
			}
		}

		/// <summary>
		/// Gets or sets the gray printfilter chain.
		/// </summary>
		[DataMember]
		public LantavoPrintFilterChainGray FilterChainGray
		{
			get { return _filterChainGray; }
			set
			{
				// Notifies only when a different chain instance is assigned, never for changes
				// made inside the chain.
				if (!ReferenceEquals(_filterChainGray, value))
				{
					var oldValue = _filterChainGray;
					_filterChainGray = value;
					FixupFilterChainGray(oldValue);
					RaisePropertyChanged("FilterChainGray");
				}
			}
		}

		/// <summary>
		/// Gets or sets the black printfilter chain.
		/// </summary>
		[DataMember]
		public LantavoPrintFilterChainBlack FilterChainBlack
		{
			get { return _filterChainBlack; }
			set
			{
				if (!ReferenceEquals(_filterChainBlack, value))
				{
					var oldValue = _filterChainBlack;
					_filterChainBlack = value;
					FixupFilterChainBlack(oldValue);
					RaisePropertyChanged("FilterChainBlack");
				}
			}
		}

		/// <summary>
		/// Gets or sets the rgb printfilter chain.
		/// </summary>
		[DataMember]
		public LantavoPrintFilterChainRgb FilterChainRgb
		{
			get { return _filterChainRgb; }
			set
			{
				if (!ReferenceEquals(_filterChainRgb, value))
				{
					var oldValue = _filterChainRgb;
					_filterChainRgb = value;
					FixupFilterChainRgb(oldValue);
					RaisePropertyChanged("FilterChainRgb");
				}
			}
		}

		/// <summary>
		/// Gets or sets the cmyk printfilter chain.
		/// </summary>
		[DataMember]
		public LantavoPrintFilterChainCmyk FilterChainCmyk
		{
			get { return _filterChainCmyk; }
			set
			{
				if (!ReferenceEquals(_filterChainCmyk, value))
				{
					var oldValue = _filterChainCmyk;
					_filterChainCmyk = value;
					FixupFilterChainCmyk(oldValue);
					RaisePropertyChanged("FilterChainCmyk");
				}
			}
		}

		/// <summary>
		/// Gets or sets the lab printfilter chain.
		/// </summary>
		[DataMember]
		public LantavoPrintFilterChainLab FilterChainLab
		{
			get { return _filterChainLab; }
			set
			{
				if (!ReferenceEquals(_filterChainLab, value))
				{
					var oldValue = _filterChainLab;
					_filterChainLab = value;
					FixupFilterChainLab(oldValue);
					RaisePropertyChanged("FilterChainLab");
				}
			}
		}

		#region Fixup

		/// <summary>
		/// Fixups the filter chain gray.
		/// </summary>
		/// <param name="previousValue">The previous value.</param>
		private void FixupFilterChainGray(LantavoPrintFilterChainGray previousValue)
		{ }

		/// <summary>
		/// Fixups the filter chain black.
		/// </summary>
		/// <param name="previousValue">The previous value.</param>
		private void FixupFilterChainBlack(LantavoPrintFilterChainBlack previousValue)
		{ }

		/// <summary>
		/// Fixups the filter chain RGB.
		/// </summary>
		/// <param name="previousValue">The previous value.</param>
		private void FixupFilterChainRgb(LantavoPrintFilterChainRgb previousValue)
		{ }

		/// <summary>
		/// Fixups the filter chain cmyk.
		/// </summary>
		/// <param name="previousValue">The previous value.</param>
		private void FixupFilterChainCmyk(LantavoPrintFilterChainCmyk previousValue)
		{ }

		/// <summary>
		/// Fixups the filter chain lab.
		/// </summary>
		/// <param name="previousValue">The previous value.</param>
		private void FixupFilterChainLab(LantavoPrintFilterChainLab previousValue)
		{ }

		#endregion Fixup

		#region ILantavoJobDefinitionEntity

		/// <summary>
		/// Fixes the temporary ids on object graph.
		/// </summary>
		public virtual void FixTemporaryIdsOnObjectGraph()
		{
			// An id of zero or below counts as temporary and is replaced by a generated one, which
			// raises an Id notification. Positive ids are kept.
			if (Id <= 0)
			{ Id = LantavoIdGenerator.GenerateNewInt64<LantavoPrintQualitySetting>(); }

			// Missing chains are skipped here, unlike in ContentEquals, which needs the selected
			// ones to be present.
			if (FilterChainGray != null)
			{ FilterChainGray.FixTemporaryIdsOnObjectGraph(); }

			if (FilterChainBlack != null)
			{ FilterChainBlack.FixTemporaryIdsOnObjectGraph(); }

			if (FilterChainRgb != null)
			{ FilterChainRgb.FixTemporaryIdsOnObjectGraph(); }

			if (FilterChainCmyk != null)
			{ FilterChainCmyk.FixTemporaryIdsOnObjectGraph(); }

			if (FilterChainLab != null)
			{ FilterChainLab.FixTemporaryIdsOnObjectGraph(); }
		}

		/// <summary>
		/// Values the equals.
		/// </summary>
		/// <param name="other">The other.</param>
		/// <param name="ignoreId">if set to <c>true</c> id properties are excluded from the comparison.</param>
		/// <returns></returns>
		public virtual bool ValueEquals(LantavoPrintQualitySetting other, bool ignoreId)
		{
			if (other == null)
			{ return false; }

			if (ReferenceEquals(other, this))
			{ return true; }

			if (other.GetType() != GetType())
			{ return false; }

			// Ids matter only when ignoreId is false. The flag is passed on to the ICC setting and
			// the chains.
			if (Id != other.Id && !ignoreId)
			{ return false; }

			// Unlike ContentEquals, every field and all five chains are compared whatever the
			// mode. Two settings can therefore be content-equal but not value-equal.
			if (ColorMode != other.ColorMode)
			{ return false; }

			if (ColorManagementColorSpace != other.ColorManagementColorSpace)
			{ return false; }

			// Null on both sides counts as equal. Null on one side only does not.
			if (IccSetting == null ? other.IccSetting != null : !IccSetting.ValueEquals(other.IccSetting, ignoreId))
			{ return false; }

			if (FilterChainGray == null ? other.FilterChainGray != null : !FilterChainGray.ValueEquals(other.FilterChainGray, ignoreId))
			{ return false; }

			if (FilterChainBlack == null ? other.FilterChainBlack != null : !FilterChainBlack.ValueEquals(other.FilterChainBlack, ignoreId))
			{ return false; }

			if (FilterChainRgb == null ? other.FilterChainRgb != null : !FilterChainRgb.ValueEquals(other.FilterChainRgb, ignoreId))
			{ return false; }

			if (FilterChainCmyk == null ? other.FilterChainCmyk != null : !FilterChainCmyk.ValueEquals(other.FilterChainCmyk, ignoreId))
			{ return false; }

			if (FilterChainLab == null ? other.FilterChainLab != null : !FilterChainLab.ValueEquals(other.FilterChainLab, ignoreId))
			{ return false; }

			return true;
		}

		/// <summary>
		/// Value equalizes to the <paramref name="other"/> instance, including a reaction on removed instances in object graphs.
		/// </summary>
		/// <param name="other">The other.</param>
		/// <param name="actionWhenRemoved">The action to call when there is an instance available which - according to the value equality - does not exist anymore in the <paramref name="other" /> instance's object graph. May be <c>null</c> - especially for a shallow equalisation.</param>
		/// <exception cref="System.ArgumentNullException">other</exception>
		public void ValueEqualizeTo(LantavoPrintQualitySetting other, Action<object> actionWhenRemoved)
		{
			if (other == null)
			{ throw new ArgumentNullException(nameof(other)); }

			// Unlike CopyContentFrom, ColorMode is always taken over and is set first.
			ColorMode = other.ColorMode;
			ColorManagementColorSpace = other.ColorManagementColorSpace;
			// The ICC setting is equalized in place without the removal callback, so removals
			// inside it are never reported to actionWhenRemoved.
			IccSetting.ValueEqualizeTo(other.IccSetting, null);
			// Chains are matched by LantavoFilterChain.IdComparer, and removals are passed to
			// actionWhenRemoved, which may be null. The result is assigned back, so a notification
			// fires only when the instance changes.
			FilterChainGray = LantavoEqualityTools.GetValueEqualized<LantavoPrintFilterChainGray>(FilterChainGray, other.FilterChainGray, LantavoFilterChain.IdComparer, actionWhenRemoved);
			FilterChainBlack = LantavoEqualityTools.GetValueEqualized<LantavoPrintFilterChainBlack>(FilterChainBlack, other.FilterChainBlack, LantavoFilterChain.IdComparer, actionWhenRemoved);
			FilterChainRgb = LantavoEqualityTools.GetValueEqualized<LantavoPrintFilterChainRgb>(FilterChainRgb, other.FilterChainRgb, LantavoFilterChain.IdComparer, actionWhenRemoved);
			FilterChainCmyk = LantavoEqualityTools.GetValueEqualized<LantavoPrintFilterChainCmyk>(FilterChainCmyk, other.FilterChainCmyk, LantavoFilterChain.IdComparer, actionWhenRemoved);
			FilterChainLab = LantavoEqualityTools.GetValueEqualized<LantavoPrintFilterChainLab>(FilterChainLab, other.FilterChainLab, LantavoFilterChain.IdComparer, actionWhenRemoved);
		}

		/// <summary>
		/// Calls the specified <paramref name="initialAction" /> and <paramref name="parentAction" /> and
		/// <paramref name="finalAction" /> actions on the entire object graph, where the given
		/// <paramref name="parentAction" /> will be called for every parent-child combination instead of the
		/// <paramref name="finalAction" /> to avoid multiple invokations of the same finalAction for the same child more
		/// than once. The <paramref name="parentAction" /> will be called after the <paramref name="finalAction" /> with the
		/// same parameters for the final item - if the <paramref name="parentAction" /> only checks value equality, this can
		/// slightly improve efficiency. If the <paramref name="parentAction" /> is <c>null</c>, the
		/// <paramref name="finalAction" /> will be called for every single entity in the object graph, otherwise not.
		/// </summary>
		/// <param name="initialAction">The action to call before any child objects are visited.</param>
		/// <param name="parentAction">The action to call to relate each parent-child combination. If <c>null</c> the same result is achieved by only using the final action.</param>
		/// <param name="finalAction">The action to call after all child objects were visited.</param>
		/// <param name="exclusion">An optional exclusion rule to exclude certain entity paths.</param>
		public virtual void CallOnObjectGraph(Action<ILantavoJobDefinitionEntity> initialAction, Action<ILantavoJobDefinitionEntity, ILantavoJobDefinitionEntity> parentAction, Action<ILantavoJobDefinitionEntity> finalAction, Func<ILantavoJobDefinitionEntity, bool> exclusion)
		{
			// An excluded entity runs none of its own actions and its chains are not visited.
			if (exclusion != null && exclusion(this))
			{ return; }

			// Order: initialAction on this instance, then the chains Gray, Black, Rgb, Cmyk, Lab,
			// then finalAction on this instance. parentAction is only passed down; it is never
			// called here.
			if (initialAction != null)
			{ initialAction(this); }
			FilterChainGray?.CallOnObjectGraph(initialAction, parentAction, finalAction, exclusion);
			FilterChainBlack?.CallOnObjectGraph(initialAction, parentAction, finalAction, exclusion);
			FilterChainRgb?.CallOnObjectGraph(initialAction, parentAction, finalAction, exclusion);
			FilterChainCmyk?.CallOnObjectGraph(initialAction, parentAction, finalAction, exclusion);
			FilterChainLab?.CallOnObjectGraph(initialAction, parentAction, finalAction, exclusion);
			if (finalAction != null)
			{ finalAction(this); }
		}

		/// <summary>
		/// Gets the name of the parent navigation property. In case of a parent entity may
		/// be <c>null</c>.
		/// </summary>
		/// <value>
		/// The name of the parent navigation property.
		/// </value>
		public virtual string ParentNavigationPropertyName => ParentNavigationPropertyNameStatic;

		/// <summary>
		/// Gets the names of all navigation properties except the parent navigation.
		/// </summary>
		/// <value>
		/// The names of all navigation properties except the parent navigation.
		/// </value>
		public virtual IReadOnlyList<string> NonParentNavigationPropertyNamesWithFileDetail =>
			NonParentNavigationPropertyNamesStatic;

		/// <summary>
		/// Gets the names of all navigation properties except the parent navigation.
		/// </summary>
		/// <value>
		/// The names of all navigation properties except the parent navigation.
		/// </value>
		public virtual IReadOnlyList<string> NonParentNavigationPropertyNamesWithoutFileDetail =>
			NonParentNavigationPropertyNamesStatic;

		/// <summary>
		/// Gets the paths of all navigation properties except the parent navigation.
		/// </summary>
		/// <value>
		/// The paths of all navigation properties except the parent navigation.
		/// </value>
		public virtual IReadOnlyList<string> NonParentNavigationPropertyPaths =>
			NonParentNavigationPropertyPathsStatic;

		/// <summary>
		/// Gets the paths of all navigation properties except the parent navigation
		/// that have child entities. I.e. not the end of a entity path.
		/// </summary>
		/// <value>
		/// The paths of all navigation properties except the parent navigation.
		/// </value>
		public virtual IReadOnlyList<string> NonParentNavigationPropertyPathsReduced =>
			NonParentNavigationPropertyPathsReducedStatic;

		#endregion ILantavoJobDefinitionEntity

		/// <summary>
		/// Occurs when a property value changes.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Raises the <see cref="PropertyChanged"/> event.
		/// </summary>
		/// <param name="propertyName">Name of the property.</param>
		protected void RaisePropertyChanged(string propertyName)
		{
			LantavoNewToolsPortable.Raise(PropertyChanged, this, new PropertyChangedEventArgs(propertyName));
		}

		/// <summary>
		/// Gets a value indicating whether this instance is being deserialized.
		/// </summary>
		protected bool IsDeserializing { get; private set; }

		/// <summary>
		/// Called when deserialization starts.
		/// </summary>
		/// <param name="context">The streaming context.</param>
		[OnDeserializing]
		public void OnDeserializingMethod(StreamingContext context)
		{
			// True from the moment DataContractSerializer starts filling members, property setters
			// included, until OnDeserializedMethod runs.
			IsDeserializing = true;
		}

		/// <summary>
		/// Called when deserialization has finished.
		/// </summary>
		/// <param name="context">The streaming context.</param>
		[OnDeserialized]
		public void OnDeserializedMethod(StreamingContext context)
		{
			IsDeserializing = false;
		}

		/// <summary>
		/// Gets the name of the parent navigation property.
		/// </summary>
		public static string ParentNavigationPropertyNameStatic { get; } = null;

		/// <summary>
		/// Gets the names of all navigation properties except the parent navigation.
		/// </summary>
		public static IReadOnlyList<string> NonParentNavigationPropertyNamesStatic { get; } = new List<string>
		{
			"FilterChainGray",
			"FilterChainBlack",
			"FilterChainRgb",
			"FilterChainCmyk",
			"FilterChainLab"
		};

		/// <summary>
		/// Gets the paths of all navigation properties except the parent navigation.
		/// </summary>
		public static IReadOnlyList<string> NonParentNavigationPropertyPathsStatic { get; } = new List<string>
		{
			"FilterChainGray",
			"FilterChainGray.ColorExchange",
			"FilterChainGray.ColorExchange.ColorExchanges",
			"FilterChainGray.GreyCorrection",
			"FilterChainGray.GreyCorrection.GreyCorrections",
			"FilterChainGray.ModifyMonochrome",
			"FilterChainGray.SnapGrey",
			"FilterChainGray.SnapBlackWhite",
			"FilterChainGray.AutoThreshold",
			"FilterChainGray.GammaAdjust",
			"FilterChainGray.BlackWhitePoint",
			"FilterChainGray.SharpSmooth",
			"FilterChainBlack",
			"FilterChainBlack.ColorExchange",
			"FilterChainBlack.ColorExchange.ColorExchanges",
			"FilterChainBlack.GreyCorrection",
			"FilterChainBlack.GreyCorrection.GreyCorrections",
			"FilterChainBlack.ModifyMonochrome",
			"FilterChainBlack.SnapGrey",
			"FilterChainBlack.SnapBlackWhite",
			"FilterChainBlack.AutoThreshold",
			"FilterChainBlack.GammaAdjust",
			"FilterChainBlack.BlackWhitePoint",
			"FilterChainBlack.SharpSmooth",
			"FilterChainRgb",
			"FilterChainRgb.ColorExchange",
			"FilterChainRgb.ColorExchange.ColorExchanges",
			"FilterChainRgb.GreyCorrection",
			"FilterChainRgb.GreyCorrection.GreyCorrections",
			"FilterChainRgb.ModifyMonochrome",
			"FilterChainRgb.SnapGrey",
			"FilterChainRgb.SnapBlackWhite",
			"FilterChainRgb.AutoThreshold",
			"FilterChainRgb.GammaAdjust",
			"FilterChainRgb.BlackWhitePoint",
			"FilterChainRgb.SharpSmooth",
			"FilterChainCmyk",
			"FilterChainCmyk.ColorExchange",
			"FilterChainCmyk.ColorExchange.ColorExchanges",
			"FilterChainCmyk.GreyCorrection",
			"FilterChainCmyk.GreyCorrection.GreyCorrections",
			"FilterChainCmyk.ModifyMonochrome",
			"FilterChainCmyk.SnapGrey",
			"FilterChainCmyk.SnapBlackWhite",
			"FilterChainCmyk.AutoThreshold",
			"FilterChainCmyk.GammaAdjust",
			"FilterChainCmyk.BlackWhitePoint",
			"FilterChainCmyk.SharpSmooth",
			"FilterChainLab",
			"FilterChainLab.ColorExchange",
			"FilterChainLab.ColorExchange.ColorExchanges",
			"FilterChainLab.GreyCorrection",
			"FilterChainLab.GreyCorrection.GreyCorrections",
			"FilterChainLab.ModifyMonochrome",
			"FilterChainLab.SnapGrey",
			"FilterChainLab.SnapBlackWhite",
			"FilterChainLab.AutoThreshold",
			"FilterChainLab.GammaAdjust",
			"FilterChainLab.BlackWhitePoint",
			"FilterChainLab.SharpSmooth"
		};

		/// <summary>
		/// Gets the paths of all navigation properties except the parent navigation
		/// that end an entity path.
		/// </summary>
		public static IReadOnlyList<string> NonParentNavigationPropertyPathsReducedStatic { get; } = new List<string>
		{
			"FilterChainGray.ColorExchange.ColorExchanges",
			"FilterChainGray.GreyCorrection.GreyCorrections",
			"FilterChainGray.ModifyMonochrome",
			"FilterChainGray.SnapGrey",
			"FilterChainGray.SnapBlackWhite",
			"FilterChainGray.AutoThreshold",
			"FilterChainGray.GammaAdjust",
			"FilterChainGray.BlackWhitePoint",
			"FilterChainGray.SharpSmooth",
			"FilterChainBlack.ColorExchange.ColorExchanges",
			"FilterChainBlack.GreyCorrection.GreyCorrections",
			"FilterChainBlack.ModifyMonochrome",
			"FilterChainBlack.SnapGrey",
			"FilterChainBlack.SnapBlackWhite",
			"FilterChainBlack.AutoThreshold",
			"FilterChainBlack.GammaAdjust",
			"FilterChainBlack.BlackWhitePoint",
			"FilterChainBlack.SharpSmooth",
			"FilterChainRgb.ColorExchange.ColorExchanges",
			"FilterChainRgb.GreyCorrection.GreyCorrections",
			"FilterChainRgb.ModifyMonochrome",
			"FilterChainRgb.SnapGrey",
			"FilterChainRgb.SnapBlackWhite",
			"FilterChainRgb.AutoThreshold",
			"FilterChainRgb.GammaAdjust",
			"FilterChainRgb.BlackWhitePoint",
			"FilterChainRgb.SharpSmooth",
			"FilterChainCmyk.ColorExchange.ColorExchanges",
			"FilterChainCmyk.GreyCorrection.GreyCorrections",
			"FilterChainCmyk.ModifyMonochrome",
			"FilterChainCmyk.SnapGrey",
			"FilterChainCmyk.SnapBlackWhite",
			"FilterChainCmyk.AutoThreshold",
			"FilterChainCmyk.GammaAdjust",
			"FilterChainCmyk.BlackWhitePoint",
			"FilterChainCmyk.SharpSmooth",
			"FilterChainLab.ColorExchange.ColorExchanges",
			"FilterChainLab.GreyCorrection.GreyCorrections",
			"FilterChainLab.ModifyMonochrome",
			"FilterChainLab.SnapGrey",
			"FilterChainLab.SnapBlackWhite",
			"FilterChainLab.AutoThreshold",
			"FilterChainLab.GammaAdjust",
			"FilterChainLab.BlackWhitePoint",
			"FilterChainLab.SharpSmooth"
		};
	}
}
