/*
 * Abstract base class that holds up to nine child filter objects, each in its own slot, and
 * serializes them with DataContract. Every slot's setter raises PropertyChanged only when the
 * reference changes. The graph walks, temporary-Id repair and value equality skip empty slots. The
 * content copy, comparison and reset methods reach into every slot directly. ValueEquals compares
 * Ids and child values, while ContentEquals leaves out the chain's own Id. The static name and
 * path lists describe the slots for callers that walk or load the graph by property name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace De.Lantavo.Common.Model
{
	/// <summary>
	/// IsReference = true makes the serializer keep object identity, so one instance reached twice
	/// in a graph comes back as one instance. The KnownType list lets concrete chain subtypes and
	/// filter types appear where a declared type is abstract or a base type.
	/// </summary>
	[DataContract(IsReference = true)]
	[KnownType(typeof(LantavoPrintFilterChainGray))]
	[KnownType(typeof(LantavoPrintFilterChainBlack))]
	[KnownType(typeof(LantavoPrintFilterChainRgb))]
	[KnownType(typeof(LantavoPrintFilterChainCmyk))]
	[KnownType(typeof(LantavoPrintFilterChainLab))]
	[KnownType(typeof(LantavoScanFilterChainColor))]
	[KnownType(typeof(LantavoScanFilterChainMono))]
	[KnownType(typeof(LantavoFilterColorExchange))]
	[KnownType(typeof(LantavoFilterGreyCorrection))]
	[KnownType(typeof(LantavoFilterModifyMonochrome))]
	[KnownType(typeof(LantavoFilterSnapGrey))]
	[KnownType(typeof(LantavoFilterSnapBlackWhite))]
	[KnownType(typeof(LantavoFilterAutoThreshold))]
	[KnownType(typeof(LantavoFilterGammaAdjust))]
	[KnownType(typeof(LantavoFilterBlackWhitePoint))]
	[KnownType(typeof(LantavoFilterSharpSmooth))]
	public abstract class LantavoFilterChain: INotifyPropertyChanged, ILantavoJobDefinitionEntity<LantavoFilterChain>
	{
		#region Fields

		/// <summary>
		/// Nine filter slots follow. The graph walk, Id repair, value equality and adaptive methods
		/// all null-check them, but ContentEquals, CopyContentFrom and Reset expect every slot to
		/// be filled.
		/// </summary>
		private long _id;
		private LantavoFilterColorExchange _colorExchange;
		private LantavoFilterGreyCorrection _greyCorrection;
		private LantavoFilterModifyMonochrome _modifyMonochrome;
		private LantavoFilterSnapGrey _snapGrey;
		private LantavoFilterSnapBlackWhite _snapBlackWhite;
		private LantavoFilterAutoThreshold _autoThreshold;
		private LantavoFilterGammaAdjust _gammaAdjust;
		private LantavoFilterBlackWhitePoint _blackWhitePoint;
		private LantavoFilterSharpSmooth _sharpSmooth;

		#endregion

		#region Construction

		public LantavoFilterChain()
		{
			// A fresh instance gets a generated Id at once. DataContractSerializer does not run
			// constructors, so a deserialized chain keeps the Id from the stream instead.
			_id = LantavoIdGenerator.GenerateNewInt64<LantavoFilterChain>();
		}

		#endregion

		#region Properties

		[DataMember]
		public long Id
		{
			get { return _id; }
			set
			{
				// Assigning the same Id again raises no event.
				if (_id != value)
				{
					_id = value;
					RaisePropertyChanged("Id");
				}
			}
		}

		[DataMember]
		public LantavoFilterColorExchange ColorExchange
		{
			get { return _colorExchange; }
			set
			{
				// The check is by reference, so assigning a different instance with equal content
				// still replaces the slot and raises the event.
				if (!Object.ReferenceEquals(_colorExchange, value))
				{
					// The old value is captured before the field is overwritten, because the fixup
					// hook receives it after the new value is already in place. The same order is
					// used in every slot setter below.
					LantavoFilterColorExchange previousValue = _colorExchange;
					_colorExchange = value;
					FixupColorExchange(previousValue);
					RaisePropertyChanged("ColorExchange");
				}
			}
		}

		[DataMember]
		public LantavoFilterGreyCorrection GreyCorrection
		{
			get { return _greyCorrection; }
			set
			{
				if (!Object.ReferenceEquals(_greyCorrection, value))
				{
					LantavoFilterGreyCorrection previousValue = _greyCorrection;
					_greyCorrection = value;
					FixupGreyCorrection(previousValue);
					RaisePropertyChanged("GreyCorrection");
				}
			}
		}

		[DataMember]
		public LantavoFilterModifyMonochrome ModifyMonochrome
		{
			get { return _modifyMonochrome; }
			set
			{
				if (!Object.ReferenceEquals(_modifyMonochrome, value))
				{
					LantavoFilterModifyMonochrome previousValue = _modifyMonochrome;
					_modifyMonochrome = value;
					FixupModifyMonochrome(previousValue);
					RaisePropertyChanged("ModifyMonochrome");
				}
			}
		}

		[DataMember]
		public LantavoFilterSnapGrey SnapGrey
		{
			get { return _snapGrey; }
			set
			{
				if (!Object.ReferenceEquals(_snapGrey, value))
				{
					LantavoFilterSnapGrey previousValue = _snapGrey;
					_snapGrey = value;
					FixupSnapGrey(previousValue);
					RaisePropertyChanged("SnapGrey");
				}
			}
		}

		[DataMember]
		public LantavoFilterSnapBlackWhite SnapBlackWhite
		{
			get { return _snapBlackWhite; }
			set
			{
				if (!Object.ReferenceEquals(_snapBlackWhite, value))
				{
					LantavoFilterSnapBlackWhite previousValue = _snapBlackWhite;
					_snapBlackWhite = value;
					FixupSnapBlackWhite(previousValue);
					RaisePropertyChanged("SnapBlackWhite");
				}
			}
		}

		[DataMember]
		public LantavoFilterAutoThreshold AutoThreshold
		{
			get { return _autoThreshold; }
			set
			{
				if (!Object.ReferenceEquals(_autoThreshold, value))
				{
					LantavoFilterAutoThreshold previousValue = _autoThreshold;
					_autoThreshold = value;
					FixupAutoThreshold(previousValue);
					RaisePropertyChanged("AutoThreshold");
				}
			}
		}

		[DataMember]
		public LantavoFilterGammaAdjust GammaAdjust
		{
			get { return _gammaAdjust; }
			set
			{
				if (!Object.ReferenceEquals(_gammaAdjust, value))
				{
					LantavoFilterGammaAdjust previousValue = _gammaAdjust;
					_gammaAdjust = value;
					FixupGammaAdjust(previousValue);
					RaisePropertyChanged("GammaAdjust");
				}
			}
		}

		[DataMember]
		public LantavoFilterBlackWhitePoint BlackWhitePoint
		{
			get { return _blackWhitePoint; }
			set
			{
				if (!Object.ReferenceEquals(_blackWhitePoint, value))
				{
					LantavoFilterBlackWhitePoint previousValue = _blackWhitePoint;
					_blackWhitePoint = value;
					FixupBlackWhitePoint(previousValue);
					RaisePropertyChanged("BlackWhitePoint");
				}
			}
		}

		[DataMember]
		public LantavoFilterSharpSmooth SharpSmooth
		{
			get { return _sharpSmooth; }
			set
			{
				if (!Object.ReferenceEquals(_sharpSmooth, value))
				{
					LantavoFilterSharpSmooth previousValue = _sharpSmooth;
					_sharpSmooth = value;
					FixupSharpSmooth(previousValue);
					RaisePropertyChanged("SharpSmooth");
				}
			}
		}

		#endregion

		#region Association Fixup

		private void FixupColorExchange(LantavoFilterColorExchange previousValue)
		{
		}

		private void FixupGreyCorrection(LantavoFilterGreyCorrection previousValue)
		{
		}

		private void FixupModifyMonochrome(LantavoFilterModifyMonochrome previousValue)
		{
		}

		private void FixupSnapGrey(LantavoFilterSnapGrey previousValue)
		{
		}

		private void FixupSnapBlackWhite(LantavoFilterSnapBlackWhite previousValue)
		{
		}

		private void FixupAutoThreshold(LantavoFilterAutoThreshold previousValue)
		{
		}

		private void FixupGammaAdjust(LantavoFilterGammaAdjust previousValue)
		{
		}

		private void FixupBlackWhitePoint(LantavoFilterBlackWhitePoint previousValue)
		{
		}

		private void FixupSharpSmooth(LantavoFilterSharpSmooth previousValue)
		{
		}

		#endregion

		#region Object Graph

		public virtual void FixTemporaryIdsOnObjectGraph()
		{
			// An Id of zero or less counts as temporary and is replaced here. Because it goes
			// through the Id setter, PropertyChanged("Id") fires. The method then recurses into
			// every non-null child in declaration order.
			if (this.Id <= 0L)
				this.Id = LantavoIdGenerator.GenerateNewInt64<LantavoFilterChain>();

			if (this.ColorExchange != null)
				this.ColorExchange.FixTemporaryIdsOnObjectGraph();

			if (this.GreyCorrection != null)
				this.GreyCorrection.FixTemporaryIdsOnObjectGraph();

			if (this.ModifyMonochrome != null)
				this.ModifyMonochrome.FixTemporaryIdsOnObjectGraph();

			if (this.SnapGrey != null)
				this.SnapGrey.FixTemporaryIdsOnObjectGraph();

			if (this.SnapBlackWhite != null)
				this.SnapBlackWhite.FixTemporaryIdsOnObjectGraph();

			if (this.AutoThreshold != null)
				this.AutoThreshold.FixTemporaryIdsOnObjectGraph();

			if (this.GammaAdjust != null)
				this.GammaAdjust.FixTemporaryIdsOnObjectGraph();

			if (this.BlackWhitePoint != null)
				this.BlackWhitePoint.FixTemporaryIdsOnObjectGraph();

			if (this.SharpSmooth != null)
				this.SharpSmooth.FixTemporaryIdsOnObjectGraph();
		}

		/// <summary>
		/// This is a depth-first walk: initialAction runs on this node before its children, and
		/// finalAction runs after all of them. If exclusion returns true for this node, none of the
		/// actions run for it or its subtree. parentAction is handed on to the children unchanged,
		/// and this method does not invoke it itself.
		/// </summary>
		public virtual void CallOnObjectGraph(Action<ILantavoJobDefinitionEntity> initialAction, Action<ILantavoJobDefinitionEntity, ILantavoJobDefinitionEntity> parentAction, Action<ILantavoJobDefinitionEntity> finalAction, Func<ILantavoJobDefinitionEntity, bool> exclusion)
		{
			if (exclusion != null && exclusion(this))
				return;

			if (initialAction != null)
				initialAction(this);

			this.ColorExchange?.CallOnObjectGraph(initialAction, parentAction, finalAction, exclusion);
			this.GreyCorrection?.CallOnObjectGraph(initialAction, parentAction, finalAction, exclusion);
			this.ModifyMonochrome?.CallOnObjectGraph(initialAction, parentAction, finalAction, exclusion);
			this.SnapGrey?.CallOnObjectGraph(initialAction, parentAction, finalAction, exclusion);
			this.SnapBlackWhite?.CallOnObjectGraph(initialAction, parentAction, finalAction, exclusion);
			this.AutoThreshold?.CallOnObjectGraph(initialAction, parentAction, finalAction, exclusion);
			this.GammaAdjust?.CallOnObjectGraph(initialAction, parentAction, finalAction, exclusion);
			this.BlackWhitePoint?.CallOnObjectGraph(initialAction, parentAction, finalAction, exclusion);
			this.SharpSmooth?.CallOnObjectGraph(initialAction, parentAction, finalAction, exclusion);

			if (finalAction != null)
				finalAction(this);
		}

		/// <summary>
		/// These are virtual so subclasses can return other lists. The base versions return the
		/// shared static lists below.
		/// </summary>
		public virtual string ParentNavigationPropertyName
		{
			get { return ParentNavigationPropertyNameStatic; }
		}

		/// <summary>
		/// Both the WithFileDetail and WithoutFileDetail variants return the same nine names.
		/// </summary>
		public virtual IReadOnlyList<string> NonParentNavigationPropertyNamesWithFileDetail
		{
			get { return NonParentNavigationPropertyNamesStatic; }
		}

		public virtual IReadOnlyList<string> NonParentNavigationPropertyNamesWithoutFileDetail
		{
			get { return NonParentNavigationPropertyNamesStatic; }
		}

		public virtual IReadOnlyList<string> NonParentNavigationPropertyPaths
		{
			get { return NonParentNavigationPropertyPathsStatic; }
		}

		public virtual IReadOnlyList<string> NonParentNavigationPropertyPathsReduced
		{
			get { return NonParentNavigationPropertyPathsReducedStatic; }
		}

		/// <summary>
		/// Null means a chain has no navigation property pointing to a parent.
		/// </summary>
		public static string ParentNavigationPropertyNameStatic { get; } = null;

		public static IReadOnlyList<string> NonParentNavigationPropertyNamesStatic { get; } = new List<string>()
		{
			"ColorExchange",
			"GreyCorrection",
			"ModifyMonochrome",
			"SnapGrey",
			"SnapBlackWhite",
			"AutoThreshold",
			"GammaAdjust",
			"BlackWhitePoint",
			"SharpSmooth"
		};

		/// <summary>
		/// This list has eleven entries. It adds the nested paths under ColorExchange and
		/// GreyCorrection after their bare parent names.
		/// </summary>
		public static IReadOnlyList<string> NonParentNavigationPropertyPathsStatic { get; } = new List<string>()
		{
			"ColorExchange",
			"ColorExchange.ColorExchanges",
			"GreyCorrection",
			"GreyCorrection.GreyCorrections",
			"ModifyMonochrome",
			"SnapGrey",
			"SnapBlackWhite",
			"AutoThreshold",
			"GammaAdjust",
			"BlackWhitePoint",
			"SharpSmooth"
		};

		/// <summary>
		/// The reduced form drops the bare ColorExchange and GreyCorrection entries because their
		/// nested paths already include them, leaving nine entries.
		/// </summary>
		public static IReadOnlyList<string> NonParentNavigationPropertyPathsReducedStatic { get; } = new List<string>()
		{
			"ColorExchange.ColorExchanges",
			"GreyCorrection.GreyCorrections",
			"ModifyMonochrome",
			"SnapGrey",
			"SnapBlackWhite",
			"AutoThreshold",
			"GammaAdjust",
			"BlackWhitePoint",
			"SharpSmooth"
		};

		#endregion

		#region INotifyPropertyChanged

		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Uses this chain as the sender and the given property name in the event arguments.
		/// </summary>
		protected void RaisePropertyChanged(string propertyName)
		{
			LantavoNewToolsPortable.Raise(PropertyChanged, this, new PropertyChangedEventArgs(propertyName));
		}

		#endregion

		#region Serialization

		/// <summary>
		/// True only between the OnDeserializing and OnDeserialized callbacks, so derived code can
		/// tell whether a property is being set by the serializer.
		/// </summary>
		protected bool IsDeserializing { get; private set; }

		[OnDeserializing]
		public void OnDeserializingMethod(StreamingContext context)
		{
			IsDeserializing = true;
		}

		[OnDeserialized]
		public void OnDeserializedMethod(StreamingContext context)
		{
			IsDeserializing = false;
		}

		#endregion

		#region Value Equality

		/// <summary>
		/// The check runs in this order: null, then same reference, then exact runtime type, so two
		/// different subtypes are never equal. The Id is compared next unless ignoreId is set, then
		/// each child slot. An empty slot on this side matches only an empty slot on the other
		/// side. For example, two chains of the same type with Ids 5 and 7 and equal children give
		/// false when ignoreId is false and true when it is true.
		/// </summary>
		public virtual bool ValueEquals(LantavoFilterChain other, bool ignoreId)
		{
			if (other == null)
				return false;

			if (Object.ReferenceEquals(other, this))
				return true;

			if (other.GetType() != this.GetType())
				return false;

			// ignoreId is also passed on to every child comparison below, so it applies to the
			// whole subtree.
			if (this.Id != other.Id && !ignoreId)
				return false;


			if (this.ColorExchange == null ? other.ColorExchange != null : !this.ColorExchange.ValueEquals(other.ColorExchange, ignoreId))
				return false;

			if (this.GreyCorrection == null ? other.GreyCorrection != null : !this.GreyCorrection.ValueEquals(other.GreyCorrection, ignoreId))
				return false;

			if (this.ModifyMonochrome == null ? other.ModifyMonochrome != null : !this.ModifyMonochrome.ValueEquals(other.ModifyMonochrome, ignoreId))
				return false;

			if (this.SnapGrey == null ? other.SnapGrey != null : !this.SnapGrey.ValueEquals(other.SnapGrey, ignoreId))
				return false;

			if (this.SnapBlackWhite == null ? other.SnapBlackWhite != null : !this.SnapBlackWhite.ValueEquals(other.SnapBlackWhite, ignoreId))
				return false;

			if (this.AutoThreshold == null ? other.AutoThreshold != null : !this.AutoThreshold.ValueEquals(other.AutoThreshold, ignoreId))
				return false;

			if (this.GammaAdjust == null ? other.GammaAdjust != null : !this.GammaAdjust.ValueEquals(other.GammaAdjust, ignoreId))
				return false;

			if (this.BlackWhitePoint == null ? other.BlackWhitePoint != null : !this.BlackWhitePoint.ValueEquals(other.BlackWhitePoint, ignoreId))
				return false;

			if (this.SharpSmooth == null ? other.SharpSmooth != null : !this.SharpSmooth.ValueEquals(other.SharpSmooth, ignoreId))
				return false;


			return true;
		}

		/// <summary>
		/// Each slot is replaced with the result of GetValueEqualized, using that filter type's
		/// IdComparer and the removal callback. The setters raise PropertyChanged only when the
		/// returned reference differs from the current one. This chain's own Id is left unchanged.
		/// </summary>
		public void ValueEqualizeTo(LantavoFilterChain other, Action<object> actionWhenRemoved)
		{
			if (other == null)
				throw new ArgumentNullException("other");

			this.ColorExchange = LantavoEqualityTools.GetValueEqualized(this.ColorExchange, other.ColorExchange, LantavoFilterColorExchange.IdComparer, actionWhenRemoved);
			this.GreyCorrection = LantavoEqualityTools.GetValueEqualized(this.GreyCorrection, other.GreyCorrection, LantavoFilterGreyCorrection.IdComparer, actionWhenRemoved);
			this.ModifyMonochrome = LantavoEqualityTools.GetValueEqualized(this.ModifyMonochrome, other.ModifyMonochrome, LantavoFilterModifyMonochrome.IdComparer, actionWhenRemoved);
			this.SnapGrey = LantavoEqualityTools.GetValueEqualized(this.SnapGrey, other.SnapGrey, LantavoFilterSnapGrey.IdComparer, actionWhenRemoved);
			this.SnapBlackWhite = LantavoEqualityTools.GetValueEqualized(this.SnapBlackWhite, other.SnapBlackWhite, LantavoFilterSnapBlackWhite.IdComparer, actionWhenRemoved);
			this.AutoThreshold = LantavoEqualityTools.GetValueEqualized(this.AutoThreshold, other.AutoThreshold, LantavoFilterAutoThreshold.IdComparer, actionWhenRemoved);
			this.GammaAdjust = LantavoEqualityTools.GetValueEqualized(this.GammaAdjust, other.GammaAdjust, LantavoFilterGammaAdjust.IdComparer, actionWhenRemoved);
			this.BlackWhitePoint = LantavoEqualityTools.GetValueEqualized(this.BlackWhitePoint, other.BlackWhitePoint, LantavoFilterBlackWhitePoint.IdComparer, actionWhenRemoved);
			this.SharpSmooth = LantavoEqualityTools.GetValueEqualized(this.SharpSmooth, other.SharpSmooth, LantavoFilterSharpSmooth.IdComparer, actionWhenRemoved);
		}

		/// <summary>
		/// Compares and hashes chains by Id alone through the selector x =&gt; x.Id, ignoring their
		/// filter content.
		/// </summary>
		public static readonly System.Collections.Generic.IEqualityComparer<LantavoFilterChain> IdComparer = new LantavoTransformationComparer<LantavoFilterChain, long>(x => x.Id);

		/// <summary>
		/// Handles nulls before delegating. Two nulls or the same reference give true, exactly one
		/// null gives false, and otherwise ValueEquals decides.
		/// </summary>
		public static bool FilterChainValueEquals(LantavoFilterChain thisFilterChain, LantavoFilterChain otherFilterChain, bool ignoreId)
		{
			if (Object.ReferenceEquals(thisFilterChain, otherFilterChain))
				return true;

			if (thisFilterChain == null || otherFilterChain == null)
				return false;

			return thisFilterChain.ValueEquals(otherFilterChain, ignoreId);
		}


		#endregion

		#region Content Equality

		/// <summary>
		/// A null argument is equal only if IsNullFilter reports so, which the base implementation
		/// does not. Otherwise the runtime types must match exactly, and every child pair must
		/// match under ContentEquals(…, true). The checks go in alphabetical slot order and stop at
		/// the first mismatch. The Id is not compared.
		/// </summary>
		public bool ContentEquals(LantavoFilterChain other)
		{
			if (other == null)
				return this.IsNullFilter();

			if (Object.ReferenceEquals(other, this))
				return true;

			// Return true if the fields match:
			return this.GetType().Equals(other.GetType())
				&& (
					  (1 == 1)
					  && (this.AutoThreshold.ContentEquals(other.AutoThreshold, true))
					  && (this.BlackWhitePoint.ContentEquals(other.BlackWhitePoint, true))
					  && (this.ColorExchange.ContentEquals(other.ColorExchange, true))
					  && (this.GammaAdjust.ContentEquals(other.GammaAdjust, true))
					  && (this.GreyCorrection.ContentEquals(other.GreyCorrection, true))
					  && (this.ModifyMonochrome.ContentEquals(other.ModifyMonochrome, true))
					  && (this.SharpSmooth.ContentEquals(other.SharpSmooth, true))
					  && (this.SnapBlackWhite.ContentEquals(other.SnapBlackWhite, true))
					  && (this.SnapGrey.ContentEquals(other.SnapGrey, true))
					  
					);
		}

		/// <summary>
		/// Copies each child's content into this chain's existing child instances in alphabetical
		/// slot order. Slot references and the Id are not changed, so no PropertyChanged is raised
		/// here.
		/// </summary>
		public void CopyContentFrom(LantavoFilterChain source)
		{
			if (source == null)
				throw new ArgumentNullException("source");

			this.AutoThreshold.CopyContent(source.AutoThreshold);
			this.BlackWhitePoint.CopyContent(source.BlackWhitePoint);
			this.ColorExchange.CopyContent(source.ColorExchange);
			this.GammaAdjust.CopyContent(source.GammaAdjust);
			this.GreyCorrection.CopyContent(source.GreyCorrection);
			this.ModifyMonochrome.CopyContent(source.ModifyMonochrome);
			this.SharpSmooth.CopyContent(source.SharpSmooth);
			this.SnapBlackWhite.CopyContent(source.SnapBlackWhite);
			this.SnapGrey.CopyContent(source.SnapGrey);
		}

		/// <summary>
		/// Resets each of the nine child filters in place, keeping the same instances in the slots.
		/// </summary>
		public void Reset()
		{
			this.AutoThreshold.Reset();
			this.BlackWhitePoint.Reset();
			this.ColorExchange.Reset();
			this.GammaAdjust.Reset();
			this.GreyCorrection.Reset();
			this.ModifyMonochrome.Reset();
			this.SharpSmooth.Reset();
			this.SnapBlackWhite.Reset();
			this.SnapGrey.Reset();
		}

		/// <summary>
		/// Not virtual, and in the base class it always returns false.
		/// </summary>
		public bool IsNullFilter()
		{
			return false;
		}

		public static T CopyContentFrom<T>(T thisFilterChain, T otherFilterChain)
			where T : LantavoFilterChain, new()
		{
			if (otherFilterChain == null)
				return null;

			if (thisFilterChain == null)
			{
				// When there is no target, a new T is created and CreateFilters is called on it.
				// The result receives the copied content and is returned in place of the null
				// target.
				T newFilterChain = new T().CreateFilters();
				newFilterChain.CopyContentFrom(otherFilterChain);
				return newFilterChain;
			}

			if (!Object.ReferenceEquals(thisFilterChain, otherFilterChain))
			{
				// An existing, different target is filled in place and returned. A null source
				// returns null before any of this, and the same reference passed twice is returned
				// unchanged.
				thisFilterChain.CopyContentFrom(otherFilterChain);
				return thisFilterChain;
			}

			return thisFilterChain;
		}

		/// <summary>
		/// Two nulls or the same reference give true at once. If only one side is null, the
		/// non-null side's IsNullFilter decides, which is false in the base class. Otherwise
		/// ContentEquals decides.
		/// </summary>
		public static bool FilterChainContentEquals(LantavoFilterChain thisFilterChain, LantavoFilterChain otherFilterChain)
		{
			if (Object.ReferenceEquals(thisFilterChain, otherFilterChain))
				return true;

			if (thisFilterChain == null)
				return otherFilterChain.IsNullFilter();

			if (otherFilterChain == null)
				return thisFilterChain.IsNullFilter();

			return thisFilterChain.ContentEquals(otherFilterChain);
		}

		#endregion

		#region Adaptive Calculation Handling

		/// <summary>
		/// Only the BlackWhitePoint slot takes part in adaptive calculation. An empty slot means
		/// there is nothing to clear and nothing to calculate.
		/// </summary>
		public void ClearCalculatedAdaptiveValues()
		{
			if (this.BlackWhitePoint != null)
				this.BlackWhitePoint.ClearCalculatedAdaptiveValues();
		}

		public bool NeedAdaptiveCalculation()
		{
			return this.BlackWhitePoint != null && this.BlackWhitePoint.NeedAdaptiveCalculation();
		}

		#endregion
	}
}
