using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// Graphics-engine error reported for a whole file; the sibling of <see cref="LantavoPageGraphicsEngineError"/>.
    /// </summary>
    [DataContract(IsReference = true)]
    public partial class LantavoFileGraphicsEngineError :
        LantavoGraphicsEngineError,
        ILantavoJobDefinitionEntity<LantavoFileGraphicsEngineError>, ILantavoValueEquatable<LantavoFileGraphicsEngineError>,
        ILantavoValueEqualizable<LantavoFileGraphicsEngineError>
    {
        public LantavoFileGraphicsEngineError()
        {
        }

        /// <summary>
        /// This class adds no entities of its own, so the Id rules come entirely from the base
        /// class.
        /// </summary>
        public override void FixTemporaryIdsOnObjectGraph()
        {
            base.FixTemporaryIdsOnObjectGraph();
        }

        public virtual bool ValueEquals(LantavoFileGraphicsEngineError other, bool ignoreId)
        {
            if (other == null) return false;
            if (other == this) return true;
            // The base comparison covers all the data, since this type declares no fields of its
            // own.
            if (!base.ValueEquals(other, ignoreId)) return false;

            return true;
        }

        public override bool ValueEquals(LantavoGraphicsEngineError other, bool ignoreId)
        {
            // A base-typed argument of any other runtime type becomes null here, so the comparison
            // returns false.
            return ValueEquals(other as LantavoFileGraphicsEngineError, ignoreId);
        }

        public void ValueEqualizeTo(LantavoFileGraphicsEngineError other, Action<object> actionWhenRemoved)
        {
            base.ValueEqualizeTo(other, actionWhenRemoved);
        }

        /// <summary>
        /// parentAction is not invoked for this entity because it declares no parent navigation. It
        /// is only passed down to the SetupStringKeyValues items.
        /// </summary>
        public override void CallOnObjectGraph(
            Action<ILantavoJobDefinitionEntity> initialAction,
            Action<ILantavoJobDefinitionEntity, ILantavoJobDefinitionEntity> parentAction,
            Action<ILantavoJobDefinitionEntity> finalAction,
            Func<ILantavoJobDefinitionEntity, bool> exclusion)
        {
            if ((exclusion?.Invoke(this) == true))
                return;
            initialAction?.Invoke(this);
            this.SetupStringKeyValues.CallOnItems(item =>
            {
                item.CallOnObjectGraph(initialAction, parentAction, finalAction, exclusion);
            });
            finalAction?.Invoke(this);
        }

        /// <summary>
        /// null means this entity has no parent navigation property. The 'new' statics hide the
        /// members of the same name in the file detail and the base class, and the overrides return
        /// them when called through a base reference.
        /// </summary>
        public static new string ParentNavigationPropertyNameStatic { get; } = null;
        public override string ParentNavigationPropertyName
        {
            get { return ParentNavigationPropertyNameStatic; }
        }

        public static new IReadOnlyList<string> NonParentNavigationPropertyNamesStatic { get; } =
            new List<string> { "SetupStringKeyValues" };
        public override IReadOnlyList<string> NonParentNavigationPropertyNamesWithFileDetail
        {
            get { return NonParentNavigationPropertyNamesStatic; }
        }
        public override IReadOnlyList<string> NonParentNavigationPropertyNamesWithoutFileDetail
        {
            get { return NonParentNavigationPropertyNamesStatic; }
        }

        public static new IReadOnlyList<string> NonParentNavigationPropertyPathsStatic { get; } =
            new List<string> { "SetupStringKeyValues" };
        public override IReadOnlyList<string> NonParentNavigationPropertyPaths
        {
            get { return NonParentNavigationPropertyPathsStatic; }
        }

        public static new IReadOnlyList<string> NonParentNavigationPropertyPathsReducedStatic { get; } =
            new List<string> { "SetupStringKeyValues" };
        public override IReadOnlyList<string> NonParentNavigationPropertyPathsReduced
        {
            get { return NonParentNavigationPropertyPathsReducedStatic; }
        }
    }
}
