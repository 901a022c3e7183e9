/*
 * Defines a tag entity with change-notifying properties. Id, DisplayName, TagType, IsVisible,
 * IsActive and LocalizationKey are data members, while IsPrivate, UserSid, Order and IsInUse are
 * not serialized. The typed ValueEquals and ValueEqualizeTo work on the serialized fields, while
 * the list-entry ValueEquals and CopyContentFrom also cover Order, UserSid and IsInUse.
 * ContentEquals matches on DisplayName alone, ignoring case. Serialization enters a read lock on
 * an optional ReaderWriterLockSlim beforehand and exits it afterwards, and the tag reports no
 * navigation properties to object-graph code.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Threading;
using De.Lantavo.Common.Model;

namespace De.Lantavo.Common.Model
{
    [DataContract(IsReference = true)]
    public class LantavoTag
        : INotifyPropertyChanged, ILantavoJobDefinitionEntity<LantavoTag>, ILantavoJobDefinitionEntity, ILantavoValueEquatable<LantavoTag>, ILantavoValueEqualizable<LantavoTag>,
          ILantavoEntityId<int>, ILantavoListEntry, ILantavoIdAndTagType, ILantavoLocalizedDisplayName, ILantavoLocalizedDisplayNameReadOnly
    {                                       
        private int _id;

        private string _displayName;

        private LantavoTagType _tagType;

        private bool _isVisible;

        private bool _isActive;

        private string _localizationKey;

// ReSharper disable once InconsistentNaming
        private ReaderWriterLockSlim _readerWriterLock;

        private bool _isPrivate;

        private string _userSid;

        public LantavoTag()
        {
        }

        /// <summary>
        /// Serialized, and compared by both ValueEquals overloads unless ignoreId is set, but never
        /// copied by ValueEqualizeTo.
        /// </summary>
        [DataMember]
        public int Id
        {
            get => _id;
            set
            {
                if ( _id != value )
                {
                    _id = value;
                    RaisePropertyChanged("Id");
                }
            }
        }

        [DataMember]
        public string DisplayName
        {
            get => _displayName;
            set
            {
                if ( _displayName != value )
                {
                    _displayName = value;
                    RaisePropertyChanged("DisplayName");
                }
            }
        }

        [DataMember]
        public LantavoTagType TagType
        {
            get => _tagType;
            set
            {
                if ( _tagType != value )
                {
                    _tagType = value;
                    RaisePropertyChanged("TagType");
                }
            }
        }

        [DataMember]
        public bool IsVisible
        {
            get => _isVisible;
            set
            {
                if ( _isVisible != value )
                {
                    _isVisible = value;
                    RaisePropertyChanged("IsVisible");
                }
            }
        }

        [DataMember]
        public bool IsActive
        {
            get => _isActive;
            set
            {
                if ( _isActive != value )
                {
                    _isActive = value;
                    RaisePropertyChanged("IsActive");
                }
            }
        }

        [DataMember]
        public string LocalizationKey
        {
            get => _localizationKey;
            set
            {
                if ( _localizationKey != value )
                {
                    _localizationKey = value;
                    RaisePropertyChanged("LocalizationKey");
                }
            }
        }

        // ReSharper disable once UnusedMember.Global
        public virtual void FixTemporaryIdsOnObjectGraph()
        {
        }

        /// <summary>
        /// Compares the serialized fields only. IsPrivate, UserSid, Order and IsInUse are not part
        /// of this equality; the ILantavoListEntry overload below checks a different set.
        /// </summary>
        public virtual bool ValueEquals(LantavoTag other, bool ignoreId)
        {
            if ( other == null )
            {
                return false;
            }

            if ( ReferenceEquals(other, this) )
            {
                return true;
            }

            // ReSharper disable once RedundantNameQualifier
            if ( other.GetType() != this.GetType() )
            {
                return false;
            }

            // A differing Id is ignored only when ignoreId is true.
            if ( Id != other.Id && ignoreId == false )
            {
                return false;
            }

            if ( DisplayName != other.DisplayName )
            {
                return false;
            }

            if ( TagType != other.TagType )
            {
                return false;
            }

            if ( IsVisible != other.IsVisible )
            {
                return false;
            }

            if ( IsActive != other.IsActive )
            {
                return false;
            }

            if ( LocalizationKey != other.LocalizationKey )
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Besides Id, the non-serialized IsPrivate, UserSid, Order and IsInUse are also left
        /// untouched.
        /// </summary>
        public void ValueEqualizeTo(LantavoTag other, Action<object> actionWhenRemoved)
        {
            if ( other == null )
            {
                throw new ArgumentNullException(nameof(other));
            }

            // Do not set Id

            DisplayName = other.DisplayName;

            TagType = other.TagType;

            IsVisible = other.IsVisible;

            IsActive = other.IsActive;

            LocalizationKey = other.LocalizationKey;
        }

        /// <summary>
        /// A tag has no child entities, so parentAction is never invoked. An excluded tag gets
        /// neither callback; otherwise initialAction runs before finalAction.
        /// </summary>
        public virtual void CallOnObjectGraph(Action<ILantavoJobDefinitionEntity> initialAction, Action<ILantavoJobDefinitionEntity, ILantavoJobDefinitionEntity> parentAction,
                                              Action<ILantavoJobDefinitionEntity> finalAction, Func<ILantavoJobDefinitionEntity, bool> exclusion)
        {
            if ( exclusion != null && exclusion.Invoke(this) )
            {
                return;
            }

            if ( initialAction != null )
            {
                initialAction.Invoke(this);
            }

            if ( finalAction != null )
            {
                finalAction.Invoke(this);
            }
        }

        /// <summary>
        /// Virtual and returning the shared static value, which for this class is null because
        /// ParentNavigationPropertyNameStatic is never assigned.
        /// </summary>
        public virtual string ParentNavigationPropertyName
        {
            get
            {
                return ParentNavigationPropertyNameStatic;
            }
        }

        /// <summary>
        /// The with-file-detail and without-file-detail variants both return the same empty static
        /// list.
        /// </summary>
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
        /// Equality comparer built from an Id selector.
        /// </summary>
        public static readonly IEqualityComparer<LantavoTag> IdComparer =
            new LantavoTransformationComparer<LantavoTag, int>(x => x.Id);

        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            PropertyChanged.Raise(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// True only between the OnDeserializing and OnDeserialized callbacks.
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
        /// Assignment takes effect only while no lock is set. A non-null value is stored once, and
        /// later assignments are traced and ignored. Assigning null leaves the property null and
        /// traces a warning. Because the lock cannot change once set, the lock entered in
        /// OnSerializingMethod is the same one exited in OnSerializedMethod.
        /// </summary>
        public ReaderWriterLockSlim ReaderWriterLock
        {
            get
            {
                return _readerWriterLock;
            }
            set
            {
                if ( _readerWriterLock == null )
                {
                    _readerWriterLock = value;

                    if ( value != null )
                    {
                        _readerWriterLock = value;
                    }
                    else
                    {
                        LantavoTracer.TraceWarning("Attempt to assign null to the lock -> assignment is ignored.");
                    }
                }
                else
                {
                    LantavoTracer.TraceWarning("Lock already assigned -> assignment is ignored.");
                }
            }
        }

        /// <summary>
        /// Not a data member, and not part of any equality check or copy in this class.
        /// </summary>
        public bool IsPrivate
        {
            get => _isPrivate;
            set
            {
                if ( _isPrivate != value )
                {
                    _isPrivate = value;
                    RaisePropertyChanged(nameof(IsPrivate));
                }
            }
        }

        /// <summary>
        /// Not a data member; compared by the list-entry ValueEquals and copied by CopyContentFrom.
        /// </summary>
        public string UserSid
        {
            get => _userSid;
            set
            {
                if ( _userSid != value )
                {
                    _userSid = value;
                    RaisePropertyChanged(nameof(UserSid));
                }
            }
        }

        private int _order;

        public int Order
        {
            get => _order;
            set
            {
                if ( _order != value )
                {
                    _order = value;
                    RaisePropertyChanged(nameof(Order));
                }
            }
        }

        /// <summary>
        /// Used as the PropertyChanged name for IsInUse and public, so change handlers elsewhere
        /// can match on it.
        /// </summary>
        public const string IsInUsePropertyName = nameof(IsInUse);

        private bool _isInUse;

        public bool IsInUse
        {
            get => _isInUse;
            set
            {
                if ( _isInUse != value )
                {
                    _isInUse = value;
                    RaisePropertyChanged(IsInUsePropertyName);
                }
            }
        }

        /// <summary>
        /// Unlike ValueEquals(LantavoTag), this compares IsInUse, Order and UserSid but not
        /// LocalizationKey. ignoreIsActive also skips Order, so reordering or activating entries
        /// can be left out of the comparison.
        /// </summary>
        public bool ValueEquals(ILantavoListEntry other, bool ignoreId, bool ignoreIsActive)
        {
            if ( other == null )
            {
                return false;
            }

            if ( ReferenceEquals(this, other) )
            {
                return true;
            }

            // ReSharper disable once RedundantNameQualifier
            if ( GetType() != other.GetType() )
            {
                return false;
            }

            // The casts assume that a matching runtime type implements these interfaces, which the
            // GetType check above ensures for LantavoTag.
            if ( ignoreId == false && Id != ((ILantavoIdAndTagType)other).Id )
            {
                return false;
            }

            if ( DisplayName != ((ILantavoLocalizedDisplayName)other).DisplayName )
            {
                return false;
            }

            if ( TagType != ((ILantavoIdAndTagType)other).TagType )
            {
                return false;
            }

            if ( IsVisible != other.IsVisible )
            {
                return false;
            }

            if ( IsInUse != other.IsInUse )
            {
                return false;
            }

            if ( ignoreIsActive == false &&
                 IsActive != other.IsActive )
            {
                return false;
            }

            if ( ignoreIsActive == false &&
                 Order != other.Order )
            {
                return false;
            }

            // UserSid is compared here, but IsPrivate is not.
            if ( UserSid != other.UserSid )
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// The explicit cast throws InvalidCastException if other is not a LantavoTag. A null other
        /// passes the cast and makes the typed overload throw ArgumentNullException.
        /// </summary>
        public bool ContentEquals(ILantavoListEntry other)
        {
            return ContentEquals((LantavoTag)other);
        }

        /// <summary>
        /// Only DisplayName counts, compared ordinally without case, so "Red" and "RED" match; two
        /// null names also match.
        /// </summary>
        public bool ContentEquals(LantavoTag other)
        {
            if ( other == null )
            {
                throw new ArgumentNullException(nameof(other));
            }

            if ( string.Compare(DisplayName, other.DisplayName, StringComparison.OrdinalIgnoreCase) != 0 )
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Same cast behaviour as ContentEquals: a wrong type throws, while null reaches the typed
        /// overload and returns false.
        /// </summary>
        public bool CopyContentFrom(ILantavoListEntry sourceEntry, bool ignoreId)
        {
            return CopyContentFrom((LantavoTag)sourceEntry, ignoreId);
        }

        /// <summary>
        /// Copies the list-entry fields, including Order, UserSid and IsInUse, but not
        /// LocalizationKey or IsPrivate. Returns false only for a null source.
        /// </summary>
        public bool CopyContentFrom(LantavoTag sourceEntry, bool ignoreId)
        {
            if ( sourceEntry == null )
            {
                return false;
            }

            if ( ignoreId == false )
            {
                Id = sourceEntry.Id;
            }

            DisplayName = sourceEntry.DisplayName;

            IsVisible = sourceEntry.IsVisible;

            TagType = sourceEntry.TagType;

            IsActive = sourceEntry.IsActive;

            Order = sourceEntry.Order;

            UserSid = sourceEntry.UserSid;

            IsInUse = sourceEntry.IsInUse;

            return true;
        }

        /// <summary>
        /// No correction is applied, and CheckValidity returns true, so every tag passes.
        /// </summary>
        public bool CorrectAndCheckValidity()
        {
            return CheckValidity();
        }

        public bool CheckValidity()
        {
            return true;
        }

        /// <summary>
        /// Holds the read lock for the whole serialization. Without a lock the tag is serialized
        /// without it and a warning is traced.
        /// </summary>
        [OnSerializing]
        private void OnSerializingMethod(StreamingContext context)
        {
            if ( _readerWriterLock != null )
            {
                _readerWriterLock.EnterReadLock();
            }
            else
            {
                LantavoTracer.TraceWarning("Lock of {0} not available.", ToString());
            }
        }

        [OnSerialized]
        private void OnSerializedMethod(StreamingContext context)
        {
            // Exits only when a lock exists, matching the enter in OnSerializingMethod.
            if ( _readerWriterLock != null )
            {
                _readerWriterLock.ExitReadLock();
            }
        }

        public static string ParentNavigationPropertyNameStatic { get; }

        /// <summary>
        /// These lists are empty, so object-graph code finds no navigation properties on a tag.
        /// </summary>
        public static IReadOnlyList<string> NonParentNavigationPropertyNamesStatic { get; } = new List<string>();

        public static IReadOnlyList<string> NonParentNavigationPropertyPathsStatic { get; } = new List<string>();

        public static IReadOnlyList<string> NonParentNavigationPropertyPathsReducedStatic { get; } = new List<string>();
    }
}
