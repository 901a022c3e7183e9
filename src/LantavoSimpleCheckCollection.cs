using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Text;

namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// The simple checks of one element of a job (item, file, page or area), followed by the checks
    /// of the child lists added to it, e.g. the lists of a file's pages. Result is the most severe
    /// result of all of them; ResultString has one line per check.
    /// </summary>
    public class LantavoSimpleCheckCollection
        : IEnumerable<LantavoSimpleCheckBase>,
          INotifyCollectionChanged,
          INotifyPropertyChanged
    {
        #region def. field(s)

        private readonly List<LantavoSimpleCheckBase> _simpleChecks = new List<LantavoSimpleCheckBase>();
        private readonly List<LantavoSimpleCheckCollection> _childLists = new List<LantavoSimpleCheckCollection>();
        private readonly StringBuilder _stringBuilder = new StringBuilder();

        private readonly string _elementName;
        private readonly object _owner;
        private readonly Func<string> _elementNameGetter;
        private readonly Func<object> _ownerGetter;

        private LantavoSimpleCheckResult _result;
        private string _resultString;

        #endregion

        #region constructor(s)

        public LantavoSimpleCheckCollection()
        {
        }

        public LantavoSimpleCheckCollection(string elementName)
        {
            _elementName = elementName;
        }

        public LantavoSimpleCheckCollection(string elementName, object owner)
        {
            _elementName = elementName;
            _owner = owner;
        }

        /// <summary>
        /// The element name and the owner are read through the getters each time; null getters give
        /// null.
        /// </summary>
        public LantavoSimpleCheckCollection(Func<string> propertyValueGetter, Func<object> comparedObjectGetter)
        {
            _elementNameGetter = propertyValueGetter;
            _ownerGetter = comparedObjectGetter;
        }

        #endregion

        #region def. properties

        /// <summary>
        /// Name of the element the checks belong to; the checks show it in their ResultString.
        /// </summary>
        public string ElementName => _elementNameGetter != null ? _elementNameGetter() : _elementName;

        /// <summary>
        /// The element the checks belong to.
        /// </summary>
        public object Owner => _ownerGetter != null ? _ownerGetter() : _owner;

        public LantavoSimpleCheckResult Result
        {
            get => _result;
            private set
            {
                if (_result != value)
                {
                    _result = value;
                    OnPropertyChanged(nameof(Result));
                }
            }
        }

        /// <summary>
        /// Built on demand; a change of a check clears it.
        /// </summary>
        public string ResultString
        {
            get
            {
                if (_resultString == null)
                    UpdateResultString();

                return _resultString;
            }
            private set
            {
                if (_resultString != value)
                {
                    _resultString = value;
                    OnPropertyChanged(nameof(ResultString));
                }
            }
        }

        #endregion

        #region def. event(s)

        public event PropertyChangedEventHandler PropertyChanged;

        public event NotifyCollectionChangedEventHandler CollectionChanged;

        /// <summary>
        /// A property of a check (of this list or of a child list) changed; the sender is the check.
        /// </summary>
        public event PropertyChangedEventHandler ItemPropertyChanged;

        #endregion

        #region Event-invoker

        protected void OnPropertyChanged(string propertyName) =>
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

        protected virtual void OnCollectionChanged(NotifyCollectionChangedEventArgs e) =>
            CollectionChanged?.Invoke(this, e);

        protected virtual void OnItemPropertyChanged(object sender, PropertyChangedEventArgs e) =>
            ItemPropertyChanged?.Invoke(sender, e);

        #endregion

        #region public method(s)

        /// <summary>
        /// Adds a check to this list; the list becomes its Parent.
        /// </summary>
        public void Add(LantavoSimpleCheckBase item)
        {
            if (item == null)
                throw new ArgumentNullException(nameof(item));

            _simpleChecks.Add(item);
            item.Parent = this;
            item.PropertyChanged += Item_PropertyChanged;

            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, item));
            UpdateResult();
        }

        /// <summary>
        /// The check of exactly the given type in this list (not in the child lists), or null.
        /// </summary>
        public LantavoSimpleCheckBase GetValue(Type type)
        {
            if (type == null)
                throw new ArgumentNullException(nameof(type));

            return _simpleChecks.FirstOrDefault(x => x.GetType() == type);
        }

        /// <summary>
        /// Adds the checks of a child element; false if the list is null, this list or already a
        /// child list.
        /// </summary>
        public bool TryAddChildList(LantavoSimpleCheckCollection childList)
        {
            if (childList == null || ReferenceEquals(childList, this) || _childLists.Contains(childList))
                return false;

            _childLists.Add(childList);
            childList.PropertyChanged += ChildList_PropertyChanged;
            childList.CollectionChanged += ChildList_CollectionChanged;
            childList.ItemPropertyChanged += ChildList_ItemPropertyChanged;

            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, childList.ToList()));
            UpdateResult();
            return true;
        }

        public bool RemoveChildList(LantavoSimpleCheckCollection childList)
        {
            if (childList == null || !_childLists.Remove(childList))
                return false;

            childList.PropertyChanged -= ChildList_PropertyChanged;
            childList.CollectionChanged -= ChildList_CollectionChanged;
            childList.ItemPropertyChanged -= ChildList_ItemPropertyChanged;

            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, childList.ToList()));
            UpdateResult();
            return true;
        }

        /// <summary>
        /// The checks of this list, then those of the child lists.
        /// </summary>
        public IEnumerator<LantavoSimpleCheckBase> GetEnumerator()
        {
            foreach (var simpleCheck in _simpleChecks)
                yield return simpleCheck;

            foreach (var childList in _childLists)
                foreach (var simpleCheck in childList)
                    yield return simpleCheck;
        }

        IEnumerator IEnumerable.GetEnumerator() =>
            GetEnumerator();

        #endregion

        #region event(s)

        private void Item_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                switch (e.PropertyName)
                {
                    case nameof(LantavoSimpleCheckBase.Result):
                        UpdateResult();
                        break;
                    case nameof(LantavoSimpleCheckBase.ResultString):
                    case nameof(LantavoSimpleCheckBase.ElementName):
                        InvalidateResultString();
                        break;
                }
            }
            catch (Exception ex)
            {
                LantavoTracer.TraceException(ex);
            }

            OnItemPropertyChanged(sender, e);
        }

        private void ChildList_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                switch (e.PropertyName)
                {
                    case nameof(Result):
                        UpdateResult();
                        break;
                    case nameof(ResultString):
                        InvalidateResultString();
                        break;
                }
            }
            catch (Exception ex)
            {
                LantavoTracer.TraceException(ex);
            }
        }

        private void ChildList_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            try
            {
                UpdateResult();
            }
            catch (Exception ex)
            {
                LantavoTracer.TraceException(ex);
            }

            OnCollectionChanged(e);
        }

        private void ChildList_ItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnItemPropertyChanged(sender, e);
        }

        #endregion

        #region private method(s)

        /// <summary>
        /// Max works on the enum's numeric values; an empty list gives None.
        /// </summary>
        private void UpdateResult()
        {
            Result = this.Select(x => x.Result).DefaultIfEmpty(LantavoSimpleCheckResult.None).Max();
            InvalidateResultString();
        }

        /// <summary>
        /// Clears the text, to be rebuilt on the next read, and tells so even if it was not built
        /// yet: views built on the checks' texts rebuild theirs on this notification.
        /// </summary>
        private void InvalidateResultString()
        {
            _resultString = null;
            OnPropertyChanged(nameof(ResultString));
        }

        private void UpdateResultString()
        {
            _stringBuilder.Clear();
            foreach (var simpleCheck in this)
            {
                _stringBuilder.AppendLine(simpleCheck.ResultString);
            }

            var temp = _stringBuilder.ToString();
            // Drops the line break the last AppendLine added.
            ResultString = string.IsNullOrWhiteSpace(temp)
                ? string.Empty
                : temp.Substring(0, temp.Length - Environment.NewLine.Length);
        }

        #endregion
    }
}
