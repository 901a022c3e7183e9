using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
// ReSharper disable AccessToStaticMemberViaDerivedType
// ReSharper disable ExplicitCallerInfoArgument

namespace De.Lantavo.Common.Model
{
   /// <summary>
   /// This class implements a cost tracking data object.
   /// </summary>
   [DataContract(IsReference = true)]
   [KnownType(typeof(LantavoPlaneCoverage))]
   public class LantavoCostTrackingData : INotifyPropertyChanged, ILantavoJobDefinitionEntity<LantavoCostTrackingData>
   {
      #region fields

      private long _id;
      private double _coverage;
      private double _nonwhiteCoverage;
      private double _rollHeight;
      private double _rollWidth;
      private DateTime? _lastPrintedAt;
      private LantavoTrackableCollection<LantavoPlaneCoverage> _planeCoverages;

      #endregion

      #region methods

      /// <summary>
      /// Merges the specified cost track data object into the current one.
      /// </summary>
      /// <param name="value">Cost data to merge into this instance.</param>
      public void Merge(LantavoCostTrackingData value)
      {
         // A null source throws before any property is touched, so a failed call leaves this
         // instance unchanged.
         if (value == null)
         {
            throw new ArgumentNullException(nameof(value));
         }

         // Id is left as it is; only the measured values and the plane coverages are taken over
         // from value.
         LastPrintedAt = value.LastPrintedAt;
         Coverage = value.Coverage;
         NonwhiteCoverage = value.NonwhiteCoverage;
         RollWidth = value.RollWidth;
         RollHeight = value.RollHeight;

         // remove old plane coverages that are not in the new instance anymore
         foreach (var coverage in PlaneCoverages.Where(x => !value.PlaneCoverages.Any(y => y.PlaneColor == x.PlaneColor)).ToList())
         {
            // The candidates were snapshotted with ToList, so removing from PlaneCoverages does
            // not disturb the enumeration that picked them. After this loop every remaining colour
            // also exists in value.
            PlaneCoverages.Remove(coverage);
         }
            
         // add new plane coverages
         foreach (var coverage in value.PlaneCoverages)
         {
            // Planes are matched by PlaneColor, not by Id, so a surviving entry keeps its own Id
            // and object identity. If value lists a colour twice, the first match is reused and
            // the later entry's coverage wins.
            LantavoPlaneCoverage planeCoverage = PlaneCoverages.FirstOrDefault(x => x.PlaneColor == coverage.PlaneColor);
            if (planeCoverage == null)
            {
               // A new item is created instead of adding the one from value, because adding raises
               // the fixup that would re-point the source item's CostTrackingData to this
               // instance.
               planeCoverage = new LantavoPlaneCoverage
                  {
                     PlaneColor = coverage.PlaneColor
                  };
               PlaneCoverages.Add(planeCoverage);
            }

            // Set on both new and existing entries, so after the loop each colour carries value's
            // coverage.
            planeCoverage.Coverage = coverage.Coverage;
         }
      }

      #endregion

      #region constructors

      /// <summary>
      /// Instantiates a new instance of this type.
      /// </summary>
      public LantavoCostTrackingData()
      {
         // Subscribing here means items added later get their CostTrackingData set by the fixup
         // handler.
         _planeCoverages = new LantavoTrackableCollection<LantavoPlaneCoverage>();
         _planeCoverages.CollectionChanged += FixupOnPlaneCoveragesCollectionChanged;

         // Every new instance starts with a generated Id; FixTemporaryIdsOnObjectGraph replaces it
         // only when it is zero or negative.
         _id = LantavoIdGenerator.GenerateNewInt64<LantavoCostTrackingData>();
      }

      #endregion

      #region properties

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
               RaisePropertyChanged(nameof(Id));
            }
         }
      }

      /// <summary>
      /// Gets or sets the coverage in m²
      /// </summary>
      [DataMember]
      public double Coverage
      {
         get { return _coverage; }
         set
         {
            if (_coverage != value)
            {
               _coverage = value;
               RaisePropertyChanged(nameof(Coverage));
            }
         }
      }

      /// <summary>
      /// Gets or sets the coverage in m², ignoring parts of the job that are white, recognizing a white color only if it's pure white, i.e. 0% CMYK.
      /// </summary>
      [DataMember]
      public double NonwhiteCoverage
      {
         get { return _nonwhiteCoverage; }
         set
         {
            if (_nonwhiteCoverage != value)
            {
               _nonwhiteCoverage = value;
               RaisePropertyChanged(nameof(NonwhiteCoverage));
            }
         }
      }

      /// <summary>
      /// Gets or sets the roll height in m.
      /// </summary>
      [DataMember]
      public double RollHeight
      {
         get { return _rollHeight; }
         set
         {
            if (_rollHeight != value)
            {
               _rollHeight = value;
               RaisePropertyChanged(nameof(RollHeight));
            }
         }
      }

      /// <summary>
      /// Gets or sets the roll width in m.
      /// </summary>
      [DataMember]
      public double RollWidth
      {
         get { return _rollWidth; }
         set
         {
            if (_rollWidth != value)
            {
               _rollWidth = value;
               RaisePropertyChanged(nameof(RollWidth));
            }
         }
      }

      /// <summary>
      /// Gets or sets last time the printer printed this job.
      /// </summary>
      [DataMember]
      public DateTime? LastPrintedAt
      {
         get { return _lastPrintedAt; }
         set
         {
            if (_lastPrintedAt != value)
            {
               _lastPrintedAt = value;
               RaisePropertyChanged(nameof(LastPrintedAt));
            }
         }
      }

      #endregion

      #region navigation properties

      /// <summary>
      /// Gets or sets the plane coverages.
      /// </summary>
      [DataMember]
      public LantavoTrackableCollection<LantavoPlaneCoverage> PlaneCoverages
      {
         get
         {
            // DataContractSerializer does not run the constructor, so after deserialization
            // without a PlaneCoverages member the field can be null; the collection and its
            // handler are created on first access instead.
            if (_planeCoverages == null)
            {
               _planeCoverages = new LantavoTrackableCollection<LantavoPlaneCoverage>();
               _planeCoverages.CollectionChanged += FixupOnPlaneCoveragesCollectionChanged;
            }

            return _planeCoverages;
         }
         set
         {
            // Null is rejected, so PlaneCoverages never returns null to callers.
            if (value == null)
            {
               throw new ArgumentNullException(nameof(value));
            }

            // Assigning the current collection again is a no-op, so the handler is never attached
            // twice and no change is raised.
            if (!ReferenceEquals(_planeCoverages, value))
            {
               if (_planeCoverages != null)
               {
                  // Detaching keeps later edits of the old collection from setting
                  // CostTrackingData on its items to this instance.
                  _planeCoverages.CollectionChanged -= FixupOnPlaneCoveragesCollectionChanged;
               }

               _planeCoverages = value;
               if (_planeCoverages != null)
               {
                  _planeCoverages.CollectionChanged += FixupOnPlaneCoveragesCollectionChanged;
               }

               RaisePropertyChanged(nameof(PlaneCoverages));
            }
         }
      }

      /// <summary>
      /// Handles the CollectionChanged-event of the PlaneCoverages navigation property.
      /// </summary>
      private void FixupOnPlaneCoveragesCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
      {
         // While the serializer fills the object, collection changes do not touch the items'
         // CostTrackingData.
         if (IsDeserializing)
         {
            return;
         }

         // A Move keeps the same items in the collection, so the back-links stay valid.
         if (e == null || e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Move)
         {
            return;
         }

         if (e.NewItems != null)
         {
            foreach (LantavoPlaneCoverage item in e.NewItems)
            {
               item.CostTrackingData = this;
            }
         }

         if (e.OldItems != null)
         {
            foreach (LantavoPlaneCoverage item in e.OldItems)
            {
               // Only clear the back-link if it still points here; an item already taken over by
               // another owner keeps that owner.
               if (ReferenceEquals(item.CostTrackingData, this) && (e.NewItems == null || !e.NewItems.Contains(item)))
               {
                  item.CostTrackingData = null;
               }
            }
         }
      }

      #endregion

      #region ILantavoJobDefinitionEntity<LantavoCostTrackingData> Members

      /// <summary>
      /// An <see cref="IEqualityComparer{T}"/> resembling equality solely based on the <see cref="Id"/> property.
      /// </summary>
      public static readonly IEqualityComparer<LantavoCostTrackingData> IdComparer = new LantavoTransformationComparer<LantavoCostTrackingData, long>(x => x.Id);

      /// <summary>
      /// Fixes the temporary id's on the object graph spawning from this entity. This includes all objects to which there is a navigation path
      /// and those which are reachable by parent navigation and the referenced objects of those just mentioned.
      /// </summary>
      public virtual void FixTemporaryIdsOnObjectGraph()
      {
         // Ids of zero or below count as temporary; positive Ids are kept. Children are fixed
         // after the parent.
         if (Id <= 0)
            Id = LantavoIdGenerator.GenerateNewInt64<LantavoCostTrackingData>();
         PlaneCoverages.CallOnItems(item => item.FixTemporaryIdsOnObjectGraph());
      }

      /// <summary>
      /// Compares this instance to another instance and returns a value indicating whether they value equal.
      /// </summary>
      /// <param name="other">Other instance.</param>
      /// <param name="ignoreId">Value indicating whether to ignore those properties which serve as unique object identifiers.</param>
      /// <returns>true if instances are value equal, false otherwise.</returns>
      public virtual bool ValueEquals(LantavoCostTrackingData other, bool ignoreId)
      {
         if (other == null) return false;
         if (ReferenceEquals(other, this)) return true;
         if (other.GetType() != GetType()) return false;
         // With ignoreId true, two instances differing only in Id compare equal.
         if (Id != other.Id && !ignoreId) return false;
         // Doubles are compared exactly, so 0.1 + 0.2 does not equal 0.3 here.
         if (Coverage != other.Coverage) return false;
         if (NonwhiteCoverage != other.NonwhiteCoverage) return false;
         if (RollHeight != other.RollHeight) return false;
         if (RollWidth != other.RollWidth) return false;
         if (LastPrintedAt != other.LastPrintedAt) return false;
         // A null list on this side only matches a null list on the other; the items are compared
         // value-wise through the helper with the same ignoreId.
         if (!(PlaneCoverages == null ? other.PlaneCoverages == null : LantavoEqualityTools.ValueEqualsItemWise(PlaneCoverages, other.PlaneCoverages, ignoreId))) return false;
         return true;
      }

      /// <summary>
      /// Updates the properties in this entity to have exactly the same values of the other instance.
      /// </summary>
      /// <param name="other">Target which holds the values to copy from.</param>
      /// <param name="actionWhenRemoved">An action to be taken on objects when they are regarded as removed from an object graph.</param>
      public void ValueEqualizeTo(LantavoCostTrackingData other, Action<object> actionWhenRemoved)
      {
         if (other == null)
         {
            throw new ArgumentNullException(nameof(other));
         }

         // the ids hold the key and we assume they are not changed, so they do not have to be updated

         Coverage = other.Coverage;
         NonwhiteCoverage = other.NonwhiteCoverage;
         RollHeight = other.RollHeight;
         RollWidth = other.RollWidth;
         LastPrintedAt = other.LastPrintedAt;

         // Here plane coverages are paired by IdComparer, unlike Merge, which pairs them by
         // PlaneColor; actionWhenRemoved is handed on to the item-wise update.
         LantavoNewToolsPortable.UpdateFrom<LantavoPlaneCoverage>(PlaneCoverages, other.PlaneCoverages, LantavoPlaneCoverage.IdComparer, (x, y) => x.ValueEqualizeTo(y, actionWhenRemoved), null, actionWhenRemoved, null);
      }

      /// <summary>
      /// Implements a method to enable the recursive traversal of the object graph spawning from this entity. This includes all objects to which there is a navigation path
      /// and those which are reachable by parent and backlink navigation and the referenced objects of those just mentioned.
      /// </summary>
      /// <remarks>
      /// This method takes all reachable object pair-wise in order to provide knowledge of the parent objects. For example, if the <paramref name="initialAction"/>
      /// is used to formulate an expression which involves the parent of a certain item as provided by the <paramref name="parentAction"/>, then the object graph must
      /// be traversed pair-wise in order not to lose track of the parent object.
      /// </remarks>
      /// <param name="initialAction">The action which is invoked initially for each item with an appropriate concrete type.</param>
      /// <param name="parentAction">A secondary action which is invoked for each item and its respective parent item in the hierarchy
      /// the navigation path is thought to represent.</param>
      /// <param name="finalAction">The action which is invoked finally for each item with an appropriate concrete type.</param>
      /// <param name="exclusion">A predicate indicating an exclusion of a statement executing the action on a certain object item.</param>
      public virtual void CallOnObjectGraph(Action<ILantavoJobDefinitionEntity> initialAction, Action<ILantavoJobDefinitionEntity, ILantavoJobDefinitionEntity> parentAction, Action<ILantavoJobDefinitionEntity> finalAction, Func<ILantavoJobDefinitionEntity, bool> exclusion)
      {
         // An excluded node skips its own actions and its whole subtree, including finalAction.
         if (exclusion?.Invoke(this) == true)
         {
            return;
         }

         // initialAction runs before the children and finalAction after them. parentAction is
         // never called for this type, which has no parent navigation property.
         initialAction?.Invoke(this);

         PlaneCoverages.CallOnItems(item => item.CallOnObjectGraph(initialAction, parentAction, finalAction, exclusion));

         finalAction?.Invoke(this);
      }

      /// <summary>
      /// Gets the name of the parent navigation property if it exists otherwise null.
      /// </summary>
      public virtual string ParentNavigationPropertyName => ParentNavigationPropertyNameStatic;

      /// <summary>
      /// Gets all non-parent navigation properties in the object hierarchy (though shallow) including file details.
      /// </summary>
      public virtual IReadOnlyList<string> NonParentNavigationPropertyNamesWithFileDetail => NonParentNavigationPropertyNamesStatic;

      /// <summary>
      /// Gets all non-parent navigation properties in the object hierarchy (though shallow) excluding file details.
      /// </summary>
      public virtual IReadOnlyList<string> NonParentNavigationPropertyNamesWithoutFileDetail => NonParentNavigationPropertyNamesStatic;

      /// <summary>
      /// Gets all non-parent navigation paths in the object hierarchy (all possible paths).
      /// </summary>
      public virtual IReadOnlyList<string> NonParentNavigationPropertyPaths => NonParentNavigationPropertyPathsStatic;

      /// <summary>
      /// Gets all paths to all pertinent non-parent navigation paths (no tails).
      /// </summary>
      public virtual IReadOnlyList<string> NonParentNavigationPropertyPathsReduced => NonParentNavigationPropertyPathsReducedStatic;

      /// <summary>
      /// Gets the name of the parent navigation property if it exists otherwise null.
      /// </summary>
      public static string ParentNavigationPropertyNameStatic { get; } = null;

      /// <summary>
      /// Gets all non-parent navigation properties in the object hierarchy (though shallow).
      /// </summary>
      public static IReadOnlyList<string> NonParentNavigationPropertyNamesStatic { get; } = new List<string> { "PlaneCoverages" };

      /// <summary>
      /// Gets all non-parent navigation paths in the object hierarchy (all possible paths).
      /// </summary>
      public static IReadOnlyList<string> NonParentNavigationPropertyPathsStatic { get; } = new List<string> { "PlaneCoverages" };

      /// <summary>
      /// Gets all paths to all pertinent non-parent navigation paths (no tails).
      /// </summary>
      public static IReadOnlyList<string> NonParentNavigationPropertyPathsReducedStatic { get; } = new List<string> { "PlaneCoverages" };

      #endregion

      #region INotifyPropertyChanged

      /// <summary>
      /// Occurs when a property value changes.
      /// </summary>
      public event PropertyChangedEventHandler PropertyChanged;

      /// <summary>
      /// Raises the <see cref="PropertyChanged"/> event.
      /// </summary>
      /// <param name="propertyName">Name of the changed property.</param>
      /// <exception cref="System.ArgumentNullException"><paramref name="propertyName"/> is null or empty.</exception> 
      protected void RaisePropertyChanged(string propertyName)
      {
         LantavoNewToolsPortable.Raise(PropertyChanged, this, new PropertyChangedEventArgs(propertyName));
      }

      #endregion

      #region serialization handling

      /// <summary>
      /// Gets a value indicating whether currently in deserialization.
      /// </summary>
      protected bool IsDeserializing
      {
         get;
         private set;
      }

      /// <summary>
      /// Called when deserialization is about to start.
      /// </summary>
      /// <param name="context">The streaming context.</param>
      [OnDeserializing]
      public void OnDeserializingMethod(StreamingContext context)
      {
         // The flag is per instance and is reset by OnDeserializedMethod; the fixup handler checks
         // it.
         IsDeserializing = true;
      }

      /// <summary>
      /// Called when deserialization is done.
      /// </summary>
      /// <param name="context">The streaming context.</param>
      [OnDeserialized]
      public void OnDeserializedMethod(StreamingContext context)
      {
         IsDeserializing = false;
      }

      #endregion
   }
}
