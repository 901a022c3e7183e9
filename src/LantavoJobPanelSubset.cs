/*
 * Models one panel's slice of a job for serialization and job monitoring, linked up to a job area
 * subset and down to a collection of job object subsets. Setters raise property-change
 * notifications. Fixup handlers keep both ends of the parent/child links in step, but they do
 * nothing while deserialization is running. An instance is filled from a job panel or from another
 * subset by copying its scalar fields, merging the child collection by Id, and then reinitializing
 * its properties. The total count of completed objects is replaced by set count times copies when
 * the first child counts toward totals.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.ComponentModel;
using De.Lantavo.Common;
using System.Collections.Specialized;

namespace De.Lantavo.Common.Model
{
  /// <summary>
  /// IsReference = true makes the data contract serializer keep object identity, so the
  /// back-references between panel, area and objects serialize as references instead of recursing
  /// forever.
  /// </summary>
  [DataContract(IsReference = true)]
	[KnownType(typeof(LantavoJobAreaSubset))]
	[KnownType(typeof(LantavoJobObjectSubset))]


  public class LantavoJobPanelSubset : LantavoUnitaryJobSubsetPropertiesBase, INotifyPropertyChanged, ILantavoJobDefinitionEntity<LantavoJobPanelSubset>, ILantavoJobMonitorListItem
  {
    #region Fields
    
    private long _id;
    private int _copies;
    private LantavoJobAreaSubset _jobAreaSubset;
    private LantavoTrackableCollection<LantavoJobObjectSubset> _jobObjectSubsets;
    public const string JobAreaSubsetPropertyName = "JobAreaSubset";
    public const string JobObjectSubsetsPropertyName = "JobObjectSubsets";
    private string _displayName = string.Empty;
    public const string DisplayNamePropertyName = "DisplayName";
    /// <summary>
    /// Starts at Int32.MinValue until an UpdateFrom path copies a number from a source.
    /// </summary>
    private int _displayNumber = Int32.MinValue;
    public const string DisplayNumberPropertyName = "DisplayNumber";
    #endregion

    #region Constructors

    public LantavoJobPanelSubset()
    {
      // Subscribing here means every later add or remove reaches
      // FixupOnJobObjectSubsetsCollectionChanged, which sets or clears the child's back-reference.
      _jobObjectSubsets = new LantavoTrackableCollection<LantavoJobObjectSubset>();
      _jobObjectSubsets.CollectionChanged += FixupOnJobObjectSubsetsCollectionChanged;

      
    }
    #endregion

    #region ILantavoJobEntity implementation
    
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

    #endregion


    [DataMember]
    public int Copies
    {
      get { return _copies; }
      set
      {
        if (_copies != value)
        {
          _copies = value;
          RaisePropertyChanged("Copies");
        }
      }
    }

    [DataMember]
    public LantavoJobAreaSubset JobAreaSubset
    {
      get
      {
        return _jobAreaSubset;
      }
      set
      {
        // Assigning the area this panel already has does nothing: no fixup runs and no event is
        // raised.
        if (!ReferenceEquals(_jobAreaSubset, value))
        {
          var previousValue = _jobAreaSubset;
          _jobAreaSubset = value;
          // Runs after the field is assigned, because FixupJobAreaSubset reads JobAreaSubset to
          // find the new parent.
          FixupJobAreaSubset(previousValue);
          RaisePropertyChanged(LantavoJobPanelSubset.JobAreaSubsetPropertyName);
        }
      }
    }
    [DataMember]
    public LantavoTrackableCollection<LantavoJobObjectSubset> JobObjectSubsets
    {
      get
      {
        // The data contract serializer does not run constructors, so after deserialization the
        // field can be null; the getter recreates the collection and hooks the handler again.
        if (_jobObjectSubsets == null)
        {
          _jobObjectSubsets = new LantavoTrackableCollection<LantavoJobObjectSubset>();
          _jobObjectSubsets.CollectionChanged += FixupOnJobObjectSubsetsCollectionChanged;
        }
        return _jobObjectSubsets;
      }
      set
      {
        if (value == null)
        {
          throw new ArgumentNullException("value");
        }
        if (!ReferenceEquals(_jobObjectSubsets, value))
        {
          if (_jobObjectSubsets != null)
          {
            // Unhooking stops the old collection from rewriting parents of items that may still
            // sit in it. Items already in the new collection keep whatever JobPanelSubset they
            // had; only later changes trigger fixup.
            _jobObjectSubsets.CollectionChanged -= FixupOnJobObjectSubsetsCollectionChanged;
          }
          _jobObjectSubsets = value;
          if (_jobObjectSubsets != null)
          {
            _jobObjectSubsets.CollectionChanged += FixupOnJobObjectSubsetsCollectionChanged;
          }
          RaisePropertyChanged(LantavoJobPanelSubset.JobObjectSubsetsPropertyName);
        }
      }
    }
		

    /// <summary>
    /// Moves this panel from the previous area's JobPanelSubsets to the new area's. The Contains
    /// checks prevent duplicate entries and make a repeated call harmless.
    /// </summary>
    private void FixupJobAreaSubset(LantavoJobAreaSubset previousValue)
    {
      // While deserializing, links are left as they were read, so the graph is not changed halfway
      // through loading.
      if (IsDeserializing)
      {
        return;
      }

      if (previousValue != null && previousValue.JobPanelSubsets.Contains(this))
      {
        previousValue.JobPanelSubsets.Remove(this);
      }

      if (JobAreaSubset != null && !JobAreaSubset.JobPanelSubsets.Contains(this))
      {
        JobAreaSubset.JobPanelSubsets.Add(this);
      }
    }
    private void FixupOnJobObjectSubsetsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
      if (IsDeserializing)
      {
        return;
      }

      // A Move only reorders items, so no parent changes; a null argument is ignored.
      if (e == null || e.Action == NotifyCollectionChangedAction.Move)
      {
        return;
      }

      if (e.NewItems != null)
      {
        foreach (LantavoJobObjectSubset item in e.NewItems)
        {
          item.JobPanelSubset = this;
        }
      }

      if (e.OldItems != null)
      {
        foreach (LantavoJobObjectSubset item in e.OldItems)
        {
          if (ReferenceEquals(item.JobPanelSubset, this) && (e.NewItems == null || !e.NewItems.Contains(item)))
          {
            item.JobPanelSubset = null;
          }
        }
      }
    }
    #region Entity methods

    /// <summary>
    /// A zero or negative Id is treated as temporary and replaced by a generated one, for example
    /// -3 becomes a new Int64. Children are then fixed recursively.
    /// </summary>
    public virtual void FixTemporaryIdsOnObjectGraph()
    {
      if (Id <= 0)
      {
        Id = LantavoIdGenerator.GenerateNewInt64<LantavoJobPanelSubset>();
      }
      JobObjectSubsets.CallOnItems(item => item.FixTemporaryIdsOnObjectGraph());
    }

    /// <summary>
    /// Compares type, Id (unless ignoreId is set), Copies, and the children item by item.
    /// DisplayName, DisplayNumber and JobAreaSubset play no part in the result.
    /// </summary>
    public virtual bool ValueEquals(LantavoJobPanelSubset other, bool ignoreId)
    {
      if (other == null)
      {
        return false;
      }

      if (ReferenceEquals(other, this))
      {
        return true;
      }

      if (other.GetType() != GetType())
      {
        return false;

      }
      if (!ignoreId && Id != other.Id)
      {
        return false;

      }
      if (Copies != other.Copies)
      {
        return false;

      }

      if (JobObjectSubsets == null && other.JobObjectSubsets != null || JobObjectSubsets != null && !JobObjectSubsets.ValueEqualsItemWise(other.JobObjectSubsets, ignoreId))
      {
        return false;

      }
      return true;
    }

    /// <summary>
    /// Copies only Copies, not Id or the display fields, then merges the children by Id.
    /// actionWhenRemoved goes both to the merge and to each matched child's own equalization.
    /// </summary>
    public void ValueEqualizeTo(LantavoJobPanelSubset other, Action<object> actionWhenRemoved)
    {
      if (other == null)
      {
        throw new ArgumentNullException("other");
      }

      Copies = other.Copies;

      JobObjectSubsets.UpdateFrom(other.JobObjectSubsets, LantavoJobObjectSubset.IdComparer, (x,y) => x.ValueEqualizeTo(y, actionWhenRemoved), null, actionWhenRemoved);

    }

    /// <summary>
    /// Walks the graph depth-first. If exclusion matches, this node and its whole subtree are
    /// skipped. initialAction runs before the children, parentAction receives this panel and its
    /// area, and finalAction runs after all children.
    /// </summary>
    public virtual void CallOnObjectGraph(Action<ILantavoJobDefinitionEntity> initialAction, Action<ILantavoJobDefinitionEntity, ILantavoJobDefinitionEntity> parentAction, Action<ILantavoJobDefinitionEntity> finalAction, Func<ILantavoJobDefinitionEntity, bool> exclusion)
    {
      if (exclusion != null && exclusion(this))
      {
        return;
      }
      if (initialAction != null)
      {
        initialAction(this);
      }
      if (parentAction != null)
      {
          parentAction(this, JobAreaSubset);
      }

      JobObjectSubsets.CallOnItems(item => item.CallOnObjectGraph(initialAction, parentAction, finalAction, exclusion));
      if (finalAction != null)
      {
        finalAction(this);
      }
    }

    // Navigation and children properties
    public static string ParentNavigationPropertyNameStatic { get; } = "JobAreaSubset";
    /// <summary>
    /// Each instance property returns the same shared static list; changing one of those lists
    /// through a cast would affect every instance.
    /// </summary>
    public virtual string ParentNavigationPropertyName
    {
      get { return ParentNavigationPropertyNameStatic; }
    }

    public static IReadOnlyList<string> NonParentNavigationPropertyNamesStatic { get; } = new List<string> {"JobObjectSubsets"};

		public virtual IReadOnlyList<string> NonParentNavigationPropertyNamesWithFileDetail
		{
			get { return NonParentNavigationPropertyNamesStatic; }
		}

	    public virtual IReadOnlyList<string> NonParentNavigationPropertyNamesWithoutFileDetail
	    {
		    get { return NonParentNavigationPropertyNamesStatic; }
	    }

		public static IReadOnlyList<string> NonParentNavigationPropertyPathsStatic { get; } = new List<string> {"JobObjectSubsets"};

		public virtual IReadOnlyList<string> NonParentNavigationPropertyPaths
		{
			get { return NonParentNavigationPropertyPathsStatic; }
		}

	    public static IReadOnlyList<string> NonParentNavigationPropertyPathsReducedStatic { get; } = new List<string> { "JobObjectSubsets" };

	    public virtual IReadOnlyList<string> NonParentNavigationPropertyPathsReduced
	    {
		    get { return NonParentNavigationPropertyPathsReducedStatic; }
	    }

	    #endregion
	    #region INotifyPropertyChanged implementation


	    public event PropertyChangedEventHandler PropertyChanged;

    protected void RaisePropertyChanged(string propertyName)
    {
      PropertyChanged.Raise(this, new PropertyChangedEventArgs(propertyName));
    }
    #endregion

    /// <summary>
    /// Set only by the two serialization callbacks below. Both fixup methods check it before
    /// touching any links.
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

    /// <summary>
    /// This is not marked as a serialization callback; it runs only through InitializeManually.
    /// </summary>
    private void AdditionalDeserializedMethod(StreamingContext context)
    {
      InitializePropertiesAndFields(true);
    }

    /// <summary>
    /// Parent and Children expose the same area and object links to the monitor base class.
    /// </summary>
    public override ILantavoJobMonitorListItem Parent => JobAreaSubset;

    protected override string ActualParentPropertyName => JobAreaSubsetPropertyName;

    public override IEnumerable<ILantavoJobMonitorListItem> Children => JobObjectSubsets;

    protected override string ActualChildrenPropertyName => JobObjectSubsetsPropertyName;

    /// <summary>
    /// Fills from the job panel, then initializes the unitary properties, which
    /// UpdateFrom(LantavoJobPanelSubset) does not do.
    /// </summary>
    public LantavoJobPanelSubset(LantavoJobPanel jobPanel) : this()
    {
      if (jobPanel == null) throw new ArgumentNullException(nameof(jobPanel));
        
      UpdateFrom(jobPanel);
      InitializeUnitaryProperties();
    }

    public virtual void UpdateFrom(LantavoJobPanelSubset other)
    {
      if (other == null) throw new ArgumentNullException(nameof(other));


      // Each matched child is updated fully and recursively through its own UpdateFrom.
      UpdateInstanceAndChildren(other, (child, otherChild) => child.UpdateFrom(otherChild));
    }

    public void UpdateFrom(LantavoJobPanel other)
    {

      if (other == null) throw new ArgumentNullException(nameof(other));

      Id = other.Id;
      DisplayNumber = other.DisplayNumber;
      DisplayName = other.DisplayName;
      Copies  = other.Copies;
                
      // Each job object is wrapped in a new LantavoJobObjectSubset, and these wrappers are merged
      // into the existing collection by Id.
      var otherJobObjectSubsets = other.JobObjects.Select(child => new LantavoJobObjectSubset(child));
      JobObjectSubsets.UpdateFrom(otherJobObjectSubsets, LantavoJobObjectSubset.IdComparer);

      // Runs only after the children have been merged.
      InitializePropertiesAndFields(true);
    }

    protected override void OnPropertyChanged(string propertyName)
    {
      RaisePropertyChanged(propertyName);
    }

    protected override int CalculateUnitaryCompletedObjectsTotalForUpdate()
    {
      return CalculateExpectedUnitaryCompletedObjectsTotal(base.CalculateUnitaryCompletedObjectsTotalForUpdate());
    }

    protected override int CalculateUnitaryCompletedObjectsCompletedForUpdate()
    {
      return base.CalculateUnitaryCompletedObjectsCompletedForUpdate();
    }

    public static void UpdateIfNecessaryFrom(LantavoJobPanelSubset current, LantavoJobPanelSubset other)
    {
      // Hands the base class the static updater. With it, matched children are updated through
      // LantavoJobObjectSubset.UpdateIfNecessaryFrom instead of a full UpdateFrom.
      current.UpdateIfNecessaryFrom(other, UpdateInstanceAndChildrenIfNecessary);
    }

    private static void UpdateInstanceAndChildrenIfNecessary(LantavoJobPanelSubset current, LantavoJobPanelSubset other)
    {
      current.UpdateInstanceAndChildren(other, LantavoJobObjectSubset.UpdateIfNecessaryFrom);
    }

    /// <summary>
    /// Shared by both update paths, which differ only in how each child matched by Id is updated.
    /// </summary>
    private void UpdateInstanceAndChildren(LantavoJobPanelSubset other, Action<LantavoJobObjectSubset, LantavoJobObjectSubset> childUpdater)
    {
      Id = other.Id;
      DisplayNumber = other.DisplayNumber;
      DisplayName = other.DisplayName;
      Copies = other.Copies;
      JobObjectSubsets.UpdateFrom(other.JobObjectSubsets, LantavoJobObjectSubset.IdComparer, childUpdater);

      InitializePropertiesAndFields(true);

    }

    /// <summary>
    /// Only the first child is checked. If the collection is empty, FirstOrDefault yields null, the
    /// call throws, and baseValue is returned. If the first child counts, the result is SetCount
    /// times Copies, for example 3 sets times 2 copies gives 6. If it does not count, the result is
    /// 0 even when baseValue is not. A null anywhere on the chain from area to page, file and item
    /// also returns baseValue.
    /// </summary>
    private int CalculateExpectedUnitaryCompletedObjectsTotal(int baseValue)
    {
                int oneJobObjectSubsetsCompletedObjectsCount;


      try
      {
        oneJobObjectSubsetsCompletedObjectsCount = JobObjectSubsets.FirstOrDefault().CountsForTotalCompletedObjects() ? 1 : 0;
      }
      catch (NullReferenceException)
      {
        LantavoTracer.TraceInfo("No print objects in panel.");

        return baseValue;
      }

      int expectedValue;
      if (oneJobObjectSubsetsCompletedObjectsCount == 1)
      {
        int setCount;
        try
        {
          setCount = JobAreaSubset.JobPageSubset.JobFileSubset.JobItemSubset.SetCount;
        }
        catch (NullReferenceException)
        {
          LantavoTracer.TraceInfo("No set count for panel.");


          return baseValue;
        }


        expectedValue = GetNumberOfJobObjectsAfterConsolidation(setCount);
      }
      else
      {
        expectedValue = 0;
      }


      // This only logs the difference; expectedValue is returned either way.
      if (JobObjectSubsets.Count > 1 && baseValue > 0 && expectedValue != baseValue)
      {
        LantavoTracer.TraceInfo("Expected value {0} will be used instead of {1} for total number of print objects in panel.", expectedValue, baseValue);
      }


      return expectedValue;
    }

    private int GetNumberOfJobObjectsAfterConsolidation(int setCount)
    {
      return setCount * Copies;
    }

    [DataMember]
    public string DisplayName
    {
      get { return _displayName; }

      // Private setter: only the UpdateFrom paths change the name.
      private set

      {
        if (_displayName != value)
        {
          _displayName = value;
          RaisePropertyChanged(DisplayNamePropertyName);
        }

      }
    }

    [DataMember]
    public int DisplayNumber
    {
      get { return _displayNumber; }

      private set

      {
        if (_displayNumber != value)
        {
          _displayNumber = value;
          RaisePropertyChanged(DisplayNumberPropertyName);
        }

      }
    }

   public void InitializeManuallyRecursively()
    {
      InitializeManuallyRecursively(new StreamingContext());
    }

    public void InitializeManuallyRecursively(StreamingContext context)
    {
      // Children are initialized before this panel, so the panel's own initialization runs on
      // initialized children.
      foreach (var child in JobObjectSubsets)
      {
        child.InitializeManuallyRecursively(context);
      }
      this.InitializeManually(context);
    }

    public virtual void InitializeManually(StreamingContext context)
    {
      AdditionalDeserializedMethod(context);
    }

    /// <summary>
    /// Under this comparer, two subsets are equal whenever their Ids match, whatever their other
    /// values.
    /// </summary>
    public static readonly IEqualityComparer<LantavoJobPanelSubset> IdComparer = new LantavoTransformationComparer<LantavoJobPanelSubset, long>(x => x.Id);

	}
}
