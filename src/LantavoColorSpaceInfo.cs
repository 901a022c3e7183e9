/*
 * Holds a color space value and an embedded-profile flag as a child entry of a LantavoPageDetail.
 * Assigning PageDetail keeps the two-way link in step: the object removes itself from the old
 * parent's ColorSpaceInfos and adds itself to the new parent's, except while the serializer is
 * filling it in. The Id comes from LantavoIdGenerator. Value comparison and equalizing cover only
 * ColorSpace and EmbeddedProfileAvailable. Graph walks see the page detail as this object's parent
 * and find no children.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// The properties of a color space that occured in a color space scan job.
    /// </summary>
    [DataContract(IsReference = true)]
    [KnownType(typeof(LantavoPageDetail))]
    public class LantavoColorSpaceInfo : System.ComponentModel.INotifyPropertyChanged, ILantavoJobDefinitionEntity<LantavoColorSpaceInfo>
    {
        #region Construction

        /// <summary>
        /// Initializes an instance.
        /// </summary>
        public LantavoColorSpaceInfo()
        {
            // Deserialization skips constructors, so an instance read from a stream takes its Id
            // from the data instead.
            _id = LantavoIdGenerator.GenerateNewInt64<LantavoColorSpaceInfo>();
        }

        #endregion

        #region Members

        #region Id
        private long _id;
        /// <summary>
        /// A unique identifier for this object.
        /// </summary>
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
        #endregion

        #region ColorSpace
        private De.Lantavo.Common.LantavoColorSpace _colorSpace;
        /// <summary>
        /// The color space that's discovered by a color space scan job.
        /// </summary>
        [DataMember]
        public De.Lantavo.Common.LantavoColorSpace ColorSpace
        {
            get
            {
                return _colorSpace;
            }
            set
            {
                if (_colorSpace != value)
                {
                    _colorSpace = value;
                    RaisePropertyChanged("ColorSpace");
                }
            }
        }
        #endregion

        #region EmbeddedProfileAvailable
        private bool _embeddedProfileAvailable;
        /// <summary>
        /// Depending on the type of entry, this may indicate whether an embedded color profile of the source is available.
        /// </summary>
        [DataMember]
        public bool EmbeddedProfileAvailable
        {
            get
            {
                return _embeddedProfileAvailable;
            }
            set
            {
                if (_embeddedProfileAvailable != value)
                {
                    _embeddedProfileAvailable = value;
                    RaisePropertyChanged("EmbeddedProfileAvailable");
                }
            }
        }
        #endregion

        #region PageDetail
        private LantavoPageDetail _pageDetail;
        /// <summary>
        /// The parent for this child. A color space info item is the detail of a page detail instance. The result of scanning a page page.
        /// </summary>
        [DataMember]
        public LantavoPageDetail PageDetail
        {
            get
            {
                return _pageDetail;
            }
            set
            {
                // This is a reference check, so reassigning the same parent does nothing. No fixup
                // or event repeats even if a collection handler writes the same value back.
                if (!object.ReferenceEquals(_pageDetail, value))
                {
                    // The old parent is kept so FixupPageDetail can detach from it after the field
                    // already holds the new one. The event is raised only after both collections
                    // have been updated.
                    var originalValue = _pageDetail;
                    _pageDetail = value;

                    FixupPageDetail(originalValue);

                    RaisePropertyChanged("PageDetail");
                }
            }
        }
        /// <summary>
        /// Keeps the parent's ColorSpaceInfos in step with this property. For example, moving an
        /// entry from page A to page B removes it from A's list and adds it to B's, while setting
        /// null only removes it from A. The Contains checks before Remove and Add prevent the entry
        /// from being listed twice.
        /// </summary>
        private void FixupPageDetail(LantavoPageDetail previousValue)
        {
            // During deserialization no collection is edited, so the parent's list stays exactly
            // as the serializer builds it.
            if (IsDeserializing)
                return;

            if (previousValue != null && previousValue.ColorSpaceInfos.Contains(this))
            {
                previousValue.ColorSpaceInfos.Remove(this);
            }

            if (PageDetail != null)
            {
                if (!PageDetail.ColorSpaceInfos.Contains(this))
                {
                    PageDetail.ColorSpaceInfos.Add(this);
                }
            }
        }
        #endregion

        /// <summary>
        /// Replaces an Id of zero or below with a fresh one; the parent page detail is not visited.
        /// </summary>
        public virtual void FixTemporaryIdsOnObjectGraph()
        {
            if (Id <= 0)
            {
                Id = LantavoIdGenerator.GenerateNewInt64<LantavoColorSpaceInfo>();
            }
        }

        /// <summary>
        /// A comparer which compares two instances of the type <see cref="LantavoColorSpaceInfo"/> by their <see cref="LantavoColorSpaceInfo.Id"/> property.
        /// </summary>
        public static readonly IEqualityComparer<LantavoColorSpaceInfo> IdComparer = new LantavoTransformationComparer<LantavoColorSpaceInfo, long>(delegate (LantavoColorSpaceInfo x) { return x.Id; });
        #endregion

        #region ILantavoValueEquatable<LantavoColorSpaceInfo> Members

        /// <summary>
        /// Id counts unless ignoreId is true. PageDetail is left out, so matching entries under
        /// different pages compare equal.
        /// </summary>
        public virtual bool ValueEquals(LantavoColorSpaceInfo other, bool ignoreId)
        {
            if (other == null)
                return false;

            if (Object.ReferenceEquals(other, this))
                return true;

            if (other.GetType() != GetType())
                return false;

            if (Id != other.Id && ignoreId == false)
                return false;

            if (ColorSpace != other.ColorSpace)
                return false;
            if (EmbeddedProfileAvailable != other.EmbeddedProfileAvailable)
                return false;
            return true;
        }

        /// <summary>
        /// Copies only ColorSpace and the flag; Id and PageDetail stay as they are, so equalizing
        /// never moves this entry to another page.
        /// </summary>
        public void ValueEqualizeTo(LantavoColorSpaceInfo other, Action<Object> actionWhenRemoved)
        {
            if (other == null)
                throw new ArgumentNullException("other");

            ColorSpace = other.ColorSpace;
            EmbeddedProfileAvailable = other.EmbeddedProfileAvailable;
        }
        #endregion

        #region ILantavoJobDefinitionEntity Members

        /// <summary>
        /// After the exclusion check, calls initialAction, then parentAction with this object and
        /// its PageDetail, which may be null, then finalAction. No further nodes are walked from
        /// here.
        /// </summary>
        public virtual void CallOnObjectGraph(Action<ILantavoJobDefinitionEntity> initialAction, Action<ILantavoJobDefinitionEntity, ILantavoJobDefinitionEntity> parentAction, Action<ILantavoJobDefinitionEntity> finalAction, Func<ILantavoJobDefinitionEntity, bool> exclusion)
        {
            if (exclusion != null && exclusion(this))
                return;

            if (initialAction != null)
                initialAction(this);

            if (parentAction != null)
                parentAction(this, PageDetail);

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

        /// <summary>
        /// This value names the parent navigation property and is returned by the instance property
        /// for every entry.
        /// </summary>
        private static readonly string _parentNavigationPropertyNameStatic = "PageDetail";
        /// <summary>
        /// PageDetail
        /// </summary>
        public static string ParentNavigationPropertyNameStatic
        {
            get { return _parentNavigationPropertyNameStatic; }
        }

        /// <summary>
        /// Both variants share one static empty list.
        /// </summary>
        public virtual System.Collections.Generic.IReadOnlyList<string> NonParentNavigationPropertyNamesWithFileDetail
        {
            get
            {
                return NonParentNavigationPropertyNamesStatic;
            }
        }

        public virtual System.Collections.Generic.IReadOnlyList<string> NonParentNavigationPropertyNamesWithoutFileDetail
        {
            get
            {
                return NonParentNavigationPropertyNamesStatic;
            }
        }

        private static readonly System.Collections.Generic.IReadOnlyList<string> _nonParentNavigationPropertyNamesStatic =
            new System.Collections.Generic.List<string>(new string[] { });
        /// <summary>
        /// An empty list, since the type <see cref="LantavoColorSpaceInfo"/> has no non-parents for navigation.
        /// </summary>
        public static System.Collections.Generic.IReadOnlyList<string> NonParentNavigationPropertyNamesStatic
        {
            get { return _nonParentNavigationPropertyNamesStatic; }
        }

        /// <summary>
        /// The navigation property paths to all navigation properties, except the parent navigation property.
        /// </summary>
        public virtual System.Collections.Generic.IReadOnlyList<string> NonParentNavigationPropertyPaths
        {
            get
            {
                return NonParentNavigationPropertyPathsStatic;
            }
        }

        private static readonly System.Collections.Generic.IReadOnlyList<string> _nonParentNavigationPropertyPathsStatic =
            new System.Collections.Generic.List<string>();
        /// <summary>
        /// An empty list, since the type <see cref="LantavoColorSpaceInfo"/> has no non-parents for navigation.
        /// </summary>
        public static System.Collections.Generic.IReadOnlyList<string> NonParentNavigationPropertyPathsStatic
        {
            get { return _nonParentNavigationPropertyPathsStatic; }
        }

        public virtual System.Collections.Generic.IReadOnlyList<string> NonParentNavigationPropertyPathsReduced
        {
            get
            {
                return NonParentNavigationPropertyPathsReducedStatic;
            }
        }

        private static readonly System.Collections.Generic.IReadOnlyList<string> _nonParentNavigationPropertyPathsReducedStatic =
            new System.Collections.Generic.List<string>(new string[] { });
        /// <summary>
        /// An empty list, since the type <see cref="LantavoColorSpaceInfo"/> has no non-parents for navigation.
        /// </summary>
        public static System.Collections.Generic.IReadOnlyList<string> NonParentNavigationPropertyPathsReducedStatic
        {
            get { return _nonParentNavigationPropertyPathsReducedStatic; }
        }

        #endregion

        #region INotifyPropertyChanged Members

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Passes the current handler, this object and new event args for the given name to
        /// LantavoNewToolsPortable.Raise.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName)
        {
            De.Lantavo.Common.LantavoNewToolsPortable.Raise(PropertyChanged, this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }

        #endregion

        #region Deserialization

        /// <summary>
        /// True between the two serializer callbacks; FixupPageDetail reads it to skip collection
        /// edits.
        /// </summary>
        protected bool IsDeserializing { get; private set; }

        /// <summary>
        /// DataContractSerializer calls this before setting any member. A PageDetail read from the
        /// stream therefore goes through the setter without touching the parent's list.
        /// </summary>
        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }

        /// <summary>
        /// Runs once all members have been read; after this, PageDetail assignments update the
        /// parent collections again.
        /// </summary>
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
        }

        #endregion

    }
}
