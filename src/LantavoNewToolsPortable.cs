using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using De.Lantavo.Common.Model;

namespace De.Lantavo.Common
{
    /// <summary>
    /// Small helpers the model classes call: raising events, merging collections by id,
    /// comparisons, formatting and the reversible encryption of stored passwords.
    /// </summary>
    public static class LantavoNewToolsPortable
    {
        #region Events

        /// <summary>
        /// Raises <paramref name="handler"/> if anybody subscribed.
        /// </summary>
        public static void Raise(this PropertyChangedEventHandler handler, object sender, PropertyChangedEventArgs e)
        {
            handler?.Invoke(sender, e);
        }

        /// <summary>
        /// Raises <paramref name="handler"/> if anybody subscribed.
        /// </summary>
        public static void Raise<TEventArgs>(this EventHandler<TEventArgs> handler, object sender, TEventArgs e)
        {
            handler?.Invoke(sender, e);
        }

        #endregion

        #region Collections

        /// <summary>
        /// Merges <paramref name="source"/> into <paramref name="collection"/>: items matched by
        /// <paramref name="comparer"/> stay (same instance) and are passed to <paramref name="updater"/>,
        /// missing ones are added (built by <paramref name="itemCreator"/>, or the source item itself),
        /// the others are removed and handed to <paramref name="actionWhenRemovedForItemToBeRemoved"/>.
        /// The collection ends in the order of the source. Returns whether the collection changed.
        /// </summary>
        public static bool UpdateFrom<T>(this ObservableCollection<T> collection, IEnumerable<T> source, IEqualityComparer<T> comparer,
            Action<T, T> updater = null, Func<T, T> itemCreator = null, Action<object> actionWhenRemovedForItemToBeRemoved = null,
            Action<T> actionWhenAdded = null)
        {
            return Synchronize(collection, source, comparer,
                (item, sourceItem) =>
                {
                    updater?.Invoke(item, sourceItem);
                    return false;
                },
                false, itemCreator, actionWhenRemovedForItemToBeRemoved, actionWhenAdded);
        }

        /// <summary>
        /// Like the other UpdateFrom; <paramref name="updater"/> returns whether it changed the item,
        /// which counts in the result.
        /// </summary>
        public static bool UpdateFrom<T>(this ObservableCollection<T> collection, IEnumerable<T> source, IEqualityComparer<T> comparer,
            Func<T, T, bool> updater)
        {
            return Synchronize(collection, source, comparer, updater, false, null, null, null);
        }

        /// <summary>
        /// Makes <paramref name="collection"/> hold the items of <paramref name="source"/> in their order:
        /// an item matched by <paramref name="comparer"/> is replaced by the source's instance, missing
        /// ones are added, the others removed. Returns whether the collection changed.
        /// </summary>
        public static bool UpdateCollectionFrom<T>(this ObservableCollection<T> collection, IEnumerable<T> source, IEqualityComparer<T> comparer)
        {
            return Synchronize(collection, source, comparer, null, true, null, null, null);
        }

        private static bool Synchronize<T>(ObservableCollection<T> collection, IEnumerable<T> source, IEqualityComparer<T> comparer,
            Func<T, T, bool> updater, bool replaceMatched, Func<T, T> itemCreator, Action<object> actionWhenRemoved, Action<T> actionWhenAdded)
        {
            var sourceItems = source.ToList();
            var changed = false;

            // Items the source does not hold any more are removed first.
            for (int i = collection.Count - 1; i >= 0; i--)
            {
                var item = collection[i];
                if (!sourceItems.Contains(item, comparer))
                {
                    collection.RemoveAt(i);
                    actionWhenRemoved?.Invoke(item);
                    changed = true;
                }
            }

            // Position i gets the match of the i-th source item; items before i are already placed.
            for (int i = 0; i < sourceItems.Count; i++)
            {
                var sourceItem = sourceItems[i];
                var index = -1;
                for (int j = i; j < collection.Count; j++)
                {
                    if (comparer.Equals(collection[j], sourceItem))
                    {
                        index = j;
                        break;
                    }
                }

                if (index < 0)
                {
                    var newItem = itemCreator != null ? itemCreator(sourceItem) : sourceItem;
                    collection.Insert(i, newItem);
                    actionWhenAdded?.Invoke(newItem);
                    changed = true;
                    continue;
                }

                if (index != i)
                {
                    collection.Move(index, i);
                    changed = true;
                }

                if (replaceMatched)
                {
                    if (!ReferenceEquals(collection[i], sourceItem))
                    {
                        collection[i] = sourceItem;
                        changed = true;
                    }
                }
                else if (updater != null && updater(collection[i], sourceItem))
                {
                    changed = true;
                }
            }

            // Items left behind the source's count match a source item twice.
            while (collection.Count > sourceItems.Count)
            {
                var item = collection[collection.Count - 1];
                collection.RemoveAt(collection.Count - 1);
                actionWhenRemoved?.Invoke(item);
                changed = true;
            }

            return changed;
        }

        /// <summary>
        /// True when both collections hold the same items by <paramref name="comparer"/>, in any order.
        /// </summary>
        public static bool ContentEquals<T>(this IEnumerable<T> collection, IEnumerable<T> other, IEqualityComparer<T> comparer)
        {
            if (ReferenceEquals(collection, other))
            {
                return true;
            }

            if (collection == null || other == null)
            {
                return false;
            }

            var items = collection.ToList();
            var otherItems = other.ToList();
            return items.Count == otherItems.Count
                && items.All(item => otherItems.Contains(item, comparer))
                && otherItems.All(item => items.Contains(item, comparer));
        }

        /// <summary>
        /// Moves <paramref name="item"/> to <paramref name="index"/>, or by <paramref name="index"/>
        /// places when <paramref name="moveRelative"/> is true.
        /// </summary>
        public static void Move<T>(ObservableCollection<T> collection, T item, int index, bool moveRelative)
        {
            var oldIndex = collection.IndexOf(item);
            var newIndex = moveRelative ? oldIndex + index : index;
            if (oldIndex != newIndex)
            {
                collection.Move(oldIndex, newIndex);
            }
        }

        /// <summary>
        /// Sorts the collection in place by <paramref name="keySelector"/> (stable). With
        /// <paramref name="useClear"/> the collection is cleared and refilled instead of moving the items.
        /// </summary>
        public static void ReorderCollection<T, TKey>(this ObservableCollection<T> collection, Func<T, TKey> keySelector, bool descending, bool useClear = false)
        {
            var sorted = descending
                ? collection.OrderByDescending(keySelector).ToList()
                : collection.OrderBy(keySelector).ToList();

            if (useClear)
            {
                collection.Clear();
                foreach (var item in sorted)
                {
                    collection.Add(item);
                }
                return;
            }

            for (int i = 0; i < sorted.Count; i++)
            {
                var index = collection.IndexOf(sorted[i]);
                if (index != i)
                {
                    collection.Move(index, i);
                }
            }
        }

        #endregion

        #region Comparisons

        /// <summary>
        /// True when both arrays are null or hold the same bytes.
        /// </summary>
        public static bool ArraysEqual(byte[] array1, byte[] array2)
        {
            return LantavoEqualityTools.BinaryEquals(array1, array2);
        }

        /// <summary>
        /// True when <paramref name="value"/> lies between <paramref name="minimum"/> and <paramref name="maximum"/>, both included.
        /// </summary>
        public static bool IsValueInRange<T>(T value, T minimum, T maximum) where T : IComparable<T>
        {
            return value.CompareTo(minimum) >= 0 && value.CompareTo(maximum) <= 0;
        }

        /// <summary>
        /// True when the two values differ by no more than <paramref name="epsilon"/>.
        /// </summary>
        public static bool AlmostEquals(double value1, double value2, double epsilon)
        {
            return Math.Abs(value1 - value2) <= epsilon;
        }

        /// <summary>
        /// Rounds to two decimals, so sizes computed in different ways compare equal.
        /// </summary>
        public static double RoundDouble(double value)
        {
            return Math.Round(value, 2, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// The rotation that turns <paramref name="subtrahend"/> into <paramref name="minuend"/>:
        /// the difference of the clockwise quarter turns, from Clockwise0 to Clockwise270.
        /// </summary>
        public static LantavoRotation Minus(LantavoRotation minuend, LantavoRotation subtrahend)
        {
            return (LantavoRotation)((((int)minuend - (int)subtrahend) % 4 + 4) % 4);
        }

        #endregion

        #region Strings

        /// <summary>
        /// string.Format with the invariant culture.
        /// </summary>
        public static string InvariantFormat(string format, params object[] args)
        {
            return string.Format(CultureInfo.InvariantCulture, format, args);
        }

        /// <summary>
        /// Formats an exception message (invariant culture).
        /// </summary>
        public static string ExceptionFormat(string format, params object[] args)
        {
            return InvariantFormat(format, args);
        }

        /// <summary>
        /// The text on one line: line breaks become blanks.
        /// </summary>
        public static string FlatLine(this string text)
        {
            return text?.Replace("\r\n", " ").Replace('\r', ' ').Replace('\n', ' ');
        }

        #endregion

        #region Encryption

        // The key is derived once from a fixed application constant; each text gets its own IV.
        private const string EncryptionPassphrase = "De.Lantavo.Common.Model.SimpleEncrypt";
        private static readonly byte[] EncryptionSalt = Encoding.UTF8.GetBytes("Lantavo.Settings.Salt");
        private static readonly Lazy<byte[]> EncryptionKey = new Lazy<byte[]>(
            () => Rfc2898DeriveBytes.Pbkdf2(EncryptionPassphrase, EncryptionSalt, 10000, HashAlgorithmName.SHA256, 32));

        /// <summary>
        /// Encrypts <paramref name="plainText"/> with AES (random IV in front) and returns it as Base64.
        /// Null and the empty string are returned unchanged.
        /// </summary>
        public static string SimpleEncrypt(this string plainText)
        {
            if (string.IsNullOrEmpty(plainText))
            {
                return plainText;
            }

            using (var aes = Aes.Create())
            {
                aes.Key = EncryptionKey.Value;
                aes.GenerateIV();
                var cipher = aes.EncryptCbc(Encoding.UTF8.GetBytes(plainText), aes.IV);
                var result = new byte[aes.IV.Length + cipher.Length];
                Buffer.BlockCopy(aes.IV, 0, result, 0, aes.IV.Length);
                Buffer.BlockCopy(cipher, 0, result, aes.IV.Length, cipher.Length);
                return Convert.ToBase64String(result);
            }
        }

        /// <summary>
        /// Reverses <see cref="SimpleEncrypt"/>. Null and the empty string are returned unchanged.
        /// </summary>
        public static string SimpleDecrypt(this string encryptedText)
        {
            if (string.IsNullOrEmpty(encryptedText))
            {
                return encryptedText;
            }

            var data = Convert.FromBase64String(encryptedText);
            using (var aes = Aes.Create())
            {
                aes.Key = EncryptionKey.Value;
                var ivLength = aes.BlockSize / 8;
                var iv = new byte[ivLength];
                Buffer.BlockCopy(data, 0, iv, 0, ivLength);
                var plain = aes.DecryptCbc(new ReadOnlySpan<byte>(data, ivLength, data.Length - ivLength), iv);
                return Encoding.UTF8.GetString(plain);
            }
        }

        #endregion
    }
}
