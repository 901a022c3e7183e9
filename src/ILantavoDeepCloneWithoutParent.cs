namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// This interface describes a mechanism which is able to deep-clone
    /// all of its children (including grand-children ...), apart from
    /// its direct parent.
    /// </summary>
    public interface ILantavoDeepCloneWithoutParent<T> where T : class
    {
        /// <summary>
        /// The name of the foreign key property of the parent name when it is saved in the database.
        /// </summary>
        string ParentForeignKey { get; }

        /// <summary>
        /// This property is necessary to build the object graph after the parent has been discarded once this object has been cloned.
        /// </summary>
        System.Nullable<long> ParentId { get; }

        /// <summary>
        /// This property is necessary to build the object graph after the parent has been discarded once this object has been cloned.
        /// Do not set this property directly. Call DeepCloneWithoutParent() or DeepCloneWithParentStub().
        /// </summary>
        object ParentObject { get; }

        /// <summary>
        /// Do a deep clone with this client and all its children and their children and ...,
        /// but *without* its direct parent ParentClient. Useful in case you want to move this client
        /// without its parent to elsewhere in the object tree.
        /// In that case, you need to set it's ParentClient afterwards and then call DeepCloneWithoutParent() on the new parent.
        /// A copy will be made where any parent-child relations from the parent down a branch to this client will have changed and
        /// are the sole reason for the excluding of the parent.
        /// </summary>
        /// <returns>clone of the source</returns>
        T DeepCloneWithoutParent();

        /// <summary>
        /// Do a deep copy without the direct parent, but with an empty parent object.
        /// This enables us to do the copy into a different environment.
        /// </summary>
        T DeepCloneWithParentStub();
    }
}
