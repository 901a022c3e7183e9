/*
 * Records one color plane's coverage value together with an Int64 Id and an optional parent
 * CostTrackingData, raising PropertyChanged only on real changes. Assigning CostTrackingData keeps
 * both sides of the relation consistent by moving this object between the parents' PlaneCoverages
 * collections, except while deserialization is in progress. ValueEquals and ValueEqualizeTo deal
 * only with Id, color and coverage, never with the parent link. CallOnObjectGraph visits this node
 * alone and reports CostTrackingData as its parent, and the static lists name that parent property
 * and no child paths.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using De.Lantavo.Common;

namespace De.Lantavo.Common.Model
{
  /// <summary>
  /// Describes the color coverage by color plane
  /// </summary>
  [DataContract(IsReference = true)]
  [KnownType(typeof(LantavoCostTrackingData))]
  public class LantavoPlaneCoverage : INotifyPropertyChanged, ILantavoJobDefinitionEntity<LantavoPlaneCoverage>, ILantavoJobDefinitionEntity, ILantavoValueEquatable<LantavoPlaneCoverage>, ILantavoValueEqualizable<LantavoPlaneCoverage>, ILantavoEntityId, ILantavoEntityId<long>
  {
    #region Constructors

    public LantavoPlaneCoverage() : base()
    {
      // Each instance gets a new id from the generator keyed by this type.
      // FixTemporaryIdsOnObjectGraph replaces only ids that are zero or negative.
      _id = LantavoIdGenerator.GenerateNewInt64<LantavoPlaneCoverage>();
    }

    public LantavoPlaneCoverage(LantavoColorantColor colorantColor, double coverage)
      : this()
    {
      PlaneColor = colorantColor;
      Coverage = coverage;
    }

    #endregion

    #region Members

    /// <summary>
    /// Projects each item to its Id, for comparing items by identity rather than by color and
    /// coverage values.
    /// </summary>
    public static readonly IEqualityComparer<LantavoPlaneCoverage> IdComparer = new LantavoTransformationComparer<LantavoPlaneCoverage, long>(
      (x) =>
      {
        return x.Id;
      }
    );

    private long _id;
    [DataMember]
    public long Id
    {
      get
      {
        return _id;
      }
      set
      {
        if (_id != value)
        {
          _id = value;

          RaisePropertyChanged("Id");
        }
      }
    }

    private LantavoColorantColor _planeColor;
    [DataMember]
    public LantavoColorantColor PlaneColor
    {
      get
      {
        return _planeColor;
      }
      set
      {
        if (_planeColor != value)
        {
          _planeColor = value;

          RaisePropertyChanged("PlaneColor");
        }
      }
    }

    private double _coverage;
    [DataMember]
    public double Coverage
    {
      get
      {
        return _coverage;
      }
      set
      {
        if (_coverage != value)
        {
          _coverage = value;

          RaisePropertyChanged("Coverage");
        }
      }
    }

    private LantavoCostTrackingData _costTrackingData;
    [DataMember]
    public LantavoCostTrackingData CostTrackingData
    {
      get
      {
        return _costTrackingData;
      }
      set
      {
        if (_costTrackingData != value)
        {
          // The old parent is kept so that FixupCostTrackingData can detach this object from it
          // after the field has already changed.
          var previousValue = _costTrackingData;
          _costTrackingData = value;
          FixupCostTrackingData(previousValue);
          RaisePropertyChanged("CostTrackingData");
        }
      }
    }
    private void FixupCostTrackingData(LantavoCostTrackingData previousValue)
    {
      // During deserialization the collections are left alone, so the parent collections hold only
      // what the serialized data contains.
      if (IsDeserializing)
        return;

      // The Contains checks prevent duplicate entries and let the fixup run again without effect.
      // For example, moving from parent A to parent B removes this object from A.PlaneCoverages
      // and then adds it to B.PlaneCoverages.
      if (previousValue != null && previousValue.PlaneCoverages.Contains(this))
      {
        previousValue.PlaneCoverages.Remove(this);
      }

      if (CostTrackingData != null && !CostTrackingData.PlaneCoverages.Contains(this))
      {
        CostTrackingData.PlaneCoverages.Add(this);
      }
    }
    #endregion

    #region ILantavoJobDefinitionEntity Members

    public virtual void FixTemporaryIdsOnObjectGraph()
    {
      // Zero or negative ids are treated as temporary and replaced, and positive ids are kept. The
      // setter raises PropertyChanged for "Id".
      if (Id <= 0)
      {
        Id = LantavoIdGenerator.GenerateNewInt64<LantavoPlaneCoverage>();
      }
    }
    #endregion
    #region ILantavoValueEquatable, ILantavoValueEqualizable Members

    /// <summary>
    /// Value-Equality (does not check structure equality, because we compare value obtained from different structures)
    /// </summary>
    /// <param name="other"></param>
    /// <returns>returns true when all members are equal</returns>
    /// <remarks>This might need some optimization...</remarks>
    public virtual bool ValueEquals(LantavoPlaneCoverage other, bool ignoreId)
    {
      if (other == null)
      {
        return false;
      }

      if (other == this)
      {
        return true;
      }

      if (other.GetType() != GetType())
      {
        return false;
      }

      // Different ids make the objects unequal only when ignoreId is false.
      if (Id != other.Id && !ignoreId)
      {
        return false;
      }

      if (this.PlaneColor != other.PlaneColor)
      {
        return false;
      }

      // Coverage is compared exactly as a double, so 0.1 + 0.2 against 0.3 counts as different.
      if (this.Coverage != other.Coverage)
      {
        return false;
      }

      return true;
    }

    /// <summary>
    /// Value-Equalizing of all members - Id not touched!
    /// </summary>
    /// <param name="other"></param>
    public void ValueEqualizeTo(LantavoPlaneCoverage other, Action<object> actionWhenRemoved)
    {
      // Parameter validation
      if (other == null)
      {
        throw new ArgumentNullException("other");
      }

      // 1. ID -> Don't touch
      // 2. Non-Reference members
      this.PlaneColor = other.PlaneColor;
      // Id and CostTrackingData are not copied, so this object keeps its identity and its parent.
      this.Coverage = other.Coverage;

      // 3. Reference members...

      // 4. Collections...
    }
    #endregion


    #region TreeNode like structure methods

    public virtual void CallOnObjectGraph(Action<ILantavoJobDefinitionEntity> initialAction, Action<ILantavoJobDefinitionEntity, ILantavoJobDefinitionEntity> parentAction, Action<ILantavoJobDefinitionEntity> finalAction, Func<ILantavoJobDefinitionEntity, bool> exclusion)
    {
      // The exclusion test runs before any action, so an excluded node gets no callbacks at all.
      if (exclusion != null && exclusion(this))
        return;

      if (initialAction != null)
        initialAction(this);
      // parentAction receives CostTrackingData even when it is null. No child nodes follow.
      if (parentAction != null) // LantavoPlaneCoverage does not contain 1:n collections
        parentAction(this, CostTrackingData);
      if (finalAction != null)
        finalAction(this);
    }

    public virtual string ParentNavigationPropertyName
    {
      get
      {
        return ParentNavigationPropertyNameStatic;
      }
    }

    public virtual IReadOnlyList<string> NonParentNavigationPropertyNamesWithFileDetail
    {
      get
      {
        return NonParentNavigationPropertyNamesStatic;
      }
    }

    public virtual IReadOnlyList<string> NonParentNavigationPropertyNamesWithoutFileDetail
    {
      get
      {
        return NonParentNavigationPropertyNamesStatic;
      }
    }

    public virtual IReadOnlyList<string> NonParentNavigationPropertyPaths
    {
      get
      {
        return NonParentNavigationPropertyPathsStatic;
      }
    }

    public virtual IReadOnlyList<string> NonParentNavigationPropertyPathsReduced
    {
      get
      {
        return NonParentNavigationPropertyPathsReducedStatic;
      }
    }

    /// <summary>
    /// Names the back-reference property. The three lists below are empty because this entity has
    /// no child navigation properties.
    /// </summary>
    public static string ParentNavigationPropertyNameStatic
    {
      get;
    } = "CostTrackingData";

    public static IReadOnlyList<string> NonParentNavigationPropertyNamesStatic
    {
      get;
    } = new List<string>();

    public static IReadOnlyList<string> NonParentNavigationPropertyPathsStatic
    {
      get;
    } = new List<string>();

    public static IReadOnlyList<string> NonParentNavigationPropertyPathsReducedStatic
    {
      get;
    } = new List<string>();
    #endregion

    #region INotifyPropertyChanged Members

    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// Raises a property for the given property
    /// </summary>
    /// <param name="propertyName">Name of changed member</param>
    protected void RaisePropertyChanged(string propertyName)
    {
      LantavoNewToolsPortable.Raise(PropertyChanged, this, new PropertyChangedEventArgs(propertyName));
    }

    #endregion

    #region IsDeserializing

    /// <summary>
    /// This flag is true only between the OnDeserializing and OnDeserialized callbacks, and
    /// FixupCostTrackingData reads it to skip collection updates in that window.
    /// </summary>
    protected bool IsDeserializing { get; private set; } = false;

    /// <summary>
    /// BeginEdit method.
    /// Called from WCF after the (de-)serialization instantiated the object, before stream is filled.
    /// </summary>
    /// <param name="context"></param>
    [OnDeserializing]
    public void OnDeserializingMethod(StreamingContext context)
    {
      IsDeserializing = true;
    }

    /// <summary>
    /// EndEdit method.
    /// Called from WCF when the (de-)serialization is almost finished.
    /// </summary>
    /// <param name="context"></param>
    [OnDeserialized]
    public void OnDeserializedMethod(StreamingContext context)
    {
      IsDeserializing = false;
    }
    #endregion
  }
}
