/*
 * Keeps at most one preference object per key, the key being the item's ReferenceType, and joins
 * the items' text into a multi-line ResultString. Add and Remove change the dictionary, attach or
 * detach the item's PropertyChanged handler and raise CollectionChanged. The collection listens to
 * its own CollectionChanged, so each successful change reaches UpdateResultString. With automatic
 * updating off, which is the default, UpdateResultString(false) only resets the cached string to
 * null, and the ResultString getter rebuilds it on the next read. Item property changes are passed
 * on through ItemPropertyChanged, and an item's Enabled change also clears or rebuilds the text.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Text;

namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// The debugger shows the number of stored items instead of listing the enumerated pairs.
    /// </summary>
    [DebuggerDisplay("Count = {_dictionary.Count}")]
    public class LantavoPreferenceCollection : IEnumerable<KeyValuePair<Type, LantavoPreferenceBase>>, INotifyCollectionChanged, INotifyPropertyChanged
    {
        #region def. constant(s

        /// <summary>
        /// Default used by the parameterless constructor: the text is rebuilt lazily when it is
        /// read, not on every change.
        /// </summary>
        private const bool UPDATE_RESULTSTRING_AUTO_ON = false;

        #endregion

        #region def. field(s)

        #region normal field(s)

        /// <summary>
        /// When true, every collection change and every item Enabled change rebuilds ResultString
        /// at once; when false, such changes only clear it.
        /// </summary>
        private readonly bool _updateResultStringAutoOn;
        /// <summary>
        /// Reused for each rebuild and cleared at its start, so no text carries over from an
        /// earlier rebuild.
        /// </summary>
        private readonly StringBuilder _stringBuilder = new StringBuilder();
        /// <summary>
        /// The key is the item's ReferenceType, so a second item with the same type cannot be
        /// added.
        /// </summary>
        private readonly Dictionary<Type, LantavoPreferenceBase> _dictionary = new Dictionary<Type, LantavoPreferenceBase>();

        /// <summary>
        /// Null marks the text as out of date; the getter then rebuilds it.
        /// </summary>
        private string _resultString;

        #endregion

        #endregion

        #region def. properties

        #region normal properties

        /// <summary>
        /// True if at least one stored item is Enabled; an empty collection gives false.
        /// </summary>
        public bool AnyActive =>
            _dictionary.Any(x => x.Value.Enabled);

        public string ResultString
        {
            // A read after a change with auto update off runs a forced rebuild, which assigns
            // through the setter and so raises PropertyChanged for ResultString during the read.
            get
            {
                // Sicher stellen, daß der String aufgebaut ist:
                if (_resultString == null)
                    UpdateResultString(true);

                return _resultString;
            }
            set
            {
                // Equal text raises no event; resetting to null, the out-of-date marker, raises
                // one when a value was cached.
                if (_resultString != value)
                {
                    _resultString = value;
                    OnPropertyChanged(nameof(ResultString));
                }
            }
        }

        #endregion

        #endregion

        #region def. event(s)

        // INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;

        // INotifyCollectionChanged
        public event NotifyCollectionChangedEventHandler CollectionChanged;

        // eigene
        public event PropertyChangedEventHandler ItemPropertyChanged;

        #endregion

        #region constructor(s)

        /// <summary>
        /// Subscribing to its own CollectionChanged keeps ResultString in step with every
        /// successful Add and Remove, whatever the flag is.
        /// </summary>
        public LantavoPreferenceCollection(bool updateResultStringAutoOn)
        {
            _updateResultStringAutoOn = updateResultStringAutoOn;

            // Ereignis registrieren:
            CollectionChanged += This_CollectionChanged;
        }

        public LantavoPreferenceCollection() : this(UPDATE_RESULTSTRING_AUTO_ON)
        {
        }

        #endregion

        #region Event-invoker

        protected void OnPropertyChanged(string propertyName) =>
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

        protected virtual void OnCollectionAdd(LantavoPreferenceBase item) =>
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, item));

        protected virtual void OnCollectionRemove(LantavoPreferenceBase item) =>
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, item));

        protected virtual void OnCollectionAdd(IList<LantavoPreferenceBase> items) =>
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, items));

        protected virtual void OnCollectionRemove(IList<LantavoPreferenceBase> items) =>
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, items));

        /// <summary>
        /// Passes on the item's sender and arguments unchanged, so handlers see which item changed
        /// and not the collection.
        /// </summary>
        protected virtual void OnItemPropertyChanged(object sender, PropertyChangedEventArgs e) =>
            ItemPropertyChanged?.Invoke(sender, e);

        #endregion

        #region get / set / remove methods

        /// <summary>
        /// Uses the dictionary key; returns null when no item is stored for the type and throws for
        /// a null type.
        /// </summary>
        public LantavoPreferenceBase GetValue(Type type)
        {
            if (type == null)
                throw new ArgumentNullException(nameof(type));

            return _dictionary.TryGetValue(type, out var result)
                ? result
                : null;
        }

        public bool Exist(Type type)
        {
            if (type == null)
                throw new ArgumentNullException(nameof(type));

            // Scans all stored items and compares each ReferenceType with the given type; the cost
            // grows with the item count.
            return _dictionary.Values.FirstOrDefault(x => x.ReferenceType == type) != null;
        }

        #endregion

        #region public method(s)

        // add/-remove
        public void Add(LantavoPreferenceBase item)
        {
            if (item == null)
                throw new ArgumentNullException(nameof(item));

            // Dictionary.Add throws ArgumentException for a duplicate ReferenceType; because it
            // runs first, a rejected item is neither subscribed nor announced.
            _dictionary.Add(item.ReferenceType, item);
            item.PropertyChanged += Item_PropertyChanged;
            OnCollectionAdd(item);
        }

        public bool Remove(LantavoPreferenceBase item)
        {
            if (item == null)
                throw new ArgumentNullException(nameof(item));

            // Detaching first also runs when the item is not stored; removing a handler that was
            // never added has no effect.
            item.PropertyChanged -= Item_PropertyChanged;
            if (_dictionary.Remove(item.ReferenceType))
            {
                OnCollectionRemove(item);
                return true;
            }

            return false;
        }

        // GetEnumerator
        public IEnumerator<KeyValuePair<Type, LantavoPreferenceBase>> GetEnumerator()
        {
            // Iterates the live dictionary, so adding or removing items while enumerating makes
            // the enumerator throw InvalidOperationException.
            foreach (var i in _dictionary)
                yield return i;
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() =>
            GetEnumerator();

        #endregion

        #region "override object - methods"

        /// <summary>
        /// Joins the lines with " / ", for example lines A and B become "A / B"; it reads through
        /// the getter and can therefore trigger a rebuild.
        /// </summary>
        public override string ToString() =>
            ResultString?.Replace(Environment.NewLine, " / ");

        #endregion

        #region event(s)

        /// <summary>
        /// Errors from the rebuild are traced and not rethrown, so they do not reach Add or Remove
        /// after the dictionary has already changed.
        /// </summary>
        private void This_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            try
            {
                UpdateResultString(false);
            }
            catch (Exception ex)
            {
                LantavoTracer.TraceException(ex);
            }
        }

        private void Item_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                switch (e.PropertyName)
                {
                    // Only Enabled affects the combined text; every other item property is just
                    // passed on below.
                    case nameof(LantavoPreferenceBase.Enabled):
                        UpdateResultString(false);
                        break;
                }
            }
            catch (Exception ex)
            {
                LantavoTracer.TraceException(ex);
            }

            // Runs after the try block, so listeners are told of the change even when the rebuild
            // failed.
            OnItemPropertyChanged(sender, e);
        }

        #endregion

        #region private method(s)

        /// <summary>
        /// With enforceUpdate false and auto update off, this only marks the text as out of date.
        /// </summary>
        private void UpdateResultString(bool enforceUpdate)
        {
            if (_updateResultStringAutoOn | enforceUpdate)
            {
                _stringBuilder.Clear();
                foreach (var x in _dictionary)
                {
                    _stringBuilder.AppendLine(x.Value.ToString());
                }

                var temp = _stringBuilder.ToString();
                // AppendLine ends every entry with a newline, and the last one is cut off: items
                // "A" and "B" give "A⏎B⏎", then "A⏎B". An empty collection gives string.Empty,
                // which stays cached until the next change.
                ResultString = string.IsNullOrWhiteSpace(temp)
                    ? string.Empty
                    : temp.Substring(0, temp.Length - Environment.NewLine.Length);
            }
            else
            {
                ResultString = null;
            }
        }

        #endregion
    }
}
