/*
 * Holds the job area's persisted data: change-notifying primitive and nested properties, the links
 * to its parent page and child panels, and the optional settings attached to it. The constructor
 * gives every nested object a fresh instance and subscribes to JobPanels changes, so later
 * in-place updates in ValueEqualizeTo and CopyContentFrom find non-null targets. Setting JobPage
 * or changing JobPanels runs fixups that keep both sides of the parent and child links consistent,
 * except while IsDeserializing is set. ValueEquals compares two areas, ValueEqualizeTo merges
 * another area into this one, CallOnObjectGraph walks this area and its descendants, and the
 * static path lists describe the navigation graph below it.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;

using De.Lantavo.Common;
using De.Lantavo.Common.Model;

namespace De.Lantavo.Common.Model
{
	public partial class LantavoJobArea : ILantavoValueEquatable<LantavoJobArea>, ILantavoValueEqualizable<LantavoJobArea>, ILantavoEntityId<Int64>
	{
		/// <summary>
		/// Treats two job areas as equal when their Id values match, whatever their other
		/// properties hold.
		/// </summary>
		public static readonly IEqualityComparer<LantavoJobArea> IdComparer = new LantavoTransformationComparer<LantavoJobArea, Int64>(x => x.Id);

		/// <summary>
		/// These names are passed to RaisePropertyChanged and matched by the property-changed
		/// handlers in the other part of this class, so a renamed property needs its constant
		/// changed too.
		/// </summary>
		public const string JobPagePropertyName = "JobPage";
		public const string JobPanelsPropertyName = "JobPanels";
		public const string StampIdPropertyName = "StampId";
		public const string TargetIdPropertyName = "TargetId";
		public const string UserRotationPropertyName = "UserRotation";
		public const string MirroringPropertyName = "Mirroring";
		public const string RequestedFeederMediaSizeIdPropertyName = "RequestedFeederMediaSizeId";
		public const string IgnoreWastagePropertyName = "IgnoreWastage";
		public const string ImageEnhancementPropertyName = "ImageEnhancement";
		public const string RequestedFeederTypePropertyName = "RequestedFeederType";

		/// <summary>
		/// Every nested object is created here, so ValueEqualizeTo and CopyContentFrom, which
		/// update nested objects in place, do not meet null after normal construction. The Id is
		/// generated at once; FixTemporaryIdsOnObjectGraph replaces it only if it is zero or
		/// negative.
		/// </summary>
		public LantavoJobArea()
		{
			_rectangle = new LantavoRelativeRectangle();
			_placementSetting = new LantavoPlacementSetting();
			_scalingSetting = new LantavoScalingSetting();
			_panelSetting = new LantavoPanelSetting();
			_printSetting = new LantavoPrintSetting();
			_technicalLabel = new LantavoTechnicalLabel();
			_finishing = new LantavoFinishing();
			_mediaIdentifier = new LantavoMediaIdentifier();
			_printModeIdentifier = new LantavoPrintModeIdentifier();
			_usedMediaIdentifier = new LantavoMediaIdentifier();
			_usedPrintModeIdentifier = new LantavoPrintModeIdentifier();
			_effectiveScalingPlacement = new LantavoEffectiveScalingPlacement();
			_jobPanels = new LantavoTrackableCollection<LantavoJobPanel>();
			// This subscription makes panels added later point back to this area through
			// FixupOnJobPanelsCollectionChanged.
			_jobPanels.CollectionChanged += FixupOnJobPanelsCollectionChanged;
			_id = LantavoIdGenerator.GenerateNewInt64<LantavoJobArea>();
		}

		#region Primitive Properties

		/// <summary>
		/// Each primitive setter below raises PropertyChanged only when the value actually differs.
		/// Assigning the current value again is silent and starts no recalculation in the listening
		/// handlers.
		/// </summary>
		private Int64 _id;
		[DataMember]
		public Int64 Id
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

		private int _displayNumber;
		[DataMember]
		public int DisplayNumber
		{
			get { return _displayNumber; }
			set
			{
				if (_displayNumber != value)
				{
					_displayNumber = value;
					RaisePropertyChanged("DisplayNumber");
				}
			}
		}

		/// <summary>
		/// String properties use the C# string operator, which compares content, so assigning an
		/// equal but separate string raises nothing.
		/// </summary>
		private string _displayName;
		[DataMember]
		public string DisplayName
		{
			get { return _displayName; }
			set
			{
				if (_displayName != value)
				{
					_displayName = value;
					RaisePropertyChanged("DisplayName");
				}
			}
		}

		private LantavoTrimLine _trimLine;
		[DataMember]
		public LantavoTrimLine TrimLine
		{
			get { return _trimLine; }
			set
			{
				if (_trimLine != value)
				{
					_trimLine = value;
					RaisePropertyChanged("TrimLine");
				}
			}
		}

		private bool _doNesting;
		[DataMember]
		public bool DoNesting
		{
			get { return _doNesting; }
			set
			{
				if (_doNesting != value)
				{
					_doNesting = value;
					RaisePropertyChanged("DoNesting");
				}
			}
		}

		private LantavoRotation _userRotation;
		[DataMember]
		public LantavoRotation UserRotation
		{
			get { return _userRotation; }
			set
			{
				if (_userRotation != value)
				{
					_userRotation = value;
					RaisePropertyChanged(UserRotationPropertyName);
				}
			}
		}

		private LantavoMirroring _mirroring;
		[DataMember]
		public LantavoMirroring Mirroring
		{
			get { return _mirroring; }
			set
			{
				if (_mirroring != value)
				{
					_mirroring = value;
					RaisePropertyChanged(MirroringPropertyName);
				}
			}
		}

		private Int64 _targetId;
		[DataMember]
		public Int64 TargetId
		{
			get { return _targetId; }
			set
			{
				if (_targetId != value)
				{
					_targetId = value;
					RaisePropertyChanged(TargetIdPropertyName);
				}
			}
		}

		private Int64 _usedTargetId;
		[DataMember]
		public Int64 UsedTargetId
		{
			get { return _usedTargetId; }
			set
			{
				if (_usedTargetId != value)
				{
					_usedTargetId = value;
					RaisePropertyChanged("UsedTargetId");
				}
			}
		}

		private int _stampId;
		[DataMember]
		public int StampId
		{
			get { return _stampId; }
			set
			{
				if (_stampId != value)
				{
					_stampId = value;
					RaisePropertyChanged(StampIdPropertyName);
				}
			}
		}

		private LantavoFeederType _requestedFeederType;
		[DataMember]
		public LantavoFeederType RequestedFeederType
		{
			get { return _requestedFeederType; }
			set
			{
				if (_requestedFeederType != value)
				{
					_requestedFeederType = value;
					RaisePropertyChanged(RequestedFeederTypePropertyName);
				}
			}
		}

		private int _requestedFeederMediaSizeId;
		[DataMember]
		public int RequestedFeederMediaSizeId
		{
			get { return _requestedFeederMediaSizeId; }
			set
			{
				if (_requestedFeederMediaSizeId != value)
				{
					_requestedFeederMediaSizeId = value;
					RaisePropertyChanged(RequestedFeederMediaSizeIdPropertyName);
				}
			}
		}

		private int _delayForNextPage;
		[DataMember]
		public int DelayForNextPage
		{
			get { return _delayForNextPage; }
			set
			{
				if (_delayForNextPage != value)
				{
					_delayForNextPage = value;
					RaisePropertyChanged("DelayForNextPage");
				}
			}
		}

		private bool _useDefaultMedia;
		[DataMember]
		public bool UseDefaultMedia
		{
			get { return _useDefaultMedia; }
			set
			{
				if (_useDefaultMedia != value)
				{
					_useDefaultMedia = value;
					RaisePropertyChanged("UseDefaultMedia");
				}
			}
		}

		private bool _ignoreWastage;
		[DataMember]
		public bool IgnoreWastage
		{
			get { return _ignoreWastage; }
			set
			{
				if (_ignoreWastage != value)
				{
					_ignoreWastage = value;
					RaisePropertyChanged(IgnoreWastagePropertyName);
				}
			}
		}

		private int _imageEnhancement;
		[DataMember]
		public int ImageEnhancement
		{
			get { return _imageEnhancement; }
			set
			{
				if (_imageEnhancement != value)
				{
					_imageEnhancement = value;
					RaisePropertyChanged(ImageEnhancementPropertyName);
				}
			}
		}

		private int _neededMediaSizeId;
		[DataMember]
		public int NeededMediaSizeId
		{
			get { return _neededMediaSizeId; }
			set
			{
				if (_neededMediaSizeId != value)
				{
					_neededMediaSizeId = value;
					RaisePropertyChanged("NeededMediaSizeId");
				}
			}
		}

		private string _hpglPresetUserSid;
		[DataMember]
		public string HpglPresetUserSid
		{
			get { return _hpglPresetUserSid; }
			set
			{
				if (_hpglPresetUserSid != value)
				{
					_hpglPresetUserSid = value;
					RaisePropertyChanged("HpglPresetUserSid");
				}
			}
		}

		private string _printQualityPresetUserSid;
		[DataMember]
		public string PrintQualityPresetUserSid
		{
			get { return _printQualityPresetUserSid; }
			set
			{
				if (_printQualityPresetUserSid != value)
				{
					_printQualityPresetUserSid = value;
					RaisePropertyChanged("PrintQualityPresetUserSid");
				}
			}
		}

		private string _psPresetUserSid;
		[DataMember]
		public string PsPresetUserSid
		{
			get { return _psPresetUserSid; }
			set
			{
				if (_psPresetUserSid != value)
				{
					_psPresetUserSid = value;
					RaisePropertyChanged("PsPresetUserSid");
				}
			}
		}

		private string _scalingPlacementPresetUserSid;
		[DataMember]
		public string ScalingPlacementPresetUserSid
		{
			get { return _scalingPlacementPresetUserSid; }
			set
			{
				if (_scalingPlacementPresetUserSid != value)
				{
					_scalingPlacementPresetUserSid = value;
					RaisePropertyChanged("ScalingPlacementPresetUserSid");
				}
			}
		}

		private string _technicalLabelPresetUserSid;
		[DataMember]
		public string TechnicalLabelPresetUserSid
		{
			get { return _technicalLabelPresetUserSid; }
			set
			{
				if (_technicalLabelPresetUserSid != value)
				{
					_technicalLabelPresetUserSid = value;
					RaisePropertyChanged("TechnicalLabelPresetUserSid");
				}
			}
		}

		#endregion

		#region Complex Properties

		/// <summary>
		/// The complex properties below raise PropertyChanged only when a different instance is
		/// assigned. Edits made inside the current instance raise nothing from here, and assigning
		/// null is accepted.
		/// </summary>
		private LantavoRelativeRectangle _rectangle;
		[DataMember]
		public LantavoRelativeRectangle Rectangle
		{
			get { return _rectangle; }
			set
			{
				if (!object.ReferenceEquals(_rectangle, value))
				{
					_rectangle = value;
					RaisePropertyChanged("Rectangle");
				}
			}
		}

		private LantavoPlacementSetting _placementSetting;
		[DataMember]
		public LantavoPlacementSetting PlacementSetting
		{
			get { return _placementSetting; }
			set
			{
				if (!object.ReferenceEquals(_placementSetting, value))
				{
					_placementSetting = value;
					RaisePropertyChanged("PlacementSetting");
				}
			}
		}

		private LantavoScalingSetting _scalingSetting;
		[DataMember]
		public LantavoScalingSetting ScalingSetting
		{
			get { return _scalingSetting; }
			set
			{
				if (!object.ReferenceEquals(_scalingSetting, value))
				{
					_scalingSetting = value;
					RaisePropertyChanged("ScalingSetting");
				}
			}
		}

		private LantavoPanelSetting _panelSetting;
		[DataMember]
		public LantavoPanelSetting PanelSetting
		{
			get { return _panelSetting; }
			set
			{
				if (!object.ReferenceEquals(_panelSetting, value))
				{
					_panelSetting = value;
					RaisePropertyChanged("PanelSetting");
				}
			}
		}

		private LantavoPrintSetting _printSetting;
		[DataMember]
		public LantavoPrintSetting PrintSetting
		{
			get { return _printSetting; }
			set
			{
				if (!object.ReferenceEquals(_printSetting, value))
				{
					_printSetting = value;
					RaisePropertyChanged("PrintSetting");
				}
			}
		}

		private LantavoTechnicalLabel _technicalLabel;
		[DataMember]
		public LantavoTechnicalLabel TechnicalLabel
		{
			get { return _technicalLabel; }
			set
			{
				if (!object.ReferenceEquals(_technicalLabel, value))
				{
					_technicalLabel = value;
					RaisePropertyChanged("TechnicalLabel");
				}
			}
		}

		private LantavoFinishing _finishing;
		[DataMember]
		public LantavoFinishing Finishing
		{
			get { return _finishing; }
			set
			{
				if (!object.ReferenceEquals(_finishing, value))
				{
					_finishing = value;
					RaisePropertyChanged("Finishing");
				}
			}
		}

		private LantavoMediaIdentifier _mediaIdentifier;
		[DataMember]
		public LantavoMediaIdentifier MediaIdentifier
		{
			get { return _mediaIdentifier; }
			set
			{
				if (!object.ReferenceEquals(_mediaIdentifier, value))
				{
					_mediaIdentifier = value;
					RaisePropertyChanged("MediaIdentifier");
				}
			}
		}

		private LantavoPrintModeIdentifier _printModeIdentifier;
		[DataMember]
		public LantavoPrintModeIdentifier PrintModeIdentifier
		{
			get { return _printModeIdentifier; }
			set
			{
				if (!object.ReferenceEquals(_printModeIdentifier, value))
				{
					_printModeIdentifier = value;
					RaisePropertyChanged("PrintModeIdentifier");
				}
			}
		}

		private LantavoMediaIdentifier _usedMediaIdentifier;
		[DataMember]
		public LantavoMediaIdentifier UsedMediaIdentifier
		{
			get { return _usedMediaIdentifier; }
			set
			{
				if (!object.ReferenceEquals(_usedMediaIdentifier, value))
				{
					_usedMediaIdentifier = value;
					RaisePropertyChanged("UsedMediaIdentifier");
				}
			}
		}

		private LantavoPrintModeIdentifier _usedPrintModeIdentifier;
		[DataMember]
		public LantavoPrintModeIdentifier UsedPrintModeIdentifier
		{
			get { return _usedPrintModeIdentifier; }
			set
			{
				if (!object.ReferenceEquals(_usedPrintModeIdentifier, value))
				{
					_usedPrintModeIdentifier = value;
					RaisePropertyChanged("UsedPrintModeIdentifier");
				}
			}
		}

		private LantavoEffectiveScalingPlacement _effectiveScalingPlacement;
		[DataMember]
		public LantavoEffectiveScalingPlacement EffectiveScalingPlacement
		{
			get { return _effectiveScalingPlacement; }
			set
			{
				if (!object.ReferenceEquals(_effectiveScalingPlacement, value))
				{
					_effectiveScalingPlacement = value;
					RaisePropertyChanged("EffectiveScalingPlacement");
				}
			}
		}

		#endregion

		#region Navigation Properties

		private LantavoTrackableCollection<LantavoJobPanel> _jobPanels;
		[DataMember]
		public LantavoTrackableCollection<LantavoJobPanel> JobPanels
		{
			get
			{
				// The collection is recreated on demand because data contract deserialization does
				// not run the constructor, so the field can be null after a round trip. The
				// handler is attached at the same time so fixups keep working.
				if (_jobPanels == null)
				{
					_jobPanels = new LantavoTrackableCollection<LantavoJobPanel>();
					_jobPanels.CollectionChanged += FixupOnJobPanelsCollectionChanged;
				}
				return _jobPanels;
			}
			set
			{
				// Null is rejected. On a new collection the handler moves from the old collection
				// to the new one, so only the current collection updates the panels' back
				// references. Panels already inside the new collection are not fixed up by this
				// setter.
				if (value == null)
				{
					throw new ArgumentNullException("value");
				}
				if (!object.ReferenceEquals(_jobPanels, value))
				{
					if (_jobPanels != null)
					{
						_jobPanels.CollectionChanged -= FixupOnJobPanelsCollectionChanged;
					}
					_jobPanels = value;
					if (_jobPanels != null)
					{
						_jobPanels.CollectionChanged += FixupOnJobPanelsCollectionChanged;
					}
					RaisePropertyChanged(JobPanelsPropertyName);
				}
			}
		}

		private LantavoJobPage _jobPage;
		[DataMember]
		public LantavoJobPage JobPage
		{
			get { return _jobPage; }
			set
			{
				if (!object.ReferenceEquals(_jobPage, value))
				{
					// The previous page is kept so FixupJobPage can take this area out of it
					// before the new page's JobAreas gets it. The notification is raised only
					// after both sides agree.
					LantavoJobPage previousValue = _jobPage;
					_jobPage = value;
					FixupJobPage(previousValue);
					RaisePropertyChanged(JobPagePropertyName);
				}
			}
		}

		private LantavoHpglSetting _hpglSetting;
		[DataMember]
		public LantavoHpglSetting HpglSetting
		{
			get { return _hpglSetting; }
			set
			{
				if (!object.ReferenceEquals(_hpglSetting, value))
				{
					LantavoHpglSetting previousValue = _hpglSetting;
					_hpglSetting = value;
					FixupHpglSetting(previousValue);
					RaisePropertyChanged("HpglSetting");
				}
			}
		}

		private LantavoPrintQualitySetting _printQualitySetting;
		[DataMember]
		public LantavoPrintQualitySetting PrintQualitySetting
		{
			get { return _printQualitySetting; }
			set
			{
				if (!object.ReferenceEquals(_printQualitySetting, value))
				{
					LantavoPrintQualitySetting previousValue = _printQualitySetting;
					_printQualitySetting = value;
					FixupPrintQualitySetting(previousValue);
					RaisePropertyChanged("PrintQualitySetting");
				}
			}
		}

		private LantavoPsSetting _psSetting;
		[DataMember]
		public LantavoPsSetting PsSetting
		{
			get { return _psSetting; }
			set
			{
				if (!object.ReferenceEquals(_psSetting, value))
				{
					LantavoPsSetting previousValue = _psSetting;
					_psSetting = value;
					FixupPsSetting(previousValue);
					RaisePropertyChanged("PsSetting");
				}
			}
		}

		#endregion

		#region Change Tracking

		/// <summary>
		/// Keeps the JobPage to JobAreas link two-sided: this area leaves the old page's collection
		/// and joins the new one. The Contains checks stop a second insertion, or a removal of an
		/// absent item, when the other side has already done its part. Nothing happens while
		/// IsDeserializing is true.
		/// </summary>
		private void FixupJobPage(LantavoJobPage previousValue)
		{
			if (IsDeserializing)
			{
				return;
			}

			if (previousValue != null && previousValue.JobAreas.Contains(this))
			{
				previousValue.JobAreas.Remove(this);
			}
			if (JobPage != null && !JobPage.JobAreas.Contains(this))
			{
				JobPage.JobAreas.Add(this);
			}
		}

		private void FixupHpglSetting(LantavoHpglSetting previousValue)
		{
		}

		private void FixupPrintQualitySetting(LantavoPrintQualitySetting previousValue)
		{
		}

		private void FixupPsSetting(LantavoPsSetting previousValue)
		{
		}

		/// <summary>
		/// Moves leave membership unchanged and are ignored. Added panels are pointed at this area.
		/// Removed panels are detached only if they still point here and are not also among the
		/// added items. So replacing panel P with P itself leaves P.JobArea as it was, and a panel
		/// already taken over by another area keeps that area.
		/// </summary>
		private void FixupOnJobPanelsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			if (IsDeserializing)
			{
				return;
			}

			if (e == null || e.Action == NotifyCollectionChangedAction.Move)
			{
				return;
			}

			if (e.NewItems != null)
			{
				foreach (var item in e.NewItems)
				{
					((LantavoJobPanel)item).JobArea = this;
				}
			}

			if (e.OldItems != null)
			{
				foreach (LantavoJobPanel item in e.OldItems)
				{
					if (item.JobArea == this && (e.NewItems == null || !e.NewItems.Contains(item)))
					{
						item.JobArea = null;
					}
				}
			}
		}

		#endregion

		/// <summary>
		/// An Id of zero or less counts as temporary and is replaced by a generated one. The same
		/// repair then runs on each attached setting and on every panel.
		/// </summary>
		public virtual void FixTemporaryIdsOnObjectGraph()
		{
			if (Id <= 0)
			{
				Id = LantavoIdGenerator.GenerateNewInt64<LantavoJobArea>();
			}
			if (HpglSetting != null)
			{
				HpglSetting.FixTemporaryIdsOnObjectGraph();
			}
			if (PrintQualitySetting != null)
			{
				PrintQualitySetting.FixTemporaryIdsOnObjectGraph();
			}
			if (PsSetting != null)
			{
				PsSetting.FixTemporaryIdsOnObjectGraph();
			}
			JobPanels.CallOnItems(item =>
			{
				item.FixTemporaryIdsOnObjectGraph();
			});
		}

		/// <summary>
		/// Checks run in this order: null is unequal, the same instance is equal, a different
		/// runtime type is unequal, then Id (skipped when ignoreId is true), the primitive values,
		/// the nested objects and finally the panels item by item. JobPage is not compared, so
		/// areas on different pages can still be equal.
		/// </summary>
		public virtual bool ValueEquals(LantavoJobArea other, bool ignoreId)
		{
			if (other == null) { return false; }
			if (other == this) { return true; }
			if (other.GetType() != GetType()) { return false; }

			if (Id != other.Id && !ignoreId) { return false; }
			if (DisplayNumber != other.DisplayNumber) { return false; }
			if (DisplayName != other.DisplayName) { return false; }
			if (TrimLine != other.TrimLine) { return false; }
			if (DoNesting != other.DoNesting) { return false; }
			if (UserRotation != other.UserRotation) { return false; }
			if (Mirroring != other.Mirroring) { return false; }
			if (TargetId != other.TargetId) { return false; }
			if (UsedTargetId != other.UsedTargetId) { return false; }
			if (StampId != other.StampId) { return false; }
			if (RequestedFeederType != other.RequestedFeederType) { return false; }
			if (RequestedFeederMediaSizeId != other.RequestedFeederMediaSizeId) { return false; }
			if (DelayForNextPage != other.DelayForNextPage) { return false; }
			if (UseDefaultMedia != other.UseDefaultMedia) { return false; }
			if (IgnoreWastage != other.IgnoreWastage) { return false; }
			if (ImageEnhancement != other.ImageEnhancement) { return false; }
			if (NeededMediaSizeId != other.NeededMediaSizeId) { return false; }
			if (HpglPresetUserSid != other.HpglPresetUserSid) { return false; }
			if (PrintQualityPresetUserSid != other.PrintQualityPresetUserSid) { return false; }
			if (PsPresetUserSid != other.PsPresetUserSid) { return false; }
			if (ScalingPlacementPresetUserSid != other.ScalingPlacementPresetUserSid) { return false; }
			if (TechnicalLabelPresetUserSid != other.TechnicalLabelPresetUserSid) { return false; }
			// For each nested object, two nulls count as equal and null against non-null counts as
			// unequal. Otherwise the nested ValueEquals decides, with ignoreId passed down.
			if ((Rectangle == null) ? (other.Rectangle != null) : !Rectangle.ValueEquals(other.Rectangle, ignoreId)) { return false; }
			if ((PlacementSetting == null) ? (other.PlacementSetting != null) : !PlacementSetting.ValueEquals(other.PlacementSetting, ignoreId)) { return false; }
			if ((ScalingSetting == null) ? (other.ScalingSetting != null) : !ScalingSetting.ValueEquals(other.ScalingSetting, ignoreId)) { return false; }
			if ((PanelSetting == null) ? (other.PanelSetting != null) : !PanelSetting.ValueEquals(other.PanelSetting, ignoreId)) { return false; }
			if ((PrintSetting == null) ? (other.PrintSetting != null) : !PrintSetting.ValueEquals(other.PrintSetting, ignoreId)) { return false; }
			if ((TechnicalLabel == null) ? (other.TechnicalLabel != null) : !TechnicalLabel.ValueEquals(other.TechnicalLabel, ignoreId)) { return false; }
			if ((Finishing == null) ? (other.Finishing != null) : !Finishing.ValueEquals(other.Finishing, ignoreId)) { return false; }
			if ((MediaIdentifier == null) ? (other.MediaIdentifier != null) : !MediaIdentifier.ValueEquals(other.MediaIdentifier, ignoreId)) { return false; }
			if ((PrintModeIdentifier == null) ? (other.PrintModeIdentifier != null) : !PrintModeIdentifier.ValueEquals(other.PrintModeIdentifier, ignoreId)) { return false; }
			if ((UsedMediaIdentifier == null) ? (other.UsedMediaIdentifier != null) : !UsedMediaIdentifier.ValueEquals(other.UsedMediaIdentifier, ignoreId)) { return false; }
			if ((UsedPrintModeIdentifier == null) ? (other.UsedPrintModeIdentifier != null) : !UsedPrintModeIdentifier.ValueEquals(other.UsedPrintModeIdentifier, ignoreId)) { return false; }
			if ((EffectiveScalingPlacement == null) ? (other.EffectiveScalingPlacement != null) : !EffectiveScalingPlacement.ValueEquals(other.EffectiveScalingPlacement, ignoreId)) { return false; }
			if ((HpglSetting == null) ? (other.HpglSetting != null) : !HpglSetting.ValueEquals(other.HpglSetting, ignoreId)) { return false; }
			if ((PrintQualitySetting == null) ? (other.PrintQualitySetting != null) : !PrintQualitySetting.ValueEquals(other.PrintQualitySetting, ignoreId)) { return false; }
			if ((PsSetting == null) ? (other.PsSetting != null) : !PsSetting.ValueEquals(other.PsSetting, ignoreId)) { return false; }
			if ((JobPanels == null) ? (other.JobPanels != null) : !LantavoEqualityTools.ValueEqualsItemWise(JobPanels, other.JobPanels, ignoreId)) { return false; }

			return true;
		}

		/// <summary>
		/// Makes this area equal in value to other while keeping its own Id and its own nested
		/// instances. Primitives go through their setters, so each real change raises
		/// PropertyChanged. A null other throws before anything changes.
		/// </summary>
		public void ValueEqualizeTo(LantavoJobArea other, Action<object> actionWhenRemoved)
		{
			if (other == null)
			{
				throw new ArgumentNullException("other");
			}
			DisplayNumber = other.DisplayNumber;
			DisplayName = other.DisplayName;
			TrimLine = other.TrimLine;
			DoNesting = other.DoNesting;
			UserRotation = other.UserRotation;
			Mirroring = other.Mirroring;
			TargetId = other.TargetId;
			UsedTargetId = other.UsedTargetId;
			StampId = other.StampId;
			RequestedFeederType = other.RequestedFeederType;
			RequestedFeederMediaSizeId = other.RequestedFeederMediaSizeId;
			DelayForNextPage = other.DelayForNextPage;
			UseDefaultMedia = other.UseDefaultMedia;
			IgnoreWastage = other.IgnoreWastage;
			ImageEnhancement = other.ImageEnhancement;
			NeededMediaSizeId = other.NeededMediaSizeId;
			HpglPresetUserSid = other.HpglPresetUserSid;
			PrintQualityPresetUserSid = other.PrintQualityPresetUserSid;
			PsPresetUserSid = other.PsPresetUserSid;
			ScalingPlacementPresetUserSid = other.ScalingPlacementPresetUserSid;
			TechnicalLabelPresetUserSid = other.TechnicalLabelPresetUserSid;
			// These nested objects are equalized in place, which relies on the constructor having
			// created them. They get no removal callback.
			Rectangle.ValueEqualizeTo(other.Rectangle, null);
			PlacementSetting.ValueEqualizeTo(other.PlacementSetting, null);
			ScalingSetting.ValueEqualizeTo(other.ScalingSetting, null);
			PanelSetting.ValueEqualizeTo(other.PanelSetting, null);
			PrintSetting.ValueEqualizeTo(other.PrintSetting, null);
			TechnicalLabel.ValueEqualizeTo(other.TechnicalLabel, null);
			Finishing.ValueEqualizeTo(other.Finishing, null);
			MediaIdentifier.ValueEqualizeTo(other.MediaIdentifier, null);
			PrintModeIdentifier.ValueEqualizeTo(other.PrintModeIdentifier, null);
			UsedMediaIdentifier.ValueEqualizeTo(other.UsedMediaIdentifier, null);
			UsedPrintModeIdentifier.ValueEqualizeTo(other.UsedPrintModeIdentifier, null);
			EffectiveScalingPlacement.ValueEqualizeTo(other.EffectiveScalingPlacement, null);
			// The optional settings can be added, replaced or removed. The result is assigned
			// through the setter so the fixup and notification run, and actionWhenRemoved is
			// passed on for a setting that goes away.
			HpglSetting = LantavoEqualityTools.GetValueEqualized(HpglSetting, other.HpglSetting, LantavoHpglSetting.IdComparer, actionWhenRemoved);
			PrintQualitySetting = LantavoEqualityTools.GetValueEqualized(PrintQualitySetting, other.PrintQualitySetting, LantavoPrintQualitySetting.IdComparer, actionWhenRemoved);
			PsSetting = LantavoEqualityTools.GetValueEqualized(PsSetting, other.PsSetting, LantavoPsSetting.IdComparer, actionWhenRemoved);
			// Panels are matched by Id. Each matched pair is equalized recursively with the same
			// actionWhenRemoved, which is also handed to UpdateFrom for panels that have no
			// counterpart.
			JobPanels.UpdateFrom(other.JobPanels, LantavoJobPanel.IdComparer, delegate(LantavoJobPanel x, LantavoJobPanel y)
				{
					x.ValueEqualizeTo(y, actionWhenRemoved);
				}, null, actionWhenRemoved, null);
		}

		/// <summary>
		/// Walks this area and its descendants depth first. If exclusion returns true, this area
		/// and everything below it are skipped. Otherwise initialAction runs first, then
		/// parentAction, then the walk goes through the three settings and every panel. finalAction
		/// for this area runs only after all those child walks return. Any of the actions may be
		/// null.
		/// </summary>
		public virtual void CallOnObjectGraph(Action<ILantavoJobDefinitionEntity> initialAction, Action<ILantavoJobDefinitionEntity, ILantavoJobDefinitionEntity> parentAction, Action<ILantavoJobDefinitionEntity> finalAction, Func<ILantavoJobDefinitionEntity, bool> exclusion)
		{
			if (exclusion?.Invoke(this) == true)
			{
				return;
			}
			initialAction?.Invoke(this);
			// parentAction is called even without a page, and then receives null as the parent.
			parentAction?.Invoke(this, JobPage);
			HpglSetting?.CallOnObjectGraph(initialAction, parentAction, finalAction, exclusion);
			PrintQualitySetting?.CallOnObjectGraph(initialAction, parentAction, finalAction, exclusion);
			PsSetting?.CallOnObjectGraph(initialAction, parentAction, finalAction, exclusion);
			JobPanels.CallOnItems(item =>
			{
				item.CallOnObjectGraph(initialAction, parentAction, finalAction, exclusion);
			});
			finalAction?.Invoke(this);
		}


		#region ILantavoJobDefinitionEntity

		/// <summary>
		/// All five members return the shared static lists, so overriding one in a derived class
		/// changes only that member. Both property-name variants return the same list.
		/// </summary>
		public virtual string ParentNavigationPropertyName
		{
			get { return ParentNavigationPropertyNameStatic; }
		}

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

		#endregion

		/// <summary>
		/// The parent navigation is JobPage. The non-parent names are the panels and the three
		/// optional settings.
		/// </summary>
		public static string ParentNavigationPropertyNameStatic { get; } = JobPagePropertyName;

		public static IReadOnlyList<string> NonParentNavigationPropertyNamesStatic { get; } = new List<string>() { JobPanelsPropertyName, "HpglSetting", "PrintQualitySetting", "PsSetting" };

		/// <summary>
		/// Lists every navigation path below the area, each intermediate step included, for example
		/// both 'HpglSetting' and 'HpglSetting.HpglPens'. The five filter chains repeat the same
		/// entries, so a new filter step has to be added to all five chains here and in the reduced
		/// list.
		/// </summary>
		public static IReadOnlyList<string> NonParentNavigationPropertyPathsStatic { get; } = new List<string>()
		{
			"JobPanels",
			"JobPanels.JobObjects",
			"JobPanels.JobObjects.CostTrackingData",
			"JobPanels.JobObjects.CostTrackingData.PlaneCoverages",
			"HpglSetting",
			"HpglSetting.HpglPens",
			"PrintQualitySetting",
			"PrintQualitySetting.FilterChainGray",
			"PrintQualitySetting.FilterChainGray.ColorExchange",
			"PrintQualitySetting.FilterChainGray.ColorExchange.ColorExchanges",
			"PrintQualitySetting.FilterChainGray.GreyCorrection",
			"PrintQualitySetting.FilterChainGray.GreyCorrection.GreyCorrections",
			"PrintQualitySetting.FilterChainGray.ModifyMonochrome",
			"PrintQualitySetting.FilterChainGray.SnapGrey",
			"PrintQualitySetting.FilterChainGray.SnapBlackWhite",
			"PrintQualitySetting.FilterChainGray.AutoThreshold",
			"PrintQualitySetting.FilterChainGray.GammaAdjust",
			"PrintQualitySetting.FilterChainGray.BlackWhitePoint",
			"PrintQualitySetting.FilterChainGray.SharpSmooth",
			"PrintQualitySetting.FilterChainBlack",
			"PrintQualitySetting.FilterChainBlack.ColorExchange",
			"PrintQualitySetting.FilterChainBlack.ColorExchange.ColorExchanges",
			"PrintQualitySetting.FilterChainBlack.GreyCorrection",
			"PrintQualitySetting.FilterChainBlack.GreyCorrection.GreyCorrections",
			"PrintQualitySetting.FilterChainBlack.ModifyMonochrome",
			"PrintQualitySetting.FilterChainBlack.SnapGrey",
			"PrintQualitySetting.FilterChainBlack.SnapBlackWhite",
			"PrintQualitySetting.FilterChainBlack.AutoThreshold",
			"PrintQualitySetting.FilterChainBlack.GammaAdjust",
			"PrintQualitySetting.FilterChainBlack.BlackWhitePoint",
			"PrintQualitySetting.FilterChainBlack.SharpSmooth",
			"PrintQualitySetting.FilterChainRgb",
			"PrintQualitySetting.FilterChainRgb.ColorExchange",
			"PrintQualitySetting.FilterChainRgb.ColorExchange.ColorExchanges",
			"PrintQualitySetting.FilterChainRgb.GreyCorrection",
			"PrintQualitySetting.FilterChainRgb.GreyCorrection.GreyCorrections",
			"PrintQualitySetting.FilterChainRgb.ModifyMonochrome",
			"PrintQualitySetting.FilterChainRgb.SnapGrey",
			"PrintQualitySetting.FilterChainRgb.SnapBlackWhite",
			"PrintQualitySetting.FilterChainRgb.AutoThreshold",
			"PrintQualitySetting.FilterChainRgb.GammaAdjust",
			"PrintQualitySetting.FilterChainRgb.BlackWhitePoint",
			"PrintQualitySetting.FilterChainRgb.SharpSmooth",
			"PrintQualitySetting.FilterChainCmyk",
			"PrintQualitySetting.FilterChainCmyk.ColorExchange",
			"PrintQualitySetting.FilterChainCmyk.ColorExchange.ColorExchanges",
			"PrintQualitySetting.FilterChainCmyk.GreyCorrection",
			"PrintQualitySetting.FilterChainCmyk.GreyCorrection.GreyCorrections",
			"PrintQualitySetting.FilterChainCmyk.ModifyMonochrome",
			"PrintQualitySetting.FilterChainCmyk.SnapGrey",
			"PrintQualitySetting.FilterChainCmyk.SnapBlackWhite",
			"PrintQualitySetting.FilterChainCmyk.AutoThreshold",
			"PrintQualitySetting.FilterChainCmyk.GammaAdjust",
			"PrintQualitySetting.FilterChainCmyk.BlackWhitePoint",
			"PrintQualitySetting.FilterChainCmyk.SharpSmooth",
			"PrintQualitySetting.FilterChainLab",
			"PrintQualitySetting.FilterChainLab.ColorExchange",
			"PrintQualitySetting.FilterChainLab.ColorExchange.ColorExchanges",
			"PrintQualitySetting.FilterChainLab.GreyCorrection",
			"PrintQualitySetting.FilterChainLab.GreyCorrection.GreyCorrections",
			"PrintQualitySetting.FilterChainLab.ModifyMonochrome",
			"PrintQualitySetting.FilterChainLab.SnapGrey",
			"PrintQualitySetting.FilterChainLab.SnapBlackWhite",
			"PrintQualitySetting.FilterChainLab.AutoThreshold",
			"PrintQualitySetting.FilterChainLab.GammaAdjust",
			"PrintQualitySetting.FilterChainLab.BlackWhitePoint",
			"PrintQualitySetting.FilterChainLab.SharpSmooth",
			"PsSetting"
		};

		/// <summary>
		/// Holds only those full paths that no other path extends, that is, the leaves.
		/// 'HpglSetting' is left out because 'HpglSetting.HpglPens' exists, while 'PsSetting' stays
		/// because nothing goes deeper. Keep this list derived from the full list in the same way
		/// whenever either one changes.
		/// </summary>
		public static IReadOnlyList<string> NonParentNavigationPropertyPathsReducedStatic { get; } = new List<string>()
		{
			"JobPanels.JobObjects.CostTrackingData.PlaneCoverages",
			"HpglSetting.HpglPens",
			"PrintQualitySetting.FilterChainGray.ColorExchange.ColorExchanges",
			"PrintQualitySetting.FilterChainGray.GreyCorrection.GreyCorrections",
			"PrintQualitySetting.FilterChainGray.ModifyMonochrome",
			"PrintQualitySetting.FilterChainGray.SnapGrey",
			"PrintQualitySetting.FilterChainGray.SnapBlackWhite",
			"PrintQualitySetting.FilterChainGray.AutoThreshold",
			"PrintQualitySetting.FilterChainGray.GammaAdjust",
			"PrintQualitySetting.FilterChainGray.BlackWhitePoint",
			"PrintQualitySetting.FilterChainGray.SharpSmooth",
			"PrintQualitySetting.FilterChainBlack.ColorExchange.ColorExchanges",
			"PrintQualitySetting.FilterChainBlack.GreyCorrection.GreyCorrections",
			"PrintQualitySetting.FilterChainBlack.ModifyMonochrome",
			"PrintQualitySetting.FilterChainBlack.SnapGrey",
			"PrintQualitySetting.FilterChainBlack.SnapBlackWhite",
			"PrintQualitySetting.FilterChainBlack.AutoThreshold",
			"PrintQualitySetting.FilterChainBlack.GammaAdjust",
			"PrintQualitySetting.FilterChainBlack.BlackWhitePoint",
			"PrintQualitySetting.FilterChainBlack.SharpSmooth",
			"PrintQualitySetting.FilterChainRgb.ColorExchange.ColorExchanges",
			"PrintQualitySetting.FilterChainRgb.GreyCorrection.GreyCorrections",
			"PrintQualitySetting.FilterChainRgb.ModifyMonochrome",
			"PrintQualitySetting.FilterChainRgb.SnapGrey",
			"PrintQualitySetting.FilterChainRgb.SnapBlackWhite",
			"PrintQualitySetting.FilterChainRgb.AutoThreshold",
			"PrintQualitySetting.FilterChainRgb.GammaAdjust",
			"PrintQualitySetting.FilterChainRgb.BlackWhitePoint",
			"PrintQualitySetting.FilterChainRgb.SharpSmooth",
			"PrintQualitySetting.FilterChainCmyk.ColorExchange.ColorExchanges",
			"PrintQualitySetting.FilterChainCmyk.GreyCorrection.GreyCorrections",
			"PrintQualitySetting.FilterChainCmyk.ModifyMonochrome",
			"PrintQualitySetting.FilterChainCmyk.SnapGrey",
			"PrintQualitySetting.FilterChainCmyk.SnapBlackWhite",
			"PrintQualitySetting.FilterChainCmyk.AutoThreshold",
			"PrintQualitySetting.FilterChainCmyk.GammaAdjust",
			"PrintQualitySetting.FilterChainCmyk.BlackWhitePoint",
			"PrintQualitySetting.FilterChainCmyk.SharpSmooth",
			"PrintQualitySetting.FilterChainLab.ColorExchange.ColorExchanges",
			"PrintQualitySetting.FilterChainLab.GreyCorrection.GreyCorrections",
			"PrintQualitySetting.FilterChainLab.ModifyMonochrome",
			"PrintQualitySetting.FilterChainLab.SnapGrey",
			"PrintQualitySetting.FilterChainLab.SnapBlackWhite",
			"PrintQualitySetting.FilterChainLab.AutoThreshold",
			"PrintQualitySetting.FilterChainLab.GammaAdjust",
			"PrintQualitySetting.FilterChainLab.BlackWhitePoint",
			"PrintQualitySetting.FilterChainLab.SharpSmooth",
			"PsSetting"
		};
	}
}
