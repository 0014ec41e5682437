/*
 * AddRange, RemoveRange and in-place Sort for ObservableCollection, as used by the view models.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace ObriRio.WpfControls.Extensions
{
    public static class ObservableCollectionExtensions
    {
        public static void AddRange<T>(this ObservableCollection<T> collection, IEnumerable<T> items)
        {
            if (items == null)
                return;
            foreach (T item in items)
                collection.Add(item);
        }

        public static void RemoveRange<T>(this ObservableCollection<T> collection, IEnumerable<T> items)
        {
            if (items == null)
                return;
            foreach (T item in items.ToList())
                collection.Remove(item);
        }

        /// <summary>
        /// Orders the collection by the key, moving items in place so bindings keep the same
        /// collection.
        /// </summary>
        public static void Sort<T, TKey>(this ObservableCollection<T> collection, Func<T, TKey> keySelector)
        {
            List<T> sorted = collection.OrderBy(keySelector).ToList();
            for (int i = 0; i < sorted.Count; i++)
            {
                int oldIndex = collection.IndexOf(sorted[i]);
                if (oldIndex != i)
                    collection.Move(oldIndex, i);
            }
        }
    }
}
