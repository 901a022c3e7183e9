/*
 * Turns a job area's page, rectangle, target and settings into an effective scaling and placement,
 * and keeps the area's validation checks in step with the result. Changes to the area, to its
 * finishing folding, to its page dimension and to the margin-clipping check's Enabled flag all
 * lead to CalculateEffectiveScalingPlacement(false). Unless the new job item workflow is active,
 * that method lets only one run proceed at a time and calls
 * CalculateEffectiveScalingPlacementInternal. For job types other than the printable and Windows
 * ones, the internal method feeds a lazily built scaling-placement provider. It skips the work
 * when the backup snapshot reports no changed input, and otherwise copies the provider's results
 * into EffectiveScalingPlacement and writes derived factors, sizes and page ids back into
 * ScalingSetting and PlacementSetting. Handlers are attached in
 * SubscribeAdditionalChildrenRelatedEvents and detached in Cleanup.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Threading;

using De.Lantavo.Common;
using De.Lantavo.Common.Model;

namespace De.Lantavo.Common.Model
{
	[DataContract(IsReference = true)]
	[KnownType(typeof(LantavoJobPanel))]
	[KnownType(typeof(LantavoJobPage))]
	[KnownType(typeof(LantavoHpglSetting))]
	[KnownType(typeof(LantavoPrintQualitySetting))]
	[KnownType(typeof(LantavoPsSetting))]
	public partial class LantavoJobArea : LantavoUnitaryJobPropertiesBase, ILantavoJobCreationListItem, ILantavoParentChildren<ILantavoJobCreationListItem, ILantavoJobCreationListItem>, INotifyPropertyChanged, ILantavoCleanup, ILantavoJobDefinitionEntity<LantavoJobArea>
	{
		/// <summary>
		/// Snapshot of the provider inputs from the last calculation. It is created on first use
		/// and compared with the new inputs before each calculation.
		/// </summary>
		private LantavoJobArea.LantavoScalingPlacementBackup _scalingPlacementBackup = null;

		/// <summary>
		/// Built on first access, and only once Providers offers a page size provider. Until then
		/// the getter returns null and the calculation leaves the results alone.
		/// </summary>
		private LantavoScalingPlacementSuperProvider _scalingPlacementSuperProvider = null;

		private LantavoBlockGuard _restoreMediaBlockGuard = null;

		/// <summary>
		/// This field and _resolvedMediaMismatch carry state between RestoreMediaIdentifier calls:
		/// the media chosen in place of one the target did not offer, and whether the area still
		/// uses such a substitute.
		/// </summary>
		private LantavoMediaIdentifier _resolvedMediaIdentifier = null;

		private bool _resolvedMediaMismatch = false;

		/// <summary>
		/// Also kept in a field, besides its place in JobValidations, so Cleanup can detach the
		/// Enabled handler from it.
		/// </summary>
		private LantavoSimpleCheckClippingInPrinterMargins _simpleCheckClippingInPrinterMargins = null;

		/// <summary>
		/// Falls back to 0 when the page, file or item is missing, so an area without a job item
		/// has no job type flags set.
		/// </summary>
		private LantavoJobTypes JobType
		{
			get { return JobPage?.JobFile?.JobItem?.JobType ?? 0; }
		}

		private LantavoJobArea.LantavoScalingPlacementBackup ScalingPlacementBackup
		{
			get
			{
				if (_scalingPlacementBackup == null)
				{
					_scalingPlacementBackup = new LantavoJobArea.LantavoScalingPlacementBackup();
				}

				return _scalingPlacementBackup;
			}
		}

		private LantavoScalingPlacementSuperProvider ScalingPlacementProvider
		{
			get
			{
				if (_scalingPlacementSuperProvider == null)
				{
					if (Providers?.PageSizeProvider != null)
					{
						// The tolerance comes from the workflow setting's roll width tolerance, or
						// from DefaultSizingThresholdInMM (1 mm) when any link in that chain is
						// null. The size, inked rectangle and printer border start empty and are
						// filled in place by the calculation.
						_scalingPlacementSuperProvider = (new LantavoScalingPlacementSuperProvider(Providers.PageSizeProvider, LantavoReferenceRectangleSelector.Printable)
						{
							SizingThresholdInMM = Providers?.WorkflowSettingProvider?.WorkflowSetting?.RollWidthTolerance ?? LantavoJobArea.DefaultSizingThresholdInMM,
							OriginalSize = new LantavoMillimeterSize(),
							InkedRectangle = new LantavoMillimeterRectangle(),
							CurrentPrinterBorder = new LantavoMillimeterBorder(),
						});

					}
					else
					{
						LantavoTracer.TraceWarning("PageSizeProvider is null");
					}
				}

				return _scalingPlacementSuperProvider;
			}
		}

		private LantavoBlockGuard RestoreMediaBlockGuard
		{
			get { return _restoreMediaBlockGuard ?? (_restoreMediaBlockGuard = new LantavoBlockGuard()); }
		}

		public LantavoMillimeterSize SelectedPageSize
		{
			get
			{
				// Returns the inked area's size when the page uses the inked area and that area is
				// non-zero. Otherwise it returns the full page size, and null when there are no
				// page details. Reading it can request extended file details, because a zero inked
				// area is what makes RequestExtendedFileDetailsIfNeeded ask for them.
				if (JobPage?.PageDetail != null)
				{
					if (JobPage.IsInkedArea)
					{
						RequestExtendedFileDetailsIfNeeded();

						if (JobPage.PageDetail.InkedArea.Area > 0)
						{
							return JobPage.PageDetail.InkedArea.Size;
						}
						else
						{
							return JobPage.PageDetail.Size;
						}
					}
					else
					{
						return JobPage.PageDetail.Size;
					}
				}

				return null;
			}
		}

		#region ILantavoJobCreationListItem

		/// <summary>
		/// In the job creation list tree, the area's parent is its page and its children are its
		/// panels.
		/// </summary>
		public override ILantavoJobCreationListItem Parent
		{
			get { return JobPage; }
		}

		protected override string ActualParentPropertyName
		{
			get { return JobPagePropertyName; }
		}

		public override IEnumerable<ILantavoJobCreationListItem> Children
		{
			get { return JobPanels; }
		}

		protected override string ActualChildrenPropertyName
		{
			get { return JobPanelsPropertyName; }
		}

		#endregion

		#region Old Members

		private object _jobValidationsLock = null;

		private object JobValidationsLock
		{
			get { return _jobValidationsLock ?? (_jobValidationsLock = new object()); }
		}

		private LantavoSimpleCheckCollection _jobValidations = null;

		public LantavoSimpleCheckCollection JobValidations
		{
			get
			{
				// Checked both outside and inside the lock, so the six checks are created once
				// even when several threads read this at first use. Only the margin-clipping check
				// is subscribed, so toggling its Enabled flag starts a recalculation.
				if (_jobValidations == null)
				{
					lock (JobValidationsLock)
					{
						if (_jobValidations == null)
						{
							_simpleCheckClippingInPrinterMargins = LantavoSimpleCheckFactory.CreateSimpleCheckClippingInPrinterMargins();
							_simpleCheckClippingInPrinterMargins.PropertyChanged += SimpleCheckBase_PropertyChanged;

							_jobValidations = new LantavoSimpleCheckCollection()
							{
								_simpleCheckClippingInPrinterMargins,
								LantavoSimpleCheckFactory.CreateSimpleCheckImageClipping(),
								LantavoSimpleCheckFactory.CreateSimpleCheckPageClipping(),
								LantavoSimpleCheckFactory.CreateSimpleCheckPaperRollSheetSizeNotLoaded(),
								LantavoSimpleCheckFactory.CreateSimpleCheckPaperTypeNotLoaded(),
								LantavoSimpleCheckFactory.CreateSimpleCheckMediaFixed()
							};
						}
					}
				}

				return _jobValidations;
			}
		}

		public const double DefaultSizingThresholdInMM = 1;

		/// <summary>
		/// These static switches apply to all job areas and are read during the calculation.
		/// KeepOversizedPrints stops a fixed factor from being lowered, and the image length pair
		/// drives the oversized clipping checks.
		/// </summary>
		public static bool KeepOversizedPrints { get; set; }

		public static double MaximumImageLength { get; set; }

		public static LantavoMaximumImageLengthBehavior MaximumImageLengthBehavior { get; set; }

		public const string IsPlaceholderItemPropertyName = "IsPlaceholderItem";

		private bool _isPlaceholderItem = false;

		public bool IsPlaceholderItem
		{
			get { return _isPlaceholderItem; }
			private set
			{
				if (_isPlaceholderItem != value)
				{
					_isPlaceholderItem = value;
					RaisePropertyChanged(IsPlaceholderItemPropertyName);
				}
			}
		}

		protected override void InitializeAdditionalPropertiesAndFields()
		{
			base.InitializeAdditionalPropertiesAndFields();
		}

		/// <summary>
		/// Listens to its own changes, to Finishing and to the current page; a page assigned later
		/// is picked up in Data_PropertyChanged. Cleanup removes these same handlers.
		/// </summary>
		protected override void SubscribeAdditionalChildrenRelatedEvents()
		{
			base.SubscribeAdditionalChildrenRelatedEvents();

			PropertyChanged += Data_PropertyChanged;
			Finishing.PropertyChanged += Finishing_PropertyChanged;

			if (JobPage != null)
			{
				JobPage.PropertyChanged += JobPage_PropertyChanged;
			}
		}

		protected override void OnPropertyChanged(string propertyName)
		{
			RaisePropertyChanged(propertyName);
		}

		public const string SelectedPageSizePropertyName = "SelectedPageSize";

		/// <summary>
		/// The relative Rectangle is converted against SelectedPageSize. When that size is the
		/// inked area, the result is moved by the inked area's position so it is expressed on the
		/// whole page. Null when SelectedPageSize is null.
		/// </summary>
		public LantavoMillimeterRectangle AbsoluteRectangle
		{
			get
			{
				if (SelectedPageSize != null)
				{
					LantavoMillimeterRectangle result = Rectangle.ToMillimeterRectangle(SelectedPageSize);

					if (JobPage.IsInkedArea && JobPage.PageDetail.InkedArea.Area > 0)
					{
						result.Position.Move(JobPage.PageDetail.InkedArea.Position);
					}

					return result;
				}
				else
				{
					return null;
				}
			}
		}

		/// <summary>
		/// Covers the whole selected area at the origin and is moved by the inked-area position
		/// just like AbsoluteRectangle, so both share one coordinate frame.
		/// </summary>
		public LantavoMillimeterRectangle SourceRectangle
		{
			get
			{
				if (SelectedPageSize != null)
				{
					LantavoMillimeterRectangle result = new LantavoMillimeterRectangle(new LantavoMillimeterPosition(), SelectedPageSize);

					if (JobPage.IsInkedArea && JobPage.PageDetail.InkedArea.Area > 0)
					{
						result.Position.Move(JobPage.PageDetail.InkedArea.Position);
					}

					return result;
				}
				else
				{
					return null;
				}
			}
		}

		/// <summary>
		/// Maps Rectangle into fractions of the full page. Example: a page of 200 x 400 with an
		/// inked area at left 20, top 40, size 100 x 200 gives a base of 0.1, 0.2, 0.5, 0.5. A
		/// Rectangle of 0.5, 0, 0.5, 1 then yields left 0.1 + 0.5 * 0.5 = 0.35, top 0.2, width 0.25
		/// and height 0.5. Without a usable inked area the base is 0, 0, 1, 1.
		/// </summary>
		public LantavoRelativeRectangle EffectiveRectangle
		{
			get
			{
				if ((JobPage != null) && (JobPage.PageDetail != null))
				{
					LantavoMillimeterSize pageSize = JobPage.PageDetail.Size;

					LantavoRelativeRectangle result = new LantavoRelativeRectangle(0d, 0d, 1d, 1d);
					if (JobPage.IsInkedArea && JobPage.PageDetail.InkedArea.Area > 0)
					{
						result.Position.Left = JobPage.PageDetail.InkedArea.Left / pageSize.Width;
						result.Position.Top = JobPage.PageDetail.InkedArea.Top / pageSize.Height;
						result.Size.Width = JobPage.PageDetail.InkedArea.Size.Width / pageSize.Width;
						result.Size.Height = JobPage.PageDetail.InkedArea.Size.Height / pageSize.Height;
					}
					// Position is updated before size because it is scaled by the base size, which
					// the next two lines overwrite.
					result.Position.Left += (Rectangle.Position.Left * result.Size.Width);
					result.Position.Top += (Rectangle.Position.Top * result.Size.Height);
					result.Size.Width = (result.Size.Width * Rectangle.Size.Width);
					result.Size.Height = (result.Size.Height * Rectangle.Size.Height);

					return result;
				}
				else
				{
					return null;
				}
			}
		}

		/// <summary>
		/// Shrinks AbsoluteRectangle by the output crop border, converted back into input
		/// coordinates. Example: a converted border of left 5, right 5, top 0 and bottom 10 moves
		/// the left edge by 5 and reduces the width by 10 and the height by 10.
		/// </summary>
		public LantavoMillimeterRectangle EffectiveAbsoluteRectangle
		{
			get
			{
				LantavoMillimeterRectangle result = AbsoluteRectangle;

				if (result != null)
				{
					LantavoMillimeterBorder borderAdjustments = LantavoScalingPlacementSuperProvider.CreateInputBorderFromOutputBorder(EffectiveScalingPlacement.OutputCropBorder, EffectiveScalingPlacement.ScalingFactor, EffectiveScalingPlacement.OutputRotation, Mirroring);

					result.Position.Left += borderAdjustments.Left;
					result.Position.Top += borderAdjustments.Top;
					result.Size.Width -= (borderAdjustments.Left + borderAdjustments.Right);
					result.Size.Height -= (borderAdjustments.Top + borderAdjustments.Bottom);
				}

				return result;
			}
		}

		/// <summary>
		/// Checks MediaIdentifier against the media the target offers. For non-Windows jobs it also
		/// sets the media-fixed check: Info when the current media is not offered or a substitute
		/// is still in use, Ok otherwise. A null offer list leaves everything unchanged. With an
		/// empty list or no current identifier, MediaIdentifier is replaced by the first offer's
		/// identifier, or by null.
		/// </summary>
		public void RestoreMediaIdentifier()
		{
			IEnumerable<LantavoMediaInfoSubset> valueSet = LantavoJobItemHelperStatic.CalculateUnitaryMediaInfoSubsets(TargetId, Providers.MediaInfoSubsetProvider);

			if (valueSet == null)
			{
				return;
			}
			else
			{
				if ((valueSet.Count() > 0) && (MediaIdentifier != null))
				{
					// A match is an offered media that is the same media as the current
					// identifier; null means the current media is not offered.
					LantavoMediaInfoSubset resolvedValue = valueSet.FirstOrDefault(x => x.Identifier.IsSameMedia(MediaIdentifier));

					// MediaFixed

					if (!JobType.HasAny(LantavoJobTypes.Windows))
					{
						LantavoSimpleCheckBase mediaFixedSimpleCheck = JobValidations.GetValue(typeof(LantavoSimpleCheckMediaFixed));
						if (mediaFixedSimpleCheck != null)
						{
							if (resolvedValue == null)
							{
								_resolvedMediaMismatch = true;
								mediaFixedSimpleCheck.ResultBase = LantavoSimpleCheckResult.Info;
							}
							else
							{
								// After an earlier substitution, the mismatch persists only while
								// the current media still equals the remembered substitute. Once
								// the media differs from it and is offered, the substitute is
								// forgotten and the check turns Ok.
								if (_resolvedMediaMismatch)
								{
									_resolvedMediaMismatch = MediaIdentifier.IsSameMedia(_resolvedMediaIdentifier);

									if (_resolvedMediaMismatch == true)
									{
										mediaFixedSimpleCheck.ResultBase = LantavoSimpleCheckResult.Info;
									}
									else
									{
										_resolvedMediaIdentifier = null;
										mediaFixedSimpleCheck.ResultBase = LantavoSimpleCheckResult.Ok;
									}
								}
								else
								{
									mediaFixedSimpleCheck.ResultBase = LantavoSimpleCheckResult.Ok;
								}
							}
						}
					}

					// MediaIdentifier

					if (resolvedValue == null)
					{
						// Without a match the first offer becomes the media. It is stored as the
						// substitute before MediaIdentifier is updated, so the next call can
						// compare against it.
						LantavoMediaInfoSubset newIdentifier = valueSet.FirstOrDefault();

						if (newIdentifier?.Identifier != null)
						{
							_resolvedMediaIdentifier = new LantavoMediaIdentifier();
							_resolvedMediaIdentifier.CopyContentFrom(newIdentifier.Identifier);

							_resolvedMediaMismatch = true;
							MediaIdentifier.UpdateComplexFrom(newIdentifier.Identifier);
						}
					}
					else
					{
						MediaIdentifier.UpdateComplexFrom(resolvedValue.Identifier);
					}
				}
				else
				{
					LantavoMediaInfoSubset firstValue = valueSet.FirstOrDefault();

					MediaIdentifier = firstValue?.Identifier;
				}
			}
		}

		/// <summary>
		/// Panels are initialized before the area itself.
		/// </summary>
		public void InitializeManuallyRecursively()
		{
			InitializeManuallyRecursively(new StreamingContext());
		}

		public void InitializeManuallyRecursively(StreamingContext context)
		{
			foreach (LantavoJobPanel jobPanel in JobPanels)
			{
				jobPanel.InitializeManuallyRecursively(context);
			}

			InitializeManually(context);
		}

		public virtual void InitializeManually(StreamingContext context)
		{
			AdditionalDeserializedMethod(context);
		}

		public IEnumerable<LantavoJobObject> AllJobObjects()
		{
			// Lazily flattens the objects of every panel in panel order.
			return JobPanels.SelectMany(x => x.JobObjects);
		}

		public void CalculateEffectiveScalingPlacement(bool enforce)
		{
			if ((Providers == null) || (!Providers.UseNewJobItemWorkflow))
			{
				try
				{
					// The counter lets only the outermost call compute. A handler that re-enters
					// during the run, or a concurrent call, raises the counter above 1 and only
					// traces. The finally block undoes every increment, including those of skipped
					// calls. Example: the outer call goes from 0 to 1 and runs; a nested call goes
					// from 1 to 2, skips, and returns the counter to 1; the outer call ends at 0.
					if (Interlocked.Increment(ref _calculateEffectiveScalingPlacementCallCounter) == 1)
					{
						CalculateEffectiveScalingPlacementInternal(enforce);
					}
					else
					{
						LantavoTracer.TraceInfo("Could not call 'CalculateEffectiveScalingPlacementInternal()'!!");
					}
				}
				finally
				{
					Interlocked.Decrement(ref _calculateEffectiveScalingPlacementCallCounter);
				}
			}
		}

		private int _calculateEffectiveScalingPlacementCallCounter = 0;

		/// <summary>
		/// Unlike CalculateEffectiveScalingPlacement, this ignores the workflow switch. It repeats
		/// the calculation while a pass still changes ScalingSetting or PlacementSetting by value
		/// (Ids ignored), for at most five passes. The warning depends only on the pass count, so
		/// it is written whenever a fifth pass ran.
		/// </summary>
		public void CalculateEffectiveScalingPlacement2(bool enforce)
		{
			try
			{
				if (Interlocked.Increment(ref _calculateEffectiveScalingPlacementCallCounter) == 1)
				{
					bool controlNeeded = false;
					int controlCount = 0;

					do
					{
						controlCount++;

						LantavoScalingSetting scalingSettingControl = new LantavoScalingSetting(ScalingSetting);
						LantavoPlacementSetting placementSettingControl = new LantavoPlacementSetting(PlacementSetting);

						CalculateEffectiveScalingPlacementInternal(enforce);

						controlNeeded = (!placementSettingControl.ValueEquals(PlacementSetting, true) || !scalingSettingControl.ValueEquals(ScalingSetting, true));
					}
					while (controlNeeded && (controlCount < 5));

					if (controlCount >= 5)
					{
						LantavoTracer.TraceWarning("Stopped scaling placement recalculation to avoid an endless loop");
					}
				}
				else
				{
					LantavoTracer.TraceInfo("Could not call 'CalculateEffectiveScalingPlacementInternal()'!!");
				}
			}
			finally
			{
				Interlocked.Decrement(ref _calculateEffectiveScalingPlacementCallCounter);
			}
		}

		private void CalculateEffectiveScalingPlacementInternal(bool enforce)
		{
			// Printable and Windows job types skip the provider. They get factor 1, a rotation
			// from UserRotation (None for enhanced Windows), and an output size equal to the
			// selected size scaled by the relative Rectangle.Size.
			if (JobType.HasAny(LantavoJobTypes.Printable | LantavoJobTypes.Windows | LantavoJobTypes.EnhancedWindows))
			{
				EffectiveScalingPlacement.IsOversized = false;

				if (JobType.HasAny(LantavoJobTypes.EnhancedWindows))
				{
					EffectiveScalingPlacement.OutputRotation = LantavoRotation.None;
				}
				else
				{
					EffectiveScalingPlacement.OutputRotation = UserRotation;
				}

				EffectiveScalingPlacement.ScalingFactor = 1;
				if (SelectedPageSize != null)
				{
					EffectiveScalingPlacement.OutputImageSize = new LantavoMillimeterSize(SelectedPageSize);
				}

				LantavoMillimeterSize finalImageSize = new LantavoMillimeterSize(EffectiveScalingPlacement.OutputImageSize);
				finalImageSize.ApplyRelativeSize(Rectangle.Size);
				EffectiveScalingPlacement.OutputImageSize = finalImageSize;
			}
			else if (ScalingPlacementProvider != null)
			{
				// ScalingSetting is shared by reference, but PlacementSetting is copied, because
				// the paneling branch below changes the provider's placement setting and must not
				// touch the area's own.
				ScalingPlacementProvider.ScalingSetting = ScalingSetting;
				ScalingPlacementProvider.PlacementSetting = new LantavoPlacementSetting(PlacementSetting);

				LantavoMillimeterSize selectedPageSize = SelectedPageSize;
				if (selectedPageSize != null)
				{
					if ((selectedPageSize.Width > 0) || (selectedPageSize.Height > 0))
					{
						// The original size in millimetres is the selected size scaled by the
						// rectangle and rounded to 0.1 mm; for example 297 * 0.3333 = 98.99
						// becomes 99.0.
						ScalingPlacementProvider.OriginalSize.Width = UnitaryRoundAbsolutes(selectedPageSize.Width * Rectangle.Size.Width);
						ScalingPlacementProvider.OriginalSize.Height = UnitaryRoundAbsolutes(selectedPageSize.Height * Rectangle.Size.Height);

						// When the selected size already is the inked area, the inked rectangle is
						// the whole original size at the origin. Otherwise, with application-side
						// validation for non-Windows jobs, it starts as the absolute rectangle. It
						// is then cut to the page's inked area while the margin-clipping check is
						// enabled, and moved back relative to the area's own position.
						if (JobPage.IsInkedArea)
						{
							ScalingPlacementProvider.InkedRectangle.Position.Reset();
							ScalingPlacementProvider.InkedRectangle.Size.CopyContent(ScalingPlacementProvider.OriginalSize);
						}
						else
						{
							if (LantavoServerSetting.ApplicationDoesJobValidation && !JobType.HasAny(LantavoJobTypes.Windows))
							{
								ScalingPlacementProvider.InkedRectangle.CopyContent(AbsoluteRectangle);

								LantavoSimpleCheckBase simpleCheck = JobValidations.GetValue(typeof(LantavoSimpleCheckClippingInPrinterMargins));
								if ((simpleCheck != null) && simpleCheck.Enabled)
								{
									RequestExtendedFileDetailsIfNeeded();

									ScalingPlacementProvider.InkedRectangle.Intersect(JobPage.PageDetail.InkedArea);
								}

								ScalingPlacementProvider.InkedRectangle.MoveBack(AbsoluteRectangle.Position);
							}
						}

						// These are the target's defaults for anchor roll and auto-rotation.
						// DeterminePrinterPlacement supplies Default values when no target
						// provider exists.
						LantavoPlacement printerPlacement = DeterminePrinterPlacement();
						if (printerPlacement != null)
						{
							ScalingPlacementProvider.CurrentDefaultAnchorRoll = printerPlacement.AnchorRoll;
							ScalingPlacementProvider.CurrentAutorotation = printerPlacement.AutoRotation;
						}

						// With no media sizes for the requested feeder nothing below runs, so
						// EffectiveScalingPlacement and the checks keep their previous values.
						ScalingPlacementProvider.ClearCurrentMediaSizes();
						IEnumerable<LantavoMillimeterSizePlain> mediaSizeList = DetermineMediaSizes();
						if (mediaSizeList.Any())
						{
							ReplaceCurrentMediaSizes(mediaSizeList);
							ScalingPlacementProvider.CurrentPrinterBorder = DeterminePrinterBorder(PlacementSetting.DoCropOnPrinterMargins ? LantavoMarginType.Printable : LantavoMarginType.Overall);
							ScalingPlacementProvider.CurrentRotation = UserRotation;
							// With horizontal paneling on, a Left rotation is not passed on,
							// cropping on printer margins is off and the overall placement mode is
							// forced. The area's anchor roll is kept only if its own mode is
							// already Overall; otherwise Center is used.
							if (PanelSetting.HorizontalPanelMode != LantavoPanelMode.Off)
							{
								if (UserRotation == LantavoRotation.Left)
								{
									ScalingPlacementProvider.CurrentRotation = LantavoRotation.None;
								}

								ScalingPlacementProvider.PlacementSetting.DoCropOnPrinterMargins = false;
								ScalingPlacementProvider.PlacementSetting.PlacementMode = LantavoPlacementMode.Overall;
								ScalingPlacementProvider.PlacementSetting.AnchorRoll = (PlacementSetting.PlacementMode == LantavoPlacementMode.Overall) ? PlacementSetting.AnchorRoll : LantavoAnchorRoll.Center;
							}
							ScalingPlacementProvider.CurrentMirroring = Mirroring;
							ScalingPlacementProvider.FoldingPreset = Finishing.Folding;
							ScalingPlacementProvider.LegendLocation = LantavoCorner.None;
							if (JobPage?.PageDetail != null)
							{
								ScalingPlacementProvider.LegendLocation = JobPage.PageDetail.LegendLocation;
								// Inherit is passed on as None. When the folding preset uses the
								// legend position, extended file details are requested so a later
								// run can use the real location.
								if (ScalingPlacementProvider.LegendLocation == LantavoCorner.Inherit)
								{
									ScalingPlacementProvider.LegendLocation = LantavoCorner.None;
									if ((ScalingPlacementProvider.FoldingPreset != null) && ScalingPlacementProvider.FoldingPreset.DoFolding && ScalingPlacementProvider.FoldingPreset.UseLegendPosition)
									{
										RequestExtendedFileDetailsIfNeeded();
									}
								}
							}

							// States that IsValid rejects, such as a CurrentRotation of Left or
							// Right, skip the whole calculation. Updating the backup doubles as
							// change detection: DoCalculate runs only for a changed input or when
							// enforce is set.
							if (LantavoScalingPlacementBackup.IsValid(ScalingPlacementProvider, PanelSetting))
							{
								bool calculate = ScalingPlacementBackup.UpdateBackup(ScalingPlacementProvider, PanelSetting);
								if (calculate || enforce)
								{
									double? resultingScalingFactor = null;

									ScalingPlacementProvider.DoCalculate(LantavoRotation.Undefined);
									bool oversized = !ScalingPlacementProvider.OutputPrintable;

									// If the result does not fit, a fit-to-media factor is worked
									// out against the possible sizes for the requested media size
									// id, widest first. When any of those sizes is taller than
									// 90000, only those are offered. Then the area's own scaling
									// and the full list are restored and calculated again; if that
									// run is printable, the oversized state is dropped.
									if (!ScalingPlacementProvider.OutputPrintable)
									{
										List<LantavoMillimeterSizePlain> possibleMediaSizes = DeterminePossibleMediaSizes(RequestedFeederMediaSizeId).ToList();

										if (possibleMediaSizes.OrderByDescending(y => y.Width).FirstOrDefault() != null)
										{
											ScalingPlacementProvider.ScalingSetting = new LantavoScalingSetting(ScalingSetting)
											{
												ScaleBy = LantavoScaleBy.FitToMedia
											};

											IEnumerable<LantavoMillimeterSizePlain> orderedByDescending = possibleMediaSizes.OrderByDescending(y => y.Width).ToList();
											if (orderedByDescending.Any(x => (x.Height > 90000)))
											{
												ReplaceCurrentMediaSizes(orderedByDescending.Where(x => (x.Height > 90000)));
											}
											else
											{
												ReplaceCurrentMediaSizes(orderedByDescending);
											}

											if (LantavoScalingPlacementBackup.IsValid(ScalingPlacementProvider, PanelSetting))
											{
												ScalingPlacementProvider.DoCalculate(LantavoRotation.Undefined);
												resultingScalingFactor = ScalingPlacementProvider.EffectiveScalingFactor;
											}

											ScalingPlacementProvider.ScalingSetting = ScalingSetting;
											ReplaceCurrentMediaSizes(possibleMediaSizes.OrderByDescending(y => y.Width));

											ScalingPlacementProvider.DoCalculate(LantavoRotation.Undefined);
											if (ScalingPlacementProvider.OutputPrintable)
											{
												resultingScalingFactor = null;
												oversized = false;
											}
										}
									}

									// The provider's results are copied into
									// EffectiveScalingPlacement. A null border resets the stored
									// one rather than leaving old values in it.
									EffectiveScalingPlacement.ScalingFactor = ScalingPlacementProvider.EffectiveScalingFactor;
									EffectiveScalingPlacement.OutputRotation = ScalingPlacementProvider.OutputRotation;
									EffectiveScalingPlacement.OutputImageSize = (ScalingPlacementProvider.OutputPrintSize != null) ? new LantavoMillimeterSize(ScalingPlacementProvider.OutputPrintSize) : new LantavoMillimeterSize();
									if (ScalingPlacementProvider.OutputWhiteBorder != null)
									{
										EffectiveScalingPlacement.OutputWhiteBorder.CopyContent(ScalingPlacementProvider.OutputWhiteBorder);
									}
									else
									{
										EffectiveScalingPlacement.OutputWhiteBorder.Reset();
									}
									EffectiveScalingPlacement.OutputAnchorRoll = ScalingPlacementProvider.OutputAnchorRoll;
									if (ScalingPlacementProvider.OutputCropBorder != null)
									{
										EffectiveScalingPlacement.OutputCropBorder.CopyContent(ScalingPlacementProvider.OutputCropBorder);
									}
									else
									{
										EffectiveScalingPlacement.OutputCropBorder.Reset();
									}

									if (LantavoServerSetting.ApplicationDoesJobValidation && !JobType.HasAny(LantavoJobTypes.Windows))
									{
										bool imageClippingSimpleCheckOversizedResult;
										bool pageClippingSimpleCheckOversizedResult;

										// With the FixedImageSize behavior, the clipping flags
										// compare heights with MaximumImageLength. Example: an
										// output height of 1200, a bottom white border of 100 and
										// a maximum of 1100 give an image height of 1100 >= 1100
										// for image clipping. Page clipping sees a border above 0
										// and 1200 >= 1100, so both flags are set.
										if (MaximumImageLengthBehavior == LantavoMaximumImageLengthBehavior.FixedImageSize)
										{
											imageClippingSimpleCheckOversizedResult = ((EffectiveScalingPlacement.OutputImageSize.Height - EffectiveScalingPlacement.OutputWhiteBorder.Bottom) >= MaximumImageLength);
											pageClippingSimpleCheckOversizedResult = ((EffectiveScalingPlacement.OutputWhiteBorder.Bottom > 0) && (EffectiveScalingPlacement.OutputImageSize.Height >= MaximumImageLength));
										}
										else
										{
											imageClippingSimpleCheckOversizedResult = false;
											pageClippingSimpleCheckOversizedResult = false;
										}

										if (PanelSetting.HorizontalPanelMode == LantavoPanelMode.Off)
										{
											LantavoSimpleCheckBase simpleCheck = JobValidations.GetValue(typeof(LantavoSimpleCheckClippingInPrinterMargins));
											if (simpleCheck != null)
											{
												(simpleCheck as LantavoSimpleCheckClippingInPrinterMargins).UpdateLocalizedDisplayNameForPanelingIsOff();
												// With cropping on printer margins, the inked output
												// must lie inside the media rectangle minus the
												// overall printer border. A border between the two
												// with every side null or positive means nothing is
												// clipped and gives Ok.
												if (PlacementSetting.DoCropOnPrinterMargins)
												{
													LantavoMillimeterRectangle resultRectangle = new LantavoMillimeterRectangle(ScalingPlacementProvider.TotalMediaRectangle);
													resultRectangle.SubtractBorder(DeterminePrinterBorder(LantavoMarginType.Overall));

													LantavoMillimeterBorder notClippedBorder = LantavoMillimeterRectangle.CreateBorderFromRectangles(resultRectangle, ScalingPlacementProvider.OutputImageInkedRectangle);

													simpleCheck.ResultBase = ConvertFromLantavoMillimeterBorder(notClippedBorder).AreAllNullOrPositive ? LantavoSimpleCheckResult.Ok : LantavoSimpleCheckResult.Failed;
												}
												else
												{
													simpleCheck.ResultBase = ConvertFromLantavoMillimeterBorder(ScalingPlacementProvider.OutputCropInkedBorder).AreAllNullOrPositive ? LantavoSimpleCheckResult.Ok : LantavoSimpleCheckResult.Failed;
												}
											}

											simpleCheck = JobValidations.GetValue(typeof(LantavoSimpleCheckImageClipping));
											if (simpleCheck != null)
											{
												simpleCheck.ResultBase = ConvertFromLantavoMillimeterBorder(ScalingPlacementProvider.ImageToPageBorder).AreAllNullOrPositive && !imageClippingSimpleCheckOversizedResult ? LantavoSimpleCheckResult.Ok : LantavoSimpleCheckResult.Failed;
											}

											simpleCheck = JobValidations.GetValue(typeof(LantavoSimpleCheckPageClipping));
											if (simpleCheck != null)
											{
												simpleCheck.ResultBase = ConvertFromLantavoMillimeterBorder(ScalingPlacementProvider.PageToMediumBorder).AreAllNullOrPositive && !pageClippingSimpleCheckOversizedResult ? LantavoSimpleCheckResult.Ok : LantavoSimpleCheckResult.Failed;
											}

											// A null list of available sizes for the media makes
											// the paper-type check fail. The size check falls back
											// to the possible sheet sizes. It passes when no list
											// is known, or when an entry matches the output media
											// size exactly in both dimensions.
											IEnumerable<LantavoMillimeterSizePlain> availablePaperRollSizes = Providers?.TargetProvider.GetAvailableSizes(TargetId, MediaIdentifier, RequestedFeederType);
											IEnumerable<LantavoMillimeterSizePlain> possibleSheetSizes = Providers?.TargetProvider.GetPossibleSizes(TargetId, RequestedFeederType);

											simpleCheck = JobValidations.GetValue(typeof(LantavoSimpleCheckPaperRollSheetSizeNotLoaded));
											if (simpleCheck != null)
											{
												LantavoMillimeterSize selectedMediaSize = ScalingPlacementProvider.OutputMediaSize;
												IEnumerable<LantavoMillimeterSizePlain> knownMediaSizes = availablePaperRollSizes ?? possibleSheetSizes;
												simpleCheck.ResultBase = ((knownMediaSizes == null) || (knownMediaSizes.FirstOrDefault(x => ((x.Height == selectedMediaSize.Height) && (x.Width == selectedMediaSize.Width))) != null)) ? LantavoSimpleCheckResult.Ok : LantavoSimpleCheckResult.Failed;
											}

											simpleCheck = JobValidations.GetValue(typeof(LantavoSimpleCheckPaperTypeNotLoaded));
											if (simpleCheck != null)
											{
												simpleCheck.ResultBase = (availablePaperRollSizes != null) ? LantavoSimpleCheckResult.Ok : LantavoSimpleCheckResult.Failed;
											}
										}
										else
										{
											// With paneling on, margin cropping only warns, the
											// size check is always Ok, and only the length limits
											// decide the two clipping checks.
											LantavoSimpleCheckBase simpleCheck = JobValidations.GetValue(typeof(LantavoSimpleCheckClippingInPrinterMargins));
											if (simpleCheck != null)
											{
												(simpleCheck as LantavoSimpleCheckClippingInPrinterMargins).UpdateLocalizedDisplayNameForPanelingIsOn();
												if (PlacementSetting.DoCropOnPrinterMargins)
												{
													simpleCheck.ResultBase = LantavoSimpleCheckResult.Warning;
												}
												else
												{
													simpleCheck.ResultBase = LantavoSimpleCheckResult.Ok;
												}
											}

											simpleCheck = JobValidations.GetValue(typeof(LantavoSimpleCheckImageClipping));
											if (simpleCheck != null)
											{
												simpleCheck.ResultBase = !imageClippingSimpleCheckOversizedResult ? LantavoSimpleCheckResult.Ok : LantavoSimpleCheckResult.Failed;
											}

											simpleCheck = JobValidations.GetValue(typeof(LantavoSimpleCheckPageClipping));
											if (simpleCheck != null)
											{
												simpleCheck.ResultBase = !pageClippingSimpleCheckOversizedResult ? LantavoSimpleCheckResult.Ok : LantavoSimpleCheckResult.Failed;
											}

											simpleCheck = JobValidations.GetValue(typeof(LantavoSimpleCheckPaperRollSheetSizeNotLoaded));
											if (simpleCheck != null)
											{
												simpleCheck.ResultBase = LantavoSimpleCheckResult.Ok;
											}

											simpleCheck = JobValidations.GetValue(typeof(LantavoSimpleCheckPaperTypeNotLoaded));
											if (simpleCheck != null)
											{
												IEnumerable<LantavoMillimeterSizePlain> availablePaperRollSizes = Providers?.TargetProvider.GetAvailableSizes(TargetId, MediaIdentifier, RequestedFeederType);

												simpleCheck.ResultBase = (availablePaperRollSizes != null) ? LantavoSimpleCheckResult.Ok : LantavoSimpleCheckResult.Failed;
											}
										}
									}

									EffectiveScalingPlacement.OutputFoldingProgramNumber = ScalingPlacementProvider.OutputFoldingProgramNumber;
									EffectiveScalingPlacement.OutputDelayForNextPage = ScalingPlacementProvider.OutputDelayForNextPage;

									// A roll width mapping while folding switches the requested
									// feeder to Roll with the mapped media size id.
									if ((ScalingPlacementProvider.OutputRollWidthMapping != null) && ScalingPlacementProvider.FoldingPreset.DoFolding)
									{
										SetRequestedFeederTypeAndMediaSizeId(LantavoFeederType.Roll, ScalingPlacementProvider.OutputRollWidthMapping.MediaSizeId);
									}

									// Each derived scaling value is written back unless it is the
									// one the scaling mode fixes; proportional placing updates all
									// of them. Example: with ScaleBy FixedWidth, an original of
									// 200 x 100 and factor 1.5, Factor becomes 1.5 and Height 150,
									// while Width keeps the user's value. LongEdge and ShortEdge
									// come from the Width and Height just written, so this order
									// matters.
									bool isProportionalPlacing = PlacementSetting.PlacementMode == LantavoPlacementMode.Factor && ScalingSetting.DoFitToPlacementPage;

									if (!(ScalingPlacementProvider.ScalingSetting.ScaleBy == LantavoScaleBy.FixedScalingFactor) || isProportionalPlacing)
									{
										ScalingSetting.Factor = EffectiveScalingPlacement.ScalingFactor;
									}

									if (!(ScalingPlacementProvider.ScalingSetting.ScaleBy == LantavoScaleBy.FixedWidth) || isProportionalPlacing)
									{
										ScalingSetting.Width = ScalingPlacementProvider.OriginalSize.Width * EffectiveScalingPlacement.ScalingFactor;
									}

									if (!(ScalingPlacementProvider.ScalingSetting.ScaleBy == LantavoScaleBy.FixedHeight) || isProportionalPlacing)
									{
										ScalingSetting.Height = ScalingPlacementProvider.OriginalSize.Height * EffectiveScalingPlacement.ScalingFactor;
									}

									if (!(ScalingPlacementProvider.ScalingSetting.ScaleBy == LantavoScaleBy.LongestSide) || isProportionalPlacing)
									{
										ScalingSetting.LongEdge = Math.Max(ScalingSetting.Width, ScalingSetting.Height);
									}

									if (!(ScalingPlacementProvider.ScalingSetting.ScaleBy == LantavoScaleBy.ShortestSide) || isProportionalPlacing)
									{
										ScalingSetting.ShortEdge = Math.Min(ScalingSetting.Width, ScalingSetting.Height);
									}

									if (!(ScalingPlacementProvider.ScalingSetting.ScaleBy == LantavoScaleBy.FixedPageSize) || isProportionalPlacing)
									{
										// The best page size for the scaled image is looked up
										// with even set unless the orientation is Even. The
										// orientation found is stored only for orientations other
										// than Auto and Even.
										LantavoPageSizeIdOrientation idOrientation = DetermineBestFittingPageSizeId(ScalingSetting.Width, ScalingSetting.Height, LantavoOrientation.Portrait, !(ScalingSetting.PageSizeOrientation == LantavoOrientation.Even));
										ScalingSetting.PageSizeId = idOrientation.Id;
										if ((ScalingSetting.PageSizeOrientation != LantavoOrientation.Auto) && (ScalingSetting.PageSizeOrientation != LantavoOrientation.Even))
										{
											ScalingSetting.PageSizeOrientation = idOrientation.Orientation;
										}
									}

									if (PlacementSetting.PlacementMode != LantavoPlacementMode.Fixed)
									{
										// Outside Fixed mode the placement border always follows
										// the provider, and is reset when the provider has none.
										if (ScalingPlacementProvider.BorderByPlacement != null)
										{
											PlacementSetting.Border.CopyContent(ScalingPlacementProvider.BorderByPlacement);
										}
										else
										{
											PlacementSetting.Border.Reset();
										}
									}

									// Outside Factor mode the placement page size is the best fit
									// for the scaled image plus the placement border, when the
									// provider found a placement at all.
									if ((PlacementSetting.PlacementMode != LantavoPlacementMode.Factor) && (ScalingPlacementProvider.BorderByPlacement != null))
									{
										double calculatedPageSizeWidth = ScalingPlacementProvider.ImageSizeAfterSizing.Width;
										double calculatedPageSizeHeight = ScalingPlacementProvider.ImageSizeAfterSizing.Height;

										// Example: an image of 200 x 300 after sizing with a
										// placement border of width 10 and height 20 searches for
										// a page of at least 210 x 320.
										calculatedPageSizeWidth += ScalingPlacementProvider.BorderByPlacement.Width;
										calculatedPageSizeHeight += ScalingPlacementProvider.BorderByPlacement.Height;

										LantavoPageSizeIdOrientation idOrientation = DetermineBestFittingPageSizeId(calculatedPageSizeWidth, calculatedPageSizeHeight, LantavoOrientation.Portrait, !(PlacementSetting.PageSizeOrientation == LantavoOrientation.Even));
										PlacementSetting.PageSizeId = idOrientation.Id;
										if ((PlacementSetting.PageSizeOrientation != LantavoOrientation.Auto) && (PlacementSetting.PageSizeOrientation != LantavoOrientation.Even))
										{
											PlacementSetting.PageSizeOrientation = idOrientation.Orientation;
										}
									}

									// With paneling on, the area is never marked oversized and no
									// factor is lowered.
									if (PanelSetting.HorizontalPanelMode != LantavoPanelMode.Off)
									{
										resultingScalingFactor = null;
										oversized = false;
									}

									// The area is oversized when the fit-to-media factor is below
									// the current Factor. Only a fixed scaling factor is lowered
									// to it, and only when KeepOversizedPrints is off. Example:
									// with Factor 2 and a fit factor of 1.4, IsOversized is set
									// and, for FixedScalingFactor, Factor becomes 1.4.
									if (resultingScalingFactor.HasValue && resultingScalingFactor.Value < ScalingSetting.Factor)
									{
										EffectiveScalingPlacement.IsOversized = true;
										if (!KeepOversizedPrints)
										{
											if (ScalingSetting.ScaleBy == LantavoScaleBy.FixedScalingFactor)
											{
												ScalingSetting.Factor = resultingScalingFactor.Value;
											}
										}
									}
									else
									{
										EffectiveScalingPlacement.IsOversized = oversized;
									}
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Copies the four sides into the plain border type, whose AreAllNullOrPositive the checks
		/// use.
		/// </summary>
		private static LantavoMillimeterBorderPlain ConvertFromLantavoMillimeterBorder(LantavoMillimeterBorder value)
		{
			return (new LantavoMillimeterBorderPlain()
			{
				Bottom = value.Bottom,
				Left = value.Left,
				Right = value.Right,
				Top = value.Top
			});
		}

		/// <summary>
		/// When the feeder type changes from a defined value, it passes through Undefined first.
		/// The size id is always set before the new type, so a listener reacting to the new
		/// RequestedFeederType already sees the matching RequestedFeederMediaSizeId.
		/// </summary>
		private void SetRequestedFeederTypeAndMediaSizeId(LantavoFeederType feederType, int mediaSizeId)
		{
			if (RequestedFeederType != feederType)
			{
				if (RequestedFeederType != LantavoFeederType.Undefined)
				{
					RequestedFeederType = LantavoFeederType.Undefined;
					RequestedFeederMediaSizeId = mediaSizeId;
					RequestedFeederType = feederType;
				}
				else
				{
					RequestedFeederMediaSizeId = mediaSizeId;
					RequestedFeederType = feederType;
				}
			}
			else
			{
				RequestedFeederMediaSizeId = mediaSizeId;
			}
		}

		private void ReplaceCurrentMediaSizes(IEnumerable<LantavoMillimeterSizePlain> mediaSizes)
		{
			ScalingPlacementProvider.ClearCurrentMediaSizes();
			// Each plain size becomes a new LantavoMillimeterSize. The provider's list is cleared
			// first, so the call replaces rather than appends.
			ScalingPlacementProvider.AddCurrentMediaSizes(mediaSizes.Select(x => new LantavoMillimeterSize(x.Width, x.Height)).ToArray());
		}

		private class LantavoPageSizeIdOrientation
		{
			public int Id { get; private set; }

			public LantavoOrientation Orientation { get; private set; }

			public LantavoPageSizeIdOrientation(int id, LantavoOrientation orientation)
			{
				Id = id;
				Orientation = orientation;
			}
		}

		/// <summary>
		/// With even true, the longer image side is matched against page height; otherwise it is
		/// matched against page width. Among active page sizes at least that large (sides rounded
		/// before comparing), the smallest area wins. If none is large enough and the image has an
		/// area, the entry covering most of the image wins. Example: 250 x 180 with even true needs
		/// width &gt;= 180 and height &gt;= 250, so 210 x 297 beats 297 x 420, with Landscape
		/// because 180 &lt; 250. No match gives id 0 and Portrait.
		/// </summary>
		private LantavoPageSizeIdOrientation DetermineBestFittingPageSizeId(double imageWidth, double imageHeight, LantavoOrientation squareOrientation, bool even)
		{
			double imageWidthPortrait;
			double imageHeightPortrait;
			if (even)
			{
				imageHeightPortrait = Math.Max(imageWidth, imageHeight);
				imageWidthPortrait = Math.Min(imageWidth, imageHeight);
			}
			else
			{
				imageHeightPortrait = Math.Min(imageWidth, imageHeight);
				imageWidthPortrait = Math.Max(imageWidth, imageHeight);
			}

			IEnumerable<LantavoPageSize> availablePageSizes = Providers?.PageSizeProvider.PageSizeHelperProvider.ActiveListEntries.Where(pageSizeItem => LantavoNewToolsPortable.RoundDouble(pageSizeItem.Width) >= LantavoNewToolsPortable.RoundDouble(imageWidthPortrait) && LantavoNewToolsPortable.RoundDouble(pageSizeItem.Height) >= LantavoNewToolsPortable.RoundDouble(imageHeightPortrait));

			LantavoPageSize selectedPageSize = null;
			double selectedPageSize_Area = 0;

			if (availablePageSizes != null)
			{
				double tempPageSize_Area;

				foreach (LantavoPageSize tempPageSize in availablePageSizes)
				{
					tempPageSize_Area = tempPageSize.Width * tempPageSize.Height;

					// An area of 0 marks that nothing is chosen yet, so the first candidate is
					// always taken.
					if ((selectedPageSize_Area > tempPageSize_Area) || (selectedPageSize_Area == 0))
					{
						selectedPageSize_Area = tempPageSize_Area;
						selectedPageSize = tempPageSize;
					}
				}

				if (selectedPageSize == null && imageWidthPortrait * imageHeightPortrait > 0)
				{
					double tempPageSize_Area2 = 0;
					foreach (LantavoPageSizeHelper tempPageSizeItem in Providers.PageSizeProvider.PageSizeHelperProvider.ActiveListEntries)
					{
						tempPageSize_Area = Math.Min(tempPageSizeItem.Width, imageWidthPortrait) * Math.Min(tempPageSizeItem.Height, imageHeightPortrait);

						if ((tempPageSize_Area2 < tempPageSize_Area) || (tempPageSize_Area2 == 0))
						{
							tempPageSize_Area2 = tempPageSize_Area;
							selectedPageSize = tempPageSizeItem;
						}
					}
				}
			}

			if (selectedPageSize == null)
			{
				return new LantavoPageSizeIdOrientation(0, LantavoOrientation.Portrait);
			}
			else
			{
				// Orientation comes from the unswapped image sides; a square image gets
				// squareOrientation.
				return new LantavoPageSizeIdOrientation(selectedPageSize.Id, imageHeight > imageWidth ? LantavoOrientation.Portrait : imageHeight < imageWidth ? LantavoOrientation.Landscape : squareOrientation);
			}
		}

		private LantavoMillimeterSizePlain DetermineMaximumSize()
		{
			// A missing target provider, or a null answer from it, gives 0 x 0.
			LantavoMillimeterSizePlain result = Providers?.TargetProvider?.GetMaximumSize(TargetId, MediaIdentifier) ?? new LantavoMillimeterSizePlain(0, 0);

			return result;
		}

		private IEnumerable<LantavoMillimeterSizePlain> DetermineMediaSizes()
		{
			IEnumerable<LantavoMillimeterSizePlain> result = null;

			// Roll, sheet and automatic feeders ask the target for matching sizes. A media size id
			// request treats -1 and -3 specially and otherwise takes the target's possible sizes
			// for that id. Any other feeder type, or a null answer, gives an empty list, which
			// ends the calculation early.
			switch (RequestedFeederType)
			{
				case LantavoFeederType.Roll:
				case LantavoFeederType.Sheet:
				case LantavoFeederType.Automatic:
				{
					result = DetermineMediaSizesInternal();

					break;
				}
				case LantavoFeederType.MediaSizeId:
				{
					if (RequestedFeederMediaSizeId == -1)
					{
						result = DeterminePossibleMediaSizes(-1);
					}
					else if (RequestedFeederMediaSizeId == -3)
					{
						// For -3 the only size is the placement setting's page size.
						LantavoMillimeterSizePlain size = new LantavoMillimeterSizePlain(PlacementSetting.PageSize.Width, PlacementSetting.PageSize.Height);
						result = new List<LantavoMillimeterSizePlain>() { size };
					}
					else
					{
						result = Providers?.TargetProvider.GetPossibleSizes(TargetId, RequestedFeederType, RequestedFeederMediaSizeId);
					}

					break;
				}
			}

			return result ?? Enumerable.Empty<LantavoMillimeterSizePlain>();
		}

		private IEnumerable<LantavoMillimeterSizePlain> DetermineMediaSizesInternal()
		{
			IEnumerable<LantavoMillimeterSizePlain> result = null;

			if (Providers?.TargetProvider != null)
			{
				result = Providers.TargetProvider.GetSizes(TargetId, MediaIdentifier, RequestedFeederType, RequestedFeederMediaSizeId);
			}

			return result ?? Enumerable.Empty<LantavoMillimeterSizePlain>();
		}

		private IEnumerable<LantavoMillimeterSizePlain> DeterminePossibleMediaSizes(int mediaSizeId)
		{
			IEnumerable<LantavoMillimeterSizePlain> result = null;

			if (Providers?.TargetProvider != null)
			{
				result = Providers.TargetProvider.GetPossibleSizes(TargetId, RequestedFeederType, mediaSizeId);
			}

			return result ?? Enumerable.Empty<LantavoMillimeterSizePlain>();
		}

		protected static double UnitaryRoundAbsolutes(double value)
		{
			// Rounds to 0.1 with midpoints away from zero; for example 12.25 becomes 12.3 and
			// -12.25 becomes -12.3.
			return Math.Round(value, 1, MidpointRounding.AwayFromZero);
		}

		protected static double UnitaryRoundPercentages(double value)
		{
			// Rounds to four decimals with midpoints away from zero; for example 0.123456 becomes
			// 0.1235.
			return Math.Round(value, 4, MidpointRounding.AwayFromZero);
		}

		private LantavoMillimeterBorder DeterminePrinterBorder(LantavoMarginType marginType)
		{
			LantavoMillimeterBorder result = null;

			if (Providers?.TargetProvider != null)
			{
				result = Providers.TargetProvider.GetPrinterBorder(TargetId, marginType);
			}

			// Without a target provider, or with a null border, all four sides are 0.
			return result ?? new LantavoMillimeterBorder(0, 0, 0, 0);
		}

		private LantavoPlacement DeterminePrinterPlacement()
		{
			LantavoPlacement result = null;

			if (Providers?.TargetProvider != null)
			{
				result = Providers.TargetProvider.GetPlacement(TargetId);
			}

			// Without a target answer, the anchor roll and auto-rotation are Default and the
			// maximum wastage is 0.
			return result ?? new LantavoPlacement
			{
				AnchorRoll = LantavoAnchorRoll.Default,
				AutoRotation = LantavoAutoRotation.Default,
				MaximumWastage = 0
			};
		}

		#region CopyContentFrom

		public void CopyContentFrom(LantavoJobArea source)
		{
			// Copies everything, using LantavoCopyContentMode.All.
			CopyContentFrom(source, LantavoCopyContentMode.All);
		}

		/// <summary>
		/// Nested objects are updated in place, keeping the existing instances. HPGL, PS and
		/// print-quality settings are created from the source only when missing. A null source throws.
		/// </summary>
		public void CopyContentFrom(LantavoJobArea source, LantavoCopyContentMode copyMode)
		{
			if (source == null)
			{
				throw new ArgumentNullException("source");
			}

			// FromTemplate keeps the area's own name and number. DuringJobReconstruction keeps its
			// target, media, print mode, feeder and stamp values. Id, JobPage, JobPanels and
			// EffectiveScalingPlacement are never copied here.
			if (copyMode != LantavoCopyContentMode.FromTemplate)
			{
				DisplayName = source.DisplayName;
				DisplayNumber = source.DisplayNumber;
			}

			DoNesting = source.DoNesting;
			Finishing.CopyContentFrom(source.Finishing, copyMode);

			if (HpglSetting == null)
			{
				HpglSetting = new LantavoHpglSetting(source.HpglSetting);
			}
			else
			{
				HpglSetting.CopyContentFrom(source.HpglSetting);
			}
			HpglPresetUserSid = source.HpglPresetUserSid;

			if (PsSetting == null)
			{
				PsSetting = new LantavoPsSetting(source.PsSetting);
			}
			else
			{
				PsSetting.CopyContent(source.PsSetting);
			}
			PsPresetUserSid = source.PsPresetUserSid;

			Mirroring = source.Mirroring;
			PanelSetting.UpdateFrom(source.PanelSetting);
			PlacementSetting.CopyContent(source.PlacementSetting);
			PrintSetting.UpdateFrom(source.PrintSetting);
			Rectangle.CopyContentFrom(source.Rectangle);
			ScalingSetting.CopyContent(source.ScalingSetting);
			ScalingPlacementPresetUserSid = source.ScalingPlacementPresetUserSid;
			TechnicalLabel.CopyContentFrom(source.TechnicalLabel);
			TechnicalLabelPresetUserSid = source.TechnicalLabelPresetUserSid;
			TrimLine = source.TrimLine;
			UserRotation = source.UserRotation;
			if (PrintQualitySetting == null)
			{
				PrintQualitySetting = new LantavoPrintQualitySetting(source.PrintQualitySetting);
			}
			else
			{
				PrintQualitySetting.CopyContentFrom(source.PrintQualitySetting, copyMode);
			}

			// Complex device specific values

			UseDefaultMedia = source.UseDefaultMedia;
			IgnoreWastage = source.IgnoreWastage;
			ImageEnhancement = source.ImageEnhancement;

			if (copyMode != LantavoCopyContentMode.DuringJobReconstruction)
			{
				MediaIdentifier.UpdateComplexFrom(source.MediaIdentifier);
				PrintModeIdentifier.UpdateComplexFrom(source.PrintModeIdentifier);
				RequestedFeederMediaSizeId = source.RequestedFeederMediaSizeId;
				RequestedFeederType = source.RequestedFeederType;
				StampId = source.StampId;
				TargetId = source.TargetId;
				UsedMediaIdentifier.UpdateFrom(source.UsedMediaIdentifier);
				UsedPrintModeIdentifier.UpdateFrom(source.UsedPrintModeIdentifier);
				UsedTargetId = source.UsedTargetId;
			}
		}

		#endregion

		private void SimpleCheckBase_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			try
			{
				switch (e.PropertyName)
				{
					// Only the Enabled change matters. The recalculation is not enforced, and
					// exceptions are traced instead of being passed back to the check that raised
					// the event.
					case "Enabled":
					{
						CalculateEffectiveScalingPlacement(false);

						break;
					}
				}
			}
			catch (Exception exception)
			{
				LantavoTracer.TraceException(exception);
			}
		}

		private void Data_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			try
			{
				// Rectangle and target changes recalculate, and a rectangle change also clears the
				// print quality setting's adaptive values. A newly assigned page gets this handler
				// attached so its Dimension changes are heard.
				if (e.PropertyName == "Rectangle")
				{
					CalculateEffectiveScalingPlacement(false);
					PrintQualitySetting.ClearCalculatedAdaptiveValues();
				}
				else if (e.PropertyName == TargetIdPropertyName)
				{
					CalculateEffectiveScalingPlacement(false);
				}
				else if ((e.PropertyName == LantavoJobArea.JobPagePropertyName) && (JobPage != null))
				{
					JobPage.PropertyChanged += JobPage_PropertyChanged;
				}
			}
			catch (Exception exception)
			{
				LantavoTracer.TraceException(exception);
			}
		}

		private void Finishing_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			try
			{
				if (e.PropertyName == "Folding")
				{
					// Switching folding off requests the sheet feeder with id -1 before
					// recalculating, so the calculation already uses the new feeder.
					if ((Finishing.Folding != null) && !Finishing.Folding.DoFolding)
					{
						SetRequestedFeederTypeAndMediaSizeId(LantavoFeederType.Sheet, -1);
					}
					CalculateEffectiveScalingPlacement(false);
				}
			}
			catch (Exception exception)
			{
				LantavoTracer.TraceException(exception);
			}
		}

		private void JobPage_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			try
			{
				// A page dimension change alters SelectedPageSize, so that change is announced
				// before the recalculation.
				if (e.PropertyName == "Dimension")
				{
					RaisePropertyChanged(SelectedPageSizePropertyName);

					CalculateEffectiveScalingPlacement(false);
				}
			}
			catch (Exception exception)
			{
				LantavoTracer.TraceException(exception);
			}
		}

		private void RequestExtendedFileDetailsIfNeeded()
		{
			if (JobPage?.PageDetail != null)
			{
				if (JobPage?.JobFile != null)
				{
					// Details are requested only for a prepared file, and only when the inked area
					// is still zero or the legend location is Inherit. A null inked area does not
					// count as zero here.
					bool inkedAreaRequired = (JobPage.PageDetail.InkedArea?.Area == 0);
					bool legendLocationRequired = (JobPage.PageDetail.LegendLocation == LantavoCorner.Inherit);
					bool fileWithPreparedJobRequired = (JobPage.JobFile.PreparationStatus == LantavoPreparationStatuses.JobIsPrepared);

					if ((inkedAreaRequired || legendLocationRequired) && fileWithPreparedJobRequired)
					{
						Providers?.FileDetailsProvider?.RequestExtendedFileDetails(JobPage);
					}
				}
			}
		}

		#endregion

		#region ILantavoCleanup

		private void AdditionalDeserializedMethod(StreamingContext context)
		{
			try
			{
				// Folding is read only so its getter runs; the value is discarded. Errors are
				// traced so a failing initialization does not escape from deserialization.
				_ = Finishing.Folding;
				InitializePropertiesAndFields(true);
			}
			catch (Exception exception)
			{
				LantavoTracer.TraceException(exception);
			}
		}

		public void Cleanup()
		{
			if (JobPanels != null)
			{
				// A snapshot is iterated because each Remove changes JobPanels. Each removal also
				// runs the panel fixup that clears the panel's JobArea.
				foreach (LantavoJobPanel panel in JobPanels.ToList())
				{
					panel.Cleanup();
					JobPanels.Remove(panel);
				}
			}

			PropertyChanged -= Data_PropertyChanged;
			Finishing.PropertyChanged -= Finishing_PropertyChanged;

			if (JobPage != null)
			{
				JobPage.PropertyChanged -= JobPage_PropertyChanged;
			}

			if (_simpleCheckClippingInPrinterMargins != null)
			{
				_simpleCheckClippingInPrinterMargins.PropertyChanged -= SimpleCheckBase_PropertyChanged;
			}
		}

		#endregion

		public override string ToString()
		{
			// The page part is added only when a page is set.
			return DisplayName +
				((JobPage == null) ? "" : (", " + JobPage.ToString()));
		}
	}
}
