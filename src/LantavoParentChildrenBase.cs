using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using De.Lantavo.Common;

namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// Generic base class that provides common parent/children infrastructure, baked by <see cref="LantavoUnitaryPropertiesHelpers" />.
    /// </summary>
    /// <typeparam name="TParent">The parent poco type.</typeparam>
    /// <typeparam name="TChild">The children poco type.</typeparam>
    [DataContract(IsReference = true)]
    public abstract class LantavoParentChildrenBase<TParent, TChild> : LantavoUnitaryPropertiesHelpers, ILantavoParentChildren<TParent, TChild>
    {
        /// <summary>
        /// The collection whose CollectionChanged is currently subscribed. It is kept so the
        /// handler can be removed when Children is replaced by another collection.
        /// </summary>
        private IEnumerable<TChild> _backupChildrenCollectionReference;
        /// <summary>
        /// A snapshot of the children at the last update. A Reset notification carries no OldItems,
        /// so this list is the only way to reach the children that were removed.
        /// </summary>
        private IEnumerable<TChild> _backupChildrenReferences;
        /// <summary>
        /// Cached so the setters below raise a change only when the value really differs.
        /// </summary>
        private int _childrenCount;
        private bool _hasChildren;
        private bool _hasSingleChild;

        /// <summary>
        /// Gets the parent of the owner infrastructure.
        /// </summary>
        /// <value>
        /// The parent of the owner.
        /// </value>
        public abstract TParent Parent { get; }
        /// <summary>
        /// Gets the actual name of the parent property,
        /// i.e. <see cref="LantavoPage.Job">LantavoPage.Job</see> or <see cref="LantavoJob.Pages">LantavoJob.Pages</see>,
        /// as available at runtime (always query this property!, names change e.g. due to Obfuscation).
        /// </summary>
        /// <value>
        /// The name of the actual parent property.
        /// </value>
        protected abstract string ActualParentPropertyName { get; }
        /// <summary>
        /// Gets a read only portion of the children of the owner infrastructure.
        /// This value is the least common denominator. Do not expose it publicly!
        /// </summary>
        /// <value>
        /// The children of the owner.
        /// </value>
        public abstract IEnumerable<TChild> Children { get; }
        /// <summary>
        /// Gets the actual name of the children property,
        /// i.e. <see cref="LantavoJob.PageTemplates" />,
        /// as available at runtime (always query this property!).
        /// </summary>
        /// <value>
        /// The name of the actual children property.
        /// </value>
        protected abstract string ActualChildrenPropertyName { get; }

        /// <summary>
        /// Called when a property changed, either due to imminent updates (PropertyChanging)
        /// or due to completed updates (PropertyChanged); see <see cref="INotifyPropertyChanging" />.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        /// <seealso cref="LantavoNotifyPropertyChangedBase.PropertyChangedEventHandler.OnPropertyChanged(string)"/>
        protected abstract void OnPropertyChanged(string propertyName);

        /// <summary>
        /// Gets a value that represents the number of children.
        /// </summary>
        /// <value>
        /// The number of children.
        /// </value>
        public int ChildrenCount
        {
            get { return _childrenCount; }
            private set
            {
                if (_childrenCount != value)
                {
                    _childrenCount = value;
                    OnPropertyChanged("ChildrenCount"); // DO NOT use ActualChildrenPropertyName here!!!
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether an item has children.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance has children; otherwise, <c>false</c>.
        /// </value>
        public bool HasChildren
        {
            get
            {
                return _hasChildren;
            }
            private set
            {
                if (_hasChildren != value)
                {
                    _hasChildren = value;
                    OnPropertyChanged("HasChildren");
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether an item has exactly one child.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance has a single child; otherwise, <c>false</c>.
        /// </value>
        public bool HasSingleChild
        {
            get
            {
                return _hasSingleChild;
            }
            private set
            {
                if (_hasSingleChild != value)
                {
                    _hasSingleChild = value;
                    OnPropertyChanged("HasSingleChild");
                }
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LantavoParentChildrenBase{TParent,TChild}" /> class.
        /// Watching the children's events is not activated. For completeness,
        /// subscribe yourself (safely); see derived class' overrides of
        /// <see cref="LantavoParentChildrenBase{TParent,TChild}.SubscribeAdditionalChildrenRelatedEvents"/> and
        /// <see cref="LantavoParentChildrenBase{TParent,TChild}.SubscribeAdditionalChildEvents"/>.
        /// </summary>
        /// <exception cref="System.TypeInitializationException">The explicit static constructor on reflection throws an exception.</exception>
        /// <remarks>IMPORTANT: due to the various reasons (Serialization, Resurrector, Obfuscation),
        /// do not rely on constructor code execution anywhere but initialize as much as possible in the constructor!</remarks>
        protected LantavoParentChildrenBase()
            : this(false)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LantavoParentChildrenBase{TParent, TChild}" /> class.
        /// </summary>
        /// <param name="subscribeChildrenRelatedEvents">if set to <c>true</c> [subscribe children related events].</param>
        /// <exception cref="System.TypeInitializationException">The explicit static constructor on reflection throws an exception.</exception>
        /// <remarks>IMPORTANT: due to the various reasons (Serialization, Resurrector, Obfuscation),
        /// do not rely on constructor code execution anywhere but initialize as much as possible in the constructor!</remarks>
        protected LantavoParentChildrenBase(bool subscribeChildrenRelatedEvents)
        {
            InitializePropertiesAndFields(subscribeChildrenRelatedEvents);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LantavoParentChildrenBase{TParent, TChild}" /> class.
        /// </summary>
        /// <param name="subscribeChildrenRelatedEvents">if set to <c>true</c> [subscribe children related events].</param>
        /// <param name="doNotInitializePropertiesAndFields">true if you want to call the private method yourself later</param>
        /// <exception cref="System.TypeInitializationException">The explicit static constructor on reflection throws an exception.</exception>
        /// <remarks>IMPORTANT: due to the various reasons (Serialization, Resurrector, Obfuscation),
        /// do not rely on constructor code execution anywhere but initialize as much as possible in the constructor!</remarks>
        protected LantavoParentChildrenBase(bool subscribeChildrenRelatedEvents, bool doNotInitializePropertiesAndFields)
        {
            // When true, the derived class must call InitializePropertiesAndFields itself. Until
            // then nothing is subscribed and the counts stay at their defaults.
            if (!doNotInitializePropertiesAndFields)
            {
                InitializePropertiesAndFields(subscribeChildrenRelatedEvents);
            }
        }

        /// <summary>
        /// Use to perform common initialization of all ctors.
        /// </summary>
        /// <param name="subscribeChildrenRelatedEvents">The subscribe children related events.</param>
        protected void InitializePropertiesAndFields(bool subscribeChildrenRelatedEvents)
        {
            // if we are in a transferred (send to client) result... Safer way to deal with it would be using an NPE-safe constructor
            if (LantavoServerSetting.ApplicationIsServer)
            {
                // On the server nothing is initialized or subscribed. The counts then stay 0 and
                // false, and changes to Children are not tracked.
                return;
            }

            try
            {
                // Runs first and from the base constructor, so overrides execute before the
                // derived constructor body. Derived fields assigned only in that body are not yet
                // set here.
                InitializeAdditionalPropertiesAndFields();  // derived class overload

                _childrenCount = 0;
                _hasChildren = false;
                _hasSingleChild = false;
                _backupChildrenReferences = null;

                if (subscribeChildrenRelatedEvents)
                {
                    // Derived subscriptions come before the own PropertyChanged and
                    // CollectionChanged handlers and before the first count update.
                    SubscribeAdditionalChildrenRelatedEvents();  // derived class overload

                    // subscribe for PropertyChanged that's relevant to children in all relevant classes 
                    // IMPORTANT: update properties AFTER conditions ARE SWITCHED TO SECOND STATE!
                    ((INotifyPropertyChanged)this).PropertyChanged -= ParentOrChildren_PropertyChanged;
                    ((INotifyPropertyChanged)this).PropertyChanged += ParentOrChildren_PropertyChanged;

                    // subscribe for CollectionChanged of all(!) relevant classes for the children
                    // IMPORTANT: update properties AFTER conditions ARE SWITCHED TO SECOND STATE!
                    // A repeated call detaches from the collection and children kept in
                    // _backupChildrenCollectionReference first.
                    RenewChildrenCollectionSubscription();
                }
            }
            catch (Exception ex)
            {
                LantavoTracer.TraceException(ex);
                // Rethrown after tracing, so construction still fails with the original exception.
                throw;
            }
        }

        /// <summary>
        /// Override to initialize more properties and fields.
        /// </summary>
        protected virtual void InitializeAdditionalPropertiesAndFields()
        {
        }

        /// <summary>
        /// Override to subscribe a specialized objects children(!) events.
        /// </summary>
        protected virtual void SubscribeAdditionalChildrenRelatedEvents()
        {
        }

        /// <summary>
        /// Override to subscribe a specialized objects child (!) events.
        /// </summary>
        /// <param name="child">The child.</param>
        protected virtual void SubscribeAdditionalChildEvents(TChild child)
        {
        }

        /// <summary>
        /// Override to unsubscribe a specialized objects child (!) events.
        /// </summary>
        /// <param name="child">The child.</param>
        protected virtual void UnsubscribeAdditionalChildEvents(TChild child)
        {
        }

        /// <summary>
        /// Override to update more properties.
        /// </summary>
        protected virtual void UpdateAdditionalChildrenRelatedProperties()
        {
        }

        /// <summary>
        /// Renews the subscription to property changed events.
        /// </summary>
        private void RenewChildrenCollectionSubscription()
        {
            // Removing the handler from the previous collection before adding it to the current
            // one leaves exactly one subscription, even when Children is still the same instance.
            if (_backupChildrenCollectionReference is INotifyCollectionChanged bcollection)
            {
                bcollection.CollectionChanged -= ChildrenCollection_CollectionChanged;
            }

            if (Children is INotifyCollectionChanged collection)
            {
                collection.CollectionChanged += ChildrenCollection_CollectionChanged;
            }
            // Unsubscribes the children now in the old collection, subscribes those in the new
            // one, and recounts. On the first call there is no old collection.
            RenewChildrenEventsSubscription(Children, _backupChildrenCollectionReference);

            // Stored only after the renewal, so the next call knows which collection to detach
            // from.
            _backupChildrenCollectionReference = Children;
        }

        /// <summary>
        /// Called with whole collections or with the items of a single change. If a collection is
        /// modified during enumeration, the InvalidOperationException is traced and the rest of
        /// that loop is skipped, while the counts below are still updated.
        /// </summary>
        private void RenewChildrenEventsSubscription(IEnumerable<TChild> newChildren, IEnumerable<TChild> oldChildren)
        {
            int childrenCount;

            if (oldChildren != null)
            {
                try
                {
                    foreach (TChild child in oldChildren)
                    {
                        UnsubscribeAdditionalChildEvents(child);
                    }
                }
                catch (InvalidOperationException ex)
                {
                    LantavoTracer.TraceException(ex);
                }
            }

            // ReSharper disable once PossibleMultipleEnumeration
            if (newChildren != null)
            {
                try
                {
                    // ReSharper disable once PossibleMultipleEnumeration
                    foreach (TChild child in newChildren)
                    {
                        SubscribeAdditionalChildEvents(child);
                    }
                }
                catch (InvalidOperationException ex)
                {
                    LantavoTracer.TraceException(ex);
                }
            }

            // Counted from the whole current Children rather than adjusted by the passed items, so
            // the values match the collection after every call. A null Children counts as 0.
            childrenCount = Children != null ? Children.Count() : 0;
            ChildrenCount = childrenCount;
            HasChildren = childrenCount >= 1;
            // 0 children give false and false, 1 gives true and true, and 2 or more give true and
            // false.
            HasSingleChild = childrenCount == 1;
            // Called after the three counts are set, so overrides see the new values.
            UpdateAdditionalChildrenRelatedProperties();

            // Copied into a new list so a later Reset can still reach the former children. It is
            // null when Children is null.
            _backupChildrenReferences = Children?.ToList();
        }

        /// <summary>
        /// Event handler called when [collection changed].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="NotifyCollectionChangedEventArgs"/> instance containing the event data.</param>
        private void ChildrenCollection_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            try
            {
                // Move only reorders, so it needs no resubscription and no recount. For Add,
                // OldItems is null and only subscribing happens; for Remove, NewItems is null.
                switch (e.Action)
                {
                    case NotifyCollectionChangedAction.Add:
                    case NotifyCollectionChangedAction.Remove:
                    case NotifyCollectionChangedAction.Replace:
                        // OfType drops null entries and items of other types.
                        IEnumerable<TChild> itemsAdded = e.NewItems?.OfType<TChild>();
                        IEnumerable<TChild> itemsRemoved = e.OldItems?.OfType<TChild>();
                        RenewChildrenEventsSubscription(itemsAdded, itemsRemoved);
                        break;
                    case NotifyCollectionChangedAction.Reset:
                        // Reset supplies no OldItems, so the snapshot from the last update is used
                        // for the removed children.
                        RenewChildrenEventsSubscription(Children, _backupChildrenReferences);
                        break;
                }
            }
            catch (Exception ex)
            {
                // Traced and not rethrown, so the code raising CollectionChanged never sees the
                // exception.
                LantavoTracer.TraceException(ex);
            }
        }
        /// <summary>
        /// Event handler called when [parent or children property changed].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="PropertyChangedEventArgs"/> instance containing the event data.</param>
        private void ParentOrChildren_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Listens to this object's own PropertyChanged and republishes the runtime property
            // names under the fixed names Parent and Children.
            try
            {
                // encapsulate and raise parent
                if (e.PropertyName == ActualParentPropertyName)
                {
                    OnPropertyChanged("Parent");
                }
                else if (e.PropertyName == ActualChildrenPropertyName)
                {
                    // This detaches the replaced collection; without it, changes to the old
                    // collection would keep updating the counts.
                    RenewChildrenCollectionSubscription(); // collection changed was subscribed during the setter, we need to update it be synchronous with the raise of the property changed anchor method
                    OnPropertyChanged("Children");
                }
            }
            catch (Exception ex)
            {
                LantavoTracer.TraceException(ex);
            }
        }

    }
}
