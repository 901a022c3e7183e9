/*
 * Models a role: a named, localizable set of features that can be soft-deleted and deactivated
 * through timestamps, with IsActive and IsDeleted derived from them. Initialize runs from the
 * constructor and again after deserialization, and wires three handler chains. Changes to
 * DeactivatedAt or DeletedAt also raise IsActive or IsDeleted; adding or removing features moves a
 * per-feature subscription; and a feature's Key change or any collection change surfaces as a
 * change of Features. Equality, hashing and ordering go by DisplayName ignoring case, while
 * IdComparer and the content methods match by Id. GetActiveFeatureKeys and IsKeyActive report
 * which features are on.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.Serialization;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Collections.Specialized;

namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// KnownType lets serialized Features carry LantavoFeature items; IsReference keeps a feature
    /// shared by several roles as a single instance.
    /// </summary>
    [DataContract(IsReference = true)]
    [KnownType(typeof(LantavoFeature))]
    public class LantavoRole : ILantavoAccountingItem, ILantavoLocalizedDisplayNameReadOnly, ILantavoCompareWith<LantavoRole>, ILantavoManipulateContent<LantavoRole, LantavoFullPartialMode>, INotifyPropertyChanged
    {
        private int _id;
        public const string IdPropertyName = "Id";
        [DataMember]
        public int Id
        {
            get { return _id; }
            set
            {
                if (_id != value)
                {
                    _id = value;
                    OnPropertyChanged(IdPropertyName);
                }
            }
        }
        
        private string _displayName;
        public const string DisplayNamePropertyName = "DisplayName";
        [DataMember]
        public string DisplayName
        {
            get { return _displayName; }
            set
            {
                if (_displayName != value)
                {
                    _displayName = value;
                    OnPropertyChanged(DisplayNamePropertyName);
                }
            }
        }

        private string _localizationKey;
        public const string LocalizationKeyPropertyName = "LocalizationKey";
        [DataMember]
        public string LocalizationKey
        {
            get { return _localizationKey; }
            set
            {
                if (_localizationKey != value)
                {
                    _localizationKey = value;
                    OnPropertyChanged(LocalizationKeyPropertyName);
                }
            }
        }

        /// <summary>
        /// The four built-in role names; AllowRename and AllowDelete match them exactly and
        /// case-sensitively.
        /// </summary>
        public const string GUEST_DISPLAY_NAME = "Guest";
        public const string USER_DISPLAY_NAME = "User";
        public const string SERVICE_TECHNICIAN_DISPLAY_NAME = "ServiceTechnician";
        public const string ADMINISTRATOR_DISPLAY_NAME = "Administrator";

        public const string IsActivePropertyName = "IsActive";
        [NotMapped]
        public bool IsActive
        {
            get { return !DeactivatedAt.HasValue; }
            set
            {
                // Deactivating a role that is already inactive keeps its first DeactivatedAt, and
                // reactivating clears it; timestamps use local time from DateTime.Now.
                if (!DeactivatedAt.HasValue != value)
                {
                    if (value)
                        DeactivatedAt = null;
                    else
                        DeactivatedAt = DateTime.Now;

                    OnPropertyChanged(IsActivePropertyName);
                }
            }
        }

        public const string IsDeletedPropertyName = "IsDeleted";
        [NotMapped]
        public bool IsDeleted
        {
            get { return DeletedAt.HasValue; }
            set
            {
                // Same pattern for deletion: a repeated delete keeps the first DeletedAt.
                if (DeletedAt.HasValue != value)
                {
                    if (value)
                        DeletedAt = DateTime.Now;
                    else
                        DeletedAt = null;

                    OnPropertyChanged(IsDeletedPropertyName);
                }
            }
        }

        private DateTime? _deletedAt;
        public const string DeletedAtPropertyName = "DeletedAt";
        [DataMember]
        public DateTime? DeletedAt
        {
            get { return _deletedAt; }
            set
            {
                if (_deletedAt != value)
                {
                    _deletedAt = value;
                    OnPropertyChanged(DeletedAtPropertyName);
                }
            }
        }

        private DateTime? _deactivatedAt;
        public const string DeactivatedAtPropertyName = "DeactivatedAt";
        [DataMember]
        public DateTime? DeactivatedAt
        {
            get { return _deactivatedAt; }
            set
            {
                if (_deactivatedAt != value)
                {
                    _deactivatedAt = value;
                    OnPropertyChanged(DeactivatedAtPropertyName);
                }
            }
        }

        public bool AllowRename
        {
            get
            {
                // A switch on a string matches ordinally and case-sensitively, so "Administrator"
                // is locked but "administrator" may be renamed; a null DisplayName matches no case
                // and returns true.
                switch (DisplayName)
                {
                    case ADMINISTRATOR_DISPLAY_NAME:
                    case SERVICE_TECHNICIAN_DISPLAY_NAME:
                    case GUEST_DISPLAY_NAME:
                    case USER_DISPLAY_NAME:
                        return false;
                }
                return true;
            }
        }

        public bool AllowDelete
        {
            get
            {
                // Uses the same four names as AllowRename, so the two properties always agree.
                switch (DisplayName)
                {
                    case ADMINISTRATOR_DISPLAY_NAME:
                    case SERVICE_TECHNICIAN_DISPLAY_NAME:
                    case GUEST_DISPLAY_NAME:
                    case USER_DISPLAY_NAME:
                        return false;
                }
                return true;
            }
        }

        private ObservableCollection<LantavoFeature> _features;
        public const string FeaturesPropertyName = "Features";
        [DataMember]
        public virtual ObservableCollection<LantavoFeature> Features
        {
            get
            {
                // The collection is created on first read, so in this class the getter never
                // returns null, even after null has been assigned through the setter.
                if (_features == null)
                {
                    _features = new ObservableCollection<LantavoFeature>();
                }

                return _features;
            }
            set
            {
                // Replacement is detected by reference, so assigning the same collection again
                // raises nothing. Handlers attached by Initialize stay with the collection that
                // was current at that time.
                if (!ReferenceEquals(_features, value))
                {
                    _features = value;
                    OnPropertyChanged(FeaturesPropertyName);
                }
            }
        }

        /// <summary>
        /// Features is still empty here, so Initialize only hooks this role's own PropertyChanged
        /// and the collection's CollectionChanged.
        /// </summary>
        public LantavoRole()
        {
            Initialize();
        }

        public bool IsKeyActive(string featureKey)
        {
            // Null and blank keys are rejected separately, so callers receive
            // ArgumentNullException for null and ArgumentException for empty or whitespace-only
            // keys.
            if (featureKey == null)
            {
                throw new ArgumentNullException("featureKey");
            }

            if (string.IsNullOrWhiteSpace(featureKey))
            {
                throw new ArgumentException("Invalid parameter: Empty or it consists exclusively of white-space characters.", "featureKey");
            }

            // Keys compare with ==, which is ordinal and case-sensitive. Because featureKey is
            // non-null, a non-null FirstOrDefault result means a match was found, and null keys in
            // the list never match. Example: with active keys "MonoPrint" and "ColorScan", the
            // argument "monoprint" returns false.
            return GetActiveFeatureKeys().FirstOrDefault(x => x == featureKey) != null;
        }

        /// <summary>
        /// Builds a fresh list on every call from the features whose IsActive is true, in
        /// collection order. Duplicate and null keys are kept as they are, and the list is empty
        /// when no feature is active.
        /// </summary>
        public IReadOnlyList<string> GetActiveFeatureKeys()
        {
            List<string> activeFeatures = new List<string>();

            if (Features != null)
            {
                foreach (LantavoFeature feature in Features.Where(x => x.IsActive))
                {
                    activeFeatures.Add(feature.Key);
                }
            }

            return activeFeatures;
        }

        #region ILantavoContentCloneable<LantavoRole> Members
        
        /// <summary>
        /// mode is not used, so this call copies everything, including the Id and the features.
        /// Unlike the three-argument overload, a null other is silently ignored.
        /// </summary>
        public void CopyContentFrom(LantavoRole other, LantavoFullPartialMode mode)
        {
            if (other != null)
            {
                CopyContentFrom(other, false, false);
            }
        }

        /// <summary>
        /// mode is not used; the comparison always includes the Id, the scalar values and the
        /// features.
        /// </summary>
        public bool ContentEquals(LantavoRole other, LantavoFullPartialMode mode)
        {
            return ContentEquals(other, false, false);
        }

        /// <summary>
        /// Timestamps are copied directly, so IsActive and IsDeleted follow other's state. Each
        /// setter raises PropertyChanged only for values that differ.
        /// </summary>
        public void CopyContentFrom(LantavoRole other, bool ignoreId, bool ignoreNavigation)
        {
            if (other == null)
            {
                throw new ArgumentNullException("other");
            }

            if (!ignoreId)
            {
                Id = other.Id;
            }

            DisplayName = other.DisplayName;
            LocalizationKey = other.LocalizationKey;
            DeactivatedAt = other.DeactivatedAt;
            DeletedAt = other.DeletedAt;

            if (!ignoreNavigation)
            {
                // Features are brought in line with other's list through UpdateCollectionFrom,
                // with items matched by Id via LantavoFeature.IdComparer rather than by their
                // values.
                Features.UpdateCollectionFrom(other.Features, LantavoFeature.IdComparer);
            }
        }

        public bool ContentEquals(LantavoRole other, bool ignoreId, bool ignoreNavigation)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // The exact runtime types must match, so a subclass instance never equals a base role
            // here.
            if (GetType() != other.GetType())
            {
                return false;
            }

            // Once result turns false, each later && short-circuits, so the remaining comparisons,
            // including the feature list, are not evaluated.
            bool result = true;

            if (!ignoreId)
            {
                result = result && Id == other.Id;
            }

            result = result && DisplayName == other.DisplayName;
            result = result && LocalizationKey == other.LocalizationKey;
            result = result && DeactivatedAt == other.DeactivatedAt;
            result = result && DeletedAt == other.DeletedAt;
            
            if (!ignoreNavigation)
            {
                // The lists are compared with IdComparer, so features are matched by Id.
                result = result && Features.ContentEquals(other.Features, LantavoFeature.IdComparer);
            }

            return result;
        }
        
        /// <summary>
        /// Swaps each feature in this role for the client instance with the same Id, so roles end
        /// up sharing the client's feature objects. Each swap goes through the indexer, which
        /// raises CollectionChanged with the old and new item; Features_CollectionChanged then
        /// moves the Key subscription and raises Features. Entries with no matching Id are kept and
        /// traced as errors. If clientFeatures lists an Id twice, the first one wins, and a null
        /// clientFeatures does nothing.
        /// </summary>
        public void UpdateFeatureReferences(IEnumerable<LantavoFeature> clientFeatures)
        {
            if (clientFeatures != null)
            {
                for (int i = 0; i < Features.Count; i++)
                {
                    LantavoFeature actualFeature = Features[i];

                    LantavoFeature clientFeature = clientFeatures.FirstOrDefault(x => x.Id == actualFeature.Id);
                    if (clientFeature != null)
                    {
                        // Skipping an identical reference avoids a needless replace event.
                        if (!ReferenceEquals(actualFeature, clientFeature))
                        {
                            Features[i] = clientFeature;
                        }
                    }
                    else
                    {
                        LantavoTracer.TraceError("Client feature not found for ID={0}!", actualFeature.Id);
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Returns null when DisplayName is unset.
        /// </summary>
        public override string ToString()
        {
            return DisplayName;
        }

        /// <summary>
        /// Raises Features even though the collection object itself is unchanged, so anything bound
        /// to Features refreshes after its items change.
        /// </summary>
        private void FakeFeaturesPropertyChanged()
        {
            OnPropertyChanged(FeaturesPropertyName);
        }

        /// <summary>
        /// The data contract serializer does not run constructors, so this callback hooks the
        /// handlers once the Features list and its items have been read.
        /// </summary>
        [OnDeserialized]
        void OnDeserializedMethod(StreamingContext context)
        {
            Initialize();
        }

        private void Initialize()
        {
            this.PropertyChanged += This_PropertyChanged;

            foreach (LantavoFeature item in Features)
            {
                item.PropertyChanged += Feature_PropertyChanged;
            }

            Features.CollectionChanged += Features_CollectionChanged;
        }

        /// <summary>
        /// Keeps one Key subscription per item: removed items lose the handler, added items gain
        /// it, and a Replace supplies both. Any exception is traced and not passed back to the code
        /// that changed the collection.
        /// </summary>
        void Features_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            try
            {
                if (e.OldItems != null)
                {
                    foreach (object item in e.OldItems)
                    {
                        ((LantavoFeature)item).PropertyChanged -= Feature_PropertyChanged;
                    }
                }

                if (e.NewItems != null)
                {
                    foreach (object item in e.NewItems)
                    {
                        ((LantavoFeature)item).PropertyChanged += Feature_PropertyChanged;
                    }
                }

                FakeFeaturesPropertyChanged();
            }
            catch (Exception ex)
            {
                LantavoTracer.TraceException(ex);
            }
        }

        void Feature_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                // Only Key changes are relayed; a change to a feature's IsActive or any other
                // value raises nothing on the role.
                switch (e.PropertyName)
                {
                    case LantavoFeature.KeyPropertyName:
                        FakeFeaturesPropertyChanged();
                        break;
                }
            }
            catch (Exception ex)
            {
                LantavoTracer.TraceException(ex);
            }
        }

        void This_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                // Mirrors the stored timestamps onto the derived flags, so setting DeactivatedAt
                // or DeletedAt directly, or through CopyContentFrom, also notifies IsActive or
                // IsDeleted.
                switch (e.PropertyName)
                {
                    case DeactivatedAtPropertyName:
                        OnPropertyChanged(IsActivePropertyName);
                        break;
                    case DeletedAtPropertyName:
                        OnPropertyChanged(IsDeletedPropertyName);
                        break;
                }
            }
            catch (Exception ex)
            {
                LantavoTracer.TraceException(ex);
            }
        }

        #region ILantavoCompareWith<LantavoRole> Members

        /// <summary>
        /// Orders roles by DisplayName with an ordinal, case-insensitive comparison. Any role sorts
        /// after null, and string.Compare sorts a null DisplayName before any non-null one.
        /// </summary>
        public int CompareWith(LantavoRole other)
        {
            if (other == null)
            {
                return 1;
            }
            
            return string.Compare(this.DisplayName, other.DisplayName, StringComparison.OrdinalIgnoreCase);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            if (obj == null)
            {
                return false;
            }

            // A non-role obj becomes null through as, and CompareWith returns 1 for null, so the
            // result is false. Example: roles named "Guest" and "guest" are equal whatever their
            // Ids.
            return (this.CompareWith(obj as LantavoRole) == 0);
        }

        public override int GetHashCode()
        {
            // Uses the same ordinal case-insensitive comparison as Equals, so equal roles hash
            // alike. A role must be taken out of a hash-based collection before it is renamed.
            return this.DisplayName == null ? 0 : StringComparer.OrdinalIgnoreCase.GetHashCode(this.DisplayName);
        }

        public static bool operator ==(LantavoRole left, LantavoRole right)
        {
            // A null left equals only a null right; otherwise Equals decides.
            if (!ReferenceEquals(left, null))
            {
                return left.Equals(right);
            }
            return ReferenceEquals(right, null);
        }

        public static bool operator !=(LantavoRole left, LantavoRole right)
        {
            return !(left == right);
        }

        #endregion

        #region INotifyPropertyChanged members

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Called when a property value changes.
        /// </summary>
        /// <param name="propertyName"> The property name. </param>
        protected void OnPropertyChanged(string propertyName)
        {
            LantavoNewToolsPortable.Raise(PropertyChanged, this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion INotifyPropertyChanged members

        #region CustomComparers

        /// <summary>
        /// Separate from Equals: this comparer matches roles by Id and ignores DisplayName.
        /// </summary>
        public static readonly IEqualityComparer<LantavoRole> IdComparer = new LantavoTransformationComparer<LantavoRole, int>(
            item => item.Id);

        #endregion
    }
}
