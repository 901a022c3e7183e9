using System;
using System.Collections.Generic;

namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// This interface describes a LantavoJobDefinitionEntity which has
    /// to be part of a LantavoJobDefinition.
    ///
    /// LantavoJobDefinitionEntities are the only entities which shall appear in a Json
    /// representation of a jobDefinition.
    /// </summary>
    public interface ILantavoJobDefinitionEntity
    {
        /// <summary>
        /// Returns the name of the property in this object which holds the parent of this entity.
        ///
        /// This property is necessary to identify fields containing the parent of a job definition entity.
        /// </summary>
        string ParentNavigationPropertyName { get; }

        /// <summary>
        /// Returns the names of all properties with non-parent navigation properties.
        /// This includes all properties which aren't the parent.
        /// This includes also non-navigation properties.
        ///
        /// An example might be the children property of an object which is therefore a navigation property to an object below in the ObjectGraph.
        /// </summary>
        IReadOnlyList<string> NonParentNavigationPropertyNamesWithFileDetail { get; }

        /// <summary>
        /// Returns the names of all properties with non-parent navigation properties.
        /// This includes all properties which aren't the parent.
        /// This includes also non-navigation properties.
        ///
        /// An example might be the children property of an object which is therefore a navigation property to an object below in the ObjectGraph.
        /// </summary>
        IReadOnlyList<string> NonParentNavigationPropertyNamesWithoutFileDetail { get; }

        /// <summary>
        /// This method calls an action on the every LantavoJobDefinition object.
        /// The first object in the job definition (the job definition itself) will be processed by initialAction.
        /// Furthermore, this object will be processed by parentAction given the current job definition as the parent.
        /// Eventually, the finalAction will be called on the last object in the current object graph.
        /// The exclusion mask allows that some objects will not be processed.
        /// </summary>
        /// <param name="initialAction">Will be called on the current object</param>
        /// <param name="parentAction">Will be called for all objects in the object graph except for the current object. In addition, the second argument describes the parent of the current object.</param>
        /// <param name="finalAction">Will be called for the last object which is under the current object in the object</param>
        /// <param name="exclusion">Must return false for all objects which shall be part of the of the object processing inside of the object graph</param>
        void CallOnObjectGraph(Action<ILantavoJobDefinitionEntity> initialAction, Action<ILantavoJobDefinitionEntity, ILantavoJobDefinitionEntity> parentAction, Action<ILantavoJobDefinitionEntity> finalAction, Func<ILantavoJobDefinitionEntity, Boolean> exclusion);

        /// <summary>
        /// This method makes sure that all temporary ids are set to 0.
        /// </summary>
        void FixTemporaryIdsOnObjectGraph();
    }

    /// <summary>
    /// A job definition entity of type <typeparamref name="T"/>: it compares and equalizes itself with
    /// another instance of its own type and names the property paths below it.
    /// </summary>
    /// <typeparam name="T">The implementing entity type.</typeparam>
    public interface ILantavoJobDefinitionEntity<T> : ILantavoJobDefinitionEntity, ILantavoValueEquatable<T>, ILantavoValueEqualizable<T>
    {
        /// <summary>
        /// Paths of all non-parent navigation properties below this entity.
        /// </summary>
        IReadOnlyList<string> NonParentNavigationPropertyPaths { get; }

        /// <summary>
        /// Reduced form of <see cref="NonParentNavigationPropertyPaths"/> (without the instance entries).
        /// </summary>
        IReadOnlyList<string> NonParentNavigationPropertyPathsReduced { get; }
    }
}
