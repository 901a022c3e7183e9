using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;

namespace De.Lantavo.Common.Model
{
	/// <summary>
	/// A LantavoFeederInfo is used to represent a feeder, its installation and its available media in a way allowing GUI representation and modification.
	/// This class observes modifications made to its represented Feeder.
	/// For snappy user experience, the LantavoFeederInfo does not observe modifications of the available media infos, so these have to be set anew if they were changed.
	/// </summary>
	public class LantavoFeederInfo : INotifyPropertyChanged
	{
		private const bool _defaultComplyWithMediaType = true; // Causes selecting sizes available for as many medium types as possible
		private ReadOnlyCollection<LantavoMediaInfoSubset> _availableMediaInfoSubsets; // Must not be changed after construction as instances may be used in multiple LantavoFeederInfo's

		private LantavoFeeder _feeder;

		public const string FeederPropertyName = "Feeder";

		/// <summary>
		/// The feeder the LantavoFeederInfo is embodying
		/// </summary>
		public LantavoFeeder Feeder
		{
			get { return _feeder; }
			private set
			{
				if (!object.ReferenceEquals(_feeder, value))
				{
					_feeder = value;
					OnPropertyChanged(FeederPropertyName);
				}
			}
		}

		private bool _complyWithMediaType;

		public const string ComplyWithMediaTypePropertyName = "ComplyWithMediaType";

		public bool ComplyWithMediaType
		{
			get { return _complyWithMediaType; }
			private set
			{
				if (_complyWithMediaType != value)
				{
					_complyWithMediaType = value;
					OnPropertyChanged(ComplyWithMediaTypePropertyName);
				}
			}
		}

		private bool _isMediaChangeable;

		public const string IsMediaChangeablePropertyName = "IsMediaChangeable";

		/// <summary>
		/// Whether the MediaId::UpdateMode is UpdateMode.Dynamic
		/// </summary>
		public bool IsMediaChangeable
		{
			get { return _isMediaChangeable; }
			private set
			{
				if (_isMediaChangeable != value)
				{
					_isMediaChangeable = value;
					OnPropertyChanged(IsMediaChangeablePropertyName);
				}
			}
		}

		private ObservableCollection<LantavoMediaInfoSubset> _selectableMediaInfoSubsets;

		public const string SelectableMediaInfoSubsetsPropertyName = "SelectableMediaInfoSubsets";

		public ObservableCollection<LantavoMediaInfoSubset> SelectableMediaInfoSubsets
		{
			get { return _selectableMediaInfoSubsets; }
			private set
			{
				if (!object.ReferenceEquals(_selectableMediaInfoSubsets, value))
				{
					_selectableMediaInfoSubsets = value;
					OnPropertyChanged(SelectableMediaInfoSubsetsPropertyName);
				}
			}
		}

		private LantavoMediaInfoSubset _selectedMediaInfoSubset;

		public const string SelectedMediaInfoSubsetPropertyName = "SelectedMediaInfoSubset";

		public LantavoMediaInfoSubset SelectedMediaInfoSubset
		{
			get { return _selectedMediaInfoSubset; }
			set
			{
				if (!object.ReferenceEquals(_selectedMediaInfoSubset, value))
				{
					_selectedMediaInfoSubset = value;
					OnPropertyChanged(SelectedMediaInfoSubsetPropertyName);
				}
			}
		}

		private LantavoMediaSize _selectedSize;

		public const string SelectedSizePropertyName = "SelectedSize";

		public LantavoMediaSize SelectedSize
		{
			get { return _selectedSize; }
			set
			{
				if (!object.ReferenceEquals(_selectedSize, value))
				{
					_selectedSize = value;
					OnPropertyChanged(SelectedSizePropertyName);
				}
			}
		}

		private LantavoObservableCollection<LantavoMediaSize> _selectableSizes;

		public const string SelectableSizesPropertyName = "SelectableSizes";

		public LantavoObservableCollection<LantavoMediaSize> SelectableSizes
		{
			get { return _selectableSizes; }
		}

		private bool _sizesEditable;

		public const string SizesEditablePropertyName = "SizesEditable";

		/// <summary>
		/// Whether the sizes are editable, defaults to false and updates automatically when the size update mode changes.
		/// </summary>
		public bool SizesEditable
		{
			get { return _sizesEditable; }
			private set
			{
				if (_sizesEditable != value)
				{
					_sizesEditable = value;
					OnPropertyChanged(SizesEditablePropertyName);
				}
			}
		}

		private bool _sizesVisible;

		public const string SizesStaticPropertyName = "SizesStatic";

		/// <summary>
		/// Whether the sizes are static, defaults to false and updates automatically when the size update mode changes.
		/// </summary>
		public bool SizesStatic
		{
			get { return _sizesVisible; }
			private set
			{
				if (_sizesVisible != value)
				{
					_sizesVisible = value;
					OnPropertyChanged(SizesStaticPropertyName);
				}
			}
		}

		private string _errors;

		public const string ErrorsPropertyName = "Errors";

		public string Errors
		{
			get { return _errors; }
			private set
			{
				if (_errors != value)
				{
					_errors = value;
					OnPropertyChanged(ErrorsPropertyName);
				}
			}
		}

		private string _warnings;

		public const string WarningsPropertyName = "Warnings";

		public string Warnings
		{
			get { return _warnings; }
			private set
			{
				if (_warnings != value)
				{
					_warnings = value;
					OnPropertyChanged(WarningsPropertyName);
				}
			}
		}

		// C'tors

		/// <summary>
		/// C'tor
		/// </summary>
		public LantavoFeederInfo(
			LantavoFeeder feeder,
			IList<LantavoMediaInfoSubset> availableMediaInfoSubsets,
			LantavoFeederInfoMediaRestorables restorables,
			IEnumerable<LantavoMediaSize> mediaSizes
			)
		{
			if (feeder == null) { throw new ArgumentNullException("feeder"); }

			bool complyWithMediaType;
			string selectedMediaId;

			if (restorables != null)
			{
				complyWithMediaType = restorables.ComplyWithMediaType;
				selectedMediaId = restorables.SelectedMediaId;
			}
			else
			{
				// Without restorables, a media type in Dynamic mode starts with
				// ComplyWithMediaType off; other modes use the default.
				complyWithMediaType = feeder.LoadedMedia.MediaTypeBidi.UpdateMode == LantavoUpdateMode.Dynamic ? false : _defaultComplyWithMediaType;
				selectedMediaId = null;
			}

			// Feeder must be set first because every following Update call reads it.
			// ComplyWithMediaType must be set before the subsets because FindCompatibleMedia takes
			// it as input.
			Feeder = feeder;
			ComplyWithMediaType = complyWithMediaType;
			UpdateIsMediaChangeable();
			SetAvailableMediaInfoSubsets(availableMediaInfoSubsets, selectedMediaId);
			SetAvailableMediaSizes(mediaSizes);
			UpdateMediaSizeEditableAndVisible();
			UpdateStateRelatedProperties();

			// Handlers are attached only after setup, so the initial property sets do not re-run
			// selection before the subset list exists. Cleanup removes these same five handlers;
			// until then the feeder objects keep this instance reachable.
			PropertyChanged += This_PropertyChanged;
			Feeder.LoadedMedia.MediaIdBidi.PropertyChanged += MediaIdBidi_PropertyChanged;
			Feeder.LoadedMedia.MediaTypeBidi.PropertyChanged += MediaTypeBidi_PropertyChanged;
			Feeder.LoadedMedia.MediaSize.PropertyChanged += MediaSize_PropertyChanged;
			Feeder.State.PropertyChanged += State_PropertyChanged;
		}

		// Public methods

		/// <summary>
		/// Retrieves the selected media oeprational context for choosing it anew
		/// </summary>
		/// <returns>the operational context to choose the media by the same path</returns>
		public LantavoFeederInfoMediaRestorables Restorables()
		{
			// The media id is null when nothing is selected. A null id on restore falls back to
			// the current selection and the loaded media.
			return new LantavoFeederInfoMediaRestorables(
				SelectedMediaInfoSubset?.Identifier.GetMediaIdAsString(),
				ComplyWithMediaType
			);
		}

		/// <summary>
		/// Set new AvailableMediaInfos for the feeder.
		/// </summary>
		/// <param name="availableMediaInfoSubsets">
		/// The Available media Infos to be set or null for none.
		/// </param>
		/// <remarks>
		/// This function must be re-invoked after each change of LoadedMedia not resulting from target media selection through this class, eg by a LantavoJobDefinition::Copy() operation.
		/// <para/>
		/// This function shall be invoked after Availibility Checks against the operation context this LantavoFeederInfo is created for.
		/// </remarks>
		public void SetAvailableMediaInfoSubsets(IList<LantavoMediaInfoSubset> availableMediaInfoSubsets)
		{
			SetAvailableMediaInfoSubsets(availableMediaInfoSubsets, null);
		}

		public virtual bool Cleanup(bool applyChanges)
		{
			bool changed = false;

			// Handlers are detached on every call, also when applyChanges is false. After this the
			// instance no longer follows the feeder, so writing the selection back below does not
			// re-select the media or re-merge the size.
			PropertyChanged -= This_PropertyChanged;
			Feeder.LoadedMedia.MediaIdBidi.PropertyChanged -= MediaIdBidi_PropertyChanged;
			Feeder.LoadedMedia.MediaTypeBidi.PropertyChanged -= MediaTypeBidi_PropertyChanged;
			Feeder.LoadedMedia.MediaSize.PropertyChanged -= MediaSize_PropertyChanged;
			Feeder.State.PropertyChanged -= State_PropertyChanged;

			if (applyChanges && SelectedMediaInfoSubset != null)
			{
				// Only a different media type parameter or printer-specific id sets changed;
				// writing the media id alone does not.
				Feeder.LoadedMedia.MediaIdBidi.MediaId = SelectedMediaInfoSubset.Identifier.GetMediaIdAsString();

				if (Feeder.LoadedMedia.MediaTypeBidi.UpdateMode == LantavoUpdateMode.Dynamic)
				{
					// Parameters are compared ordinally, and the result is captured before the
					// parameter is overwritten below.
					if (string.IsNullOrEmpty(Feeder.LoadedMedia.MediaTypeBidi.MediaTypeParameter) && !string.IsNullOrEmpty(SelectedMediaInfoSubset.MediaType.MediaTypeParameter)) { changed = true; }
					else if (!string.Equals(Feeder.LoadedMedia.MediaTypeBidi.MediaTypeParameter, SelectedMediaInfoSubset.MediaType.MediaTypeParameter, StringComparison.Ordinal)) { changed = true; }

					Feeder.LoadedMedia.MediaTypeBidi.MediaTypeParameter = SelectedMediaInfoSubset.MediaType.MediaTypeParameter;
					Feeder.LoadedMedia.MediaTypeBidi.MediaSubTypeParameter = SelectedMediaInfoSubset.MediaType.MediaSubTypeParameter;
					Feeder.LoadedMedia.MediaTypeBidi.MediaTypeName = SelectedMediaInfoSubset.MediaType.MediaTypeName;
					Feeder.LoadedMedia.MediaTypeBidi.MediaTypeDisplayName = SelectedMediaInfoSubset.MediaType.MediaTypeDisplayName;
				}
			}

			if (applyChanges && SelectedSize != null)
			{
				Feeder.LoadedMedia.MediaSize.CutType = SelectedSize.CutType;
				Feeder.LoadedMedia.MediaSize.DisplayName = SelectedSize.DisplayName;
				Feeder.LoadedMedia.MediaSize.Id = SelectedSize.Id;
				Feeder.LoadedMedia.MediaSize.X = SelectedSize.X;
				Feeder.LoadedMedia.MediaSize.Y = SelectedSize.Y;

				// A null loaded PrinterSpecificId always counts as a change, even when the
				// selected one is null too.
				if (Feeder.LoadedMedia.MediaSize.PrinterSpecificId == null
					|| !Feeder.LoadedMedia.MediaSize.PrinterSpecificId.Equals(SelectedSize.PrinterSpecificId, StringComparison.Ordinal))
				{
					changed = true;
				}

				Feeder.LoadedMedia.MediaSize.PrinterSpecificId = SelectedSize.PrinterSpecificId;
			}

			return changed;
		}

		// Private methods

		private void SetAvailableMediaInfoSubsets(IList<LantavoMediaInfoSubset> availableMediaInfoSubsets, string mediaId)
		{
			// Null is treated as an empty list. ReadOnlyCollection wraps the caller's list without
			// copying it, so that list has to stay unchanged.
			_availableMediaInfoSubsets = new ReadOnlyCollection<LantavoMediaInfoSubset>(availableMediaInfoSubsets ?? Array.Empty<LantavoMediaInfoSubset>());
			UpdateMediaSelectionRelatedProperties(mediaId);
		}

		private void UpdateSelectedMediaInfoSubset()
		{
			// Gives null when the loaded media id matches no available subset.
			SelectedMediaInfoSubset = _availableMediaInfoSubsets.FirstWithMediaIdOrDefault(Feeder.LoadedMedia.MediaIdBidi.MediaId);
		}

		private void UpdateMediaSelectionRelatedProperties(string mediaId)
		{
			// An explicit id, passed only from the constructor's restorables, takes precedence.
			// Later refreshes pass null and keep the current selection where possible.
			_availableMediaInfoSubsets.FindCompatibleMedia(mediaId ?? SelectedMediaInfoSubset?.Identifier.GetMediaIdAsString(), Feeder.LoadedMedia.MediaIdBidi.MediaId
					, ComplyWithMediaType, Feeder.LoadedMedia.MediaTypeBidi.MediaTypeParameter, Feeder.LoadedMedia.MediaTypeBidi.MediaSubTypeParameter
					, out IEnumerable<LantavoMediaInfoSubset> selectableMediaInfoSubsets, out LantavoMediaInfoSubset selectedMediaInfoSubset);
			SelectableMediaInfoSubsets = new ObservableCollection<LantavoMediaInfoSubset>(selectableMediaInfoSubsets);
			SelectedMediaInfoSubset = selectedMediaInfoSubset;
		}

		private void UpdateIsMediaChangeable()
		{
			IsMediaChangeable = Feeder.LoadedMedia.MediaIdBidi.UpdateMode == LantavoUpdateMode.Dynamic;
		}

		/// <remarks>
		/// This function must be re-invoked after each change of LoadedMedia not resulting from target media selection through this class, eg by a LantavoJobDefinition::Copy() operation.
		/// </remarks>
		private void SetAvailableMediaSizes(IEnumerable<LantavoMediaSize> availableMediaSizes)
		{
			// Only the constructor calls this, so replacing the collection raises no
			// SelectableSizes notification.
			_selectableSizes = new LantavoObservableCollection<LantavoMediaSize>();
			if (availableMediaSizes != null)
			{
				// Sizes the feeder cannot take are dropped here and are never offered.
				_selectableSizes.AddRange(availableMediaSizes.Where(x => Feeder.MediaSizePossible(x)));
			}
			UpdateSelectedSize();
		}

		private void UpdateSelectedSize()
		{
			// The size is matched by Id only, against the filtered list.
			LantavoMediaSize _dirtySelectedSize = _selectableSizes.FirstOrDefault(x => x.Id == Feeder.LoadedMedia.MediaSize.Id);
			if (_dirtySelectedSize == null)
			{
				if (Feeder.LoadedMedia.MediaSize.Id == -3)
				{
					// A fresh object is made when the current one is null or is a list entry.
					// Otherwise Merge would overwrite a shared selectable size.
					if (SelectedSize == null || SelectableSizes.Contains(SelectedSize)) { SelectedSize = new LantavoMediaSize(); }
					SelectedSize.Merge(Feeder.LoadedMedia.MediaSize);
				}
				else
				{
					SelectedSize = null;
				}
			}
			else
			{
				SelectedSize = _dirtySelectedSize;
			}
		}

		private void UpdateMediaSizeEditableAndVisible()
		{
			// Both flags require an installed feeder. Dynamic makes sizes editable; Static or Auto
			// makes them static. The two are never both true, and other modes leave both false.
			SizesEditable = Feeder.LoadedMedia.MediaSize.UpdateMode == LantavoUpdateMode.Dynamic && Feeder.Installed.Installed;
			SizesStatic = (Feeder.LoadedMedia.MediaSize.UpdateMode == LantavoUpdateMode.Static || Feeder.LoadedMedia.MediaSize.UpdateMode == LantavoUpdateMode.Auto) && Feeder.Installed.Installed;
		}

		private void UpdateStateRelatedProperties()
		{
			// Shows the literal "None" when no flag is set; otherwise shows the enum's ToString
			// text.
			if (Feeder.State.Warnings == LantavoFeederWarnings.None) { Warnings = "None"; }
			else { Warnings = Feeder.State.Warnings.ToString(); }

			if (Feeder.State.Errors == LantavoFeederErrors.None) { Errors = "None"; }
			else { Errors = Feeder.State.Errors.ToString(); }
		}

		// Event Handlers

		protected virtual void This_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			// A null argument is traced rather than thrown. All handlers catch and trace
			// exceptions, so a failing refresh never reaches the notifying object's setter.
			if (e == null) { LantavoTracer.TraceError("{0} is null", "e"); return; }
			try
			{
				if (e.PropertyName == ComplyWithMediaTypePropertyName)
				{
					UpdateMediaSelectionRelatedProperties(null);
				}
			}
			catch (Exception x)
			{
				LantavoTracer.TraceException(x);
			}
		}

		private void MediaIdBidi_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			try
			{
				// Property names are matched as literal strings. Renaming them on the feeder
				// objects stops these updates silently.
				if (e.PropertyName == "MediaId")
				{
					UpdateSelectedMediaInfoSubset();
				}
				else if (e.PropertyName == "UpdateMode")
				{
					UpdateIsMediaChangeable();
				}
			}
			catch (Exception x)
			{
				LantavoTracer.TraceException(x);
			}
		}

		private void MediaSize_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			try
			{
				if (e.PropertyName == "Id")
				{
					UpdateSelectedSize();
				}
				else if (e.PropertyName == "UpdateMode")
				{
					UpdateMediaSizeEditableAndVisible();
				}
			}
			catch (Exception x)
			{
				LantavoTracer.TraceException(x);
			}
		}

		private void MediaTypeBidi_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			try
			{
				// Only type and subtype parameters affect which subsets are compatible; name
				// changes are ignored.
				if (e.PropertyName == "MediaTypeParameter" || e.PropertyName == "MediaSubTypeParameter")
				{
					UpdateMediaSelectionRelatedProperties(null);
				}
			}
			catch (Exception x)
			{
				LantavoTracer.TraceException(x);
			}
		}

		private void State_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			try
			{
				// Any state property change refreshes both the warning and the error text.
				UpdateStateRelatedProperties();
			}
			catch (Exception x)
			{
				LantavoTracer.TraceException(x);
			}
		}

		// INotifyPropertyChanged

		public event PropertyChangedEventHandler PropertyChanged;

		protected void OnPropertyChanged(PropertyChangedEventArgs e)
		{
			LantavoNewToolsPortable.Raise(PropertyChanged, this, e);
		}

		protected void OnPropertyChanged(string propertyName)
		{
			LantavoNewToolsPortable.Raise(PropertyChanged, this, new PropertyChangedEventArgs(propertyName));
		}
	}

	/// <summary>
	/// Immutable snapshot from Restorables(), passed to a later constructor to choose the same
	/// media again.
	/// </summary>
	public sealed class LantavoFeederInfoMediaRestorables
	{
		public string SelectedMediaId { get; private set; }

		public bool ComplyWithMediaType { get; private set; }

		public LantavoFeederInfoMediaRestorables(string selectedMediaId, bool complyWithMediaType)
		{
			SelectedMediaId = selectedMediaId;
			ComplyWithMediaType = complyWithMediaType;
		}
	}
}
