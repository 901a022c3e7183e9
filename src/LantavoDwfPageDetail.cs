using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace De.Lantavo.Common.Model
{
   /// <summary>
   /// This class implements a DWF page detail.
   /// </summary>
   [DataContract(IsReference = true)]
   public class LantavoDwfPageDetail : LantavoPageDetail, ILantavoJobDefinitionEntity<LantavoDwfPageDetail>
   {
      #region constructors

      /// <summary>
      /// Instantiates a new instance of this type.
      /// </summary>
      public LantavoDwfPageDetail()
      {

      }

      #endregion

      #region ILantavoJobDefinitionEntity<LantavoDwfPageDetail> Members

      /// <summary>
      /// Fixes the temporary id's on the object graph spawning from this entity. This includes all objects to which there is a navigation path
      /// and those which are reachable by parent navigation and the referenced objects of those just mentioned.
      /// </summary>
      public override void FixTemporaryIdsOnObjectGraph()
      {
         // This type adds no state of its own, so id fixing is entirely the base class's.
         base.FixTemporaryIdsOnObjectGraph();
      }

      /// <summary>
      /// Compares this instance to another instance and returns a value indicating whether they value equal.
      /// </summary>
      /// <param name="other">Other instance.</param>
      /// <param name="ignoreId">Value indicating whether to ignore those properties which serve as unique object identifiers.</param>
      /// <returns>true if instances are value equal, false otherwise.</returns>
      public virtual bool ValueEquals(LantavoDwfPageDetail other, bool ignoreId)
      {
          // After the null and reference shortcuts, equality is the base comparison alone, since
          // this type has no extra fields.
          if (other == null) return false;
          if (ReferenceEquals(other, this)) return true;

          if (!base.ValueEquals(other, ignoreId)) return false;
          return true;
      }

      /// <summary>
      /// Routes calls made through a LantavoPageDetail reference to the typed overload. A page
      /// detail of another type becomes null through the cast and compares unequal.
      /// </summary>
      public override bool ValueEquals(LantavoPageDetail other, bool ignoreId)
      {
         return ValueEquals(other as LantavoDwfPageDetail, ignoreId);
      }

      /// <summary>
      /// Updates the properties in this entity to have exactly the same values of the other instance.
      /// </summary>
      /// <param name="other">Target which holds the values to copy from.</param>
      /// <param name="actionWhenRemoved">An action to be taken on objects when they are regarded as removed from an object graph.</param>
      public void ValueEqualizeTo(LantavoDwfPageDetail other, Action<object> actionWhenRemoved)
      {
         // There is nothing beyond the base values to copy.
         base.ValueEqualizeTo(other, actionWhenRemoved);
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
      public override void CallOnObjectGraph(Action<ILantavoJobDefinitionEntity> initialAction, Action<ILantavoJobDefinitionEntity, ILantavoJobDefinitionEntity> parentAction, Action<ILantavoJobDefinitionEntity> finalAction, Func<ILantavoJobDefinitionEntity, bool> exclusion)
      {
         // An excluded page skips its own actions and everything below it, including finalAction.
         if (exclusion?.Invoke(this) == true)
         {
            return;
         }

         initialAction?.Invoke(this);

         // FileDetail is the parent named by ParentNavigationPropertyNameStatic; it is passed as
         // it stands, even when null.
         parentAction?.Invoke(this, FileDetail);

         // PageGraphicsEngineError is optional and skipped when null; ColorSpaceInfos is used
         // without a null check and must be set.
         PageGraphicsEngineError?.CallOnObjectGraph(initialAction, parentAction, finalAction, exclusion);

         ColorSpaceInfos.CallOnItems(item => item.CallOnObjectGraph(initialAction, parentAction, finalAction, exclusion));

         // finalAction runs only after both children are traversed. The overriding properties
         // below return the static lists of this type, which hide the base ones with new, so
         // callers holding a base reference still get these lists.
         finalAction?.Invoke(this);
      }

      /// <summary>
      /// Gets the name of the parent navigation property if it exists otherwise null.
      /// </summary>
      public override string ParentNavigationPropertyName => ParentNavigationPropertyNameStatic;

      /// <summary>
      /// Gets all non-parent navigation properties in the object hierarchy (though shallow) including file details.
      /// </summary>
      public override IReadOnlyList<string> NonParentNavigationPropertyNamesWithFileDetail => NonParentNavigationPropertyNamesStatic;

      /// <summary>
      /// Gets all non-parent navigation properties in the object hierarchy (though shallow) excluding file details.
      /// </summary>
      public override IReadOnlyList<string> NonParentNavigationPropertyNamesWithoutFileDetail => NonParentNavigationPropertyNamesStatic;

      /// <summary>
      /// Gets all non-parent navigation paths in the object hierarchy (all possible paths).
      /// </summary>
      public override IReadOnlyList<string> NonParentNavigationPropertyPaths => NonParentNavigationPropertyPathsStatic;

      /// <summary>
      /// Gets all paths to all pertinent non-parent navigation paths (no tails).
      /// </summary>
      public override IReadOnlyList<string> NonParentNavigationPropertyPathsReduced => NonParentNavigationPropertyPathsReducedStatic;

      #endregion
      
      #region statics

      /// <summary>
      /// Gets the name of the parent navigation property if it exists otherwise null.
      /// </summary>
      public static new string ParentNavigationPropertyNameStatic { get; } = nameof(FileDetail);

      /// <summary>
      /// Gets all non-parent navigation properties in the object hierarchy (though shallow).
      /// </summary>
      public static new IReadOnlyList<string> NonParentNavigationPropertyNamesStatic { get; } = new List<string> { "ColorSpaceInfos", "PageGraphicsEngineError" };

      /// <summary>
      /// Gets all non-parent navigation paths in the object hierarchy (all possible paths).
      /// </summary>
      public static new IReadOnlyList<string> NonParentNavigationPropertyPathsStatic { get; } = new List<string> { "ColorSpaceInfos", "PageGraphicsEngineError", "PageGraphicsEngineError.SetupStringKeyValues" };

      /// <summary>
      /// Gets all paths to all pertinent non-parent navigation paths (no tails).
      /// </summary>
      public static new IReadOnlyList<string> NonParentNavigationPropertyPathsReducedStatic { get; } = new List<string> { "ColorSpaceInfos", "PageGraphicsEngineError.SetupStringKeyValues" };

      #endregion
   }
}
