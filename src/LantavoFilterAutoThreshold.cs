using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;

using De.Lantavo.Common;

namespace De.Lantavo.Common.Model
{
    /// <summary>
    ///     Automatic threshold filter of a filter chain. It holds no values of its own besides the
    ///     Id; its presence in a chain is what counts.
    /// </summary>
    [DataContract(IsReference = true)]
    public class LantavoFilterAutoThreshold : INotifyPropertyChanged, ILantavoJobDefinitionEntity<LantavoFilterAutoThreshold>
    {
        private long _id;

        #region Constructors

        /// <summary>
        ///     Initializes a new instance with a new Id.
        /// </summary>
        public LantavoFilterAutoThreshold()
        {
            _id = LantavoIdGenerator.GenerateNewInt64<LantavoFilterAutoThreshold>();
        }

        #endregion

        #region Methods

        /// <summary>
        ///     Copies the content of the given source; there is no content besides the Id, which is
        ///     kept.
        /// </summary>
        public void CopyContent(LantavoFilterAutoThreshold source)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }
        }

        /// <summary>
        ///     Resets the filter; there are no values to reset.
        /// </summary>
        public void Reset()
        {
        }

        /// <summary>
        ///     Returns whether the content of this and other is equal.
        /// </summary>
        public bool ContentEquals(LantavoFilterAutoThreshold other, bool ignoreId)
        {
            return ValueEquals(other, ignoreId);
        }

        #endregion

        #region Properties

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

        #region Implementation of INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            LantavoNewToolsPortable.Raise(PropertyChanged, this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion

        #region Implementation of ILantavoJobDefinitionEntity

        /// <summary>
        ///     Compares instances by their Id.
        /// </summary>
        public static readonly IEqualityComparer<LantavoFilterAutoThreshold> IdComparer =
            new LantavoTransformationComparer<LantavoFilterAutoThreshold, long>(x => x.Id);

        /// <summary>
        ///     Replaces a temporary Id (0 or below) by a new one.
        /// </summary>
        public virtual void FixTemporaryIdsOnObjectGraph()
        {
            if (Id <= 0)
            {
                Id = LantavoIdGenerator.GenerateNewInt64<LantavoFilterAutoThreshold>();
            }
        }

        /// <summary>
        ///     Returns whether this and other are equal: same type, and the same Id unless ignored.
        /// </summary>
        public virtual bool ValueEquals(LantavoFilterAutoThreshold other, bool ignoreId)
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

            return ignoreId || Id == other.Id;
        }

        /// <summary>
        ///     Takes over the values of other; there are none besides the Id, which is kept.
        /// </summary>
        public void ValueEqualizeTo(LantavoFilterAutoThreshold other, Action<object> actionWhenRemoved)
        {
            if (other == null)
            {
                throw new ArgumentNullException("other");
            }
        }

        /// <summary>
        ///     Calls the actions on this instance; the filter has no child entities.
        /// </summary>
        public virtual void CallOnObjectGraph(
            Action<ILantavoJobDefinitionEntity> initialAction,
            Action<ILantavoJobDefinitionEntity, ILantavoJobDefinitionEntity> parentAction,
            Action<ILantavoJobDefinitionEntity> finalAction,
            Func<ILantavoJobDefinitionEntity, bool> exclusion)
        {
            if (exclusion != null && exclusion(this))
            {
                return;
            }

            initialAction?.Invoke(this);
            finalAction?.Invoke(this);
        }

        public virtual string ParentNavigationPropertyName { get { return null; } }

        public virtual IReadOnlyList<string> NonParentNavigationPropertyNamesWithFileDetail { get { return NonParentNavigationPropertyNamesStatic; } }

        public virtual IReadOnlyList<string> NonParentNavigationPropertyNamesWithoutFileDetail { get { return NonParentNavigationPropertyNamesStatic; } }

        public virtual IReadOnlyList<string> NonParentNavigationPropertyPaths { get { return NonParentNavigationPropertyNamesStatic; } }

        public virtual IReadOnlyList<string> NonParentNavigationPropertyPathsReduced { get { return NonParentNavigationPropertyNamesStatic; } }

        public static IReadOnlyList<string> NonParentNavigationPropertyNamesStatic { get; } = new List<string>();

        #endregion
    }
}
