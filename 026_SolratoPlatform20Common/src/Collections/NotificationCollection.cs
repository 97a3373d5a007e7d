/*
 * Extends List<T> so that each mutating call made through this type raises an event describing the
 * change. Additions and insertions report the start index and the items, removals report the
 * removed items, Clear reports a clear, and reorderings or TrimExcess report only that the list
 * was updated. Each wrapper changes the list through the base first and raises its event
 * afterwards, so a call that throws raises nothing. The methods hide rather than override the base
 * members, so calls made through a List<T>, IList<T> or ICollection<T> reference, or through the
 * indexer setter, change the list silently. All events go through one dispatcher that sends each
 * subscriber to its own UI thread when needed.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Common.Collections
{
	public class NotificationCollection<T> : List<T>
	{
		public NotificationCollection()
		{
		}

		public NotificationCollection(IEnumerable<T> collection) : base(collection)
		{
		}

		public NotificationCollection(int capacity) : base(capacity)
		{
		}

		public event EventHandler ListUpdated;

		public event EventHandler<NotificationListItemAddedEventArgs<T>> ItemsAdded;

		public event EventHandler<NotificationListItemRemovedEventArgs<T>> ItemsRemoved;

		public event EventHandler ListCleared;

		public new void Add(T item)
		{
			// Taken before the add, the old Count is the new item's index; with three items the
			// event reports Index 3.
			var offset = Count;
			base.Add(item);
			OnItemsAdded(offset, new List<T> {item});
		}

		public new void AddRange(IEnumerable<T> collection)
		{
			var offset = Count;
			// Materializing once means a lazy sequence is enumerated a single time, and the event
			// reports exactly the items that were added.
			var items = collection as T[] ?? collection.ToArray();
			base.AddRange(items);
			OnItemsAdded(offset, items);
		}

		public new void Clear()
		{
			base.Clear();
			OnListCleared();
		}

		public void DisposeAllItemsAndClearList()
		{
			// Walks from the last item back and skips any item that is not IDisposable.
			// The list is cleared either way.
			for (var i = Count - 1; i > -1; i--)
			{
                if (!(this[i] is IDisposable disposable))
                    continue;

				disposable.Dispose();
			}

			Clear();
		}

		public new void Insert(int index, T item)
		{
			base.Insert(index, item);
			OnItemsAdded(index, new List<T> {item});
		}

		public new void InsertRange(int index, IEnumerable<T> collection)
		{
			var items = collection as T[] ?? collection.ToArray();
			base.InsertRange(index, items);
			OnItemsAdded(index, items);
		}

		public new bool Remove(T item)
		{
			// Reports the instance stored in the list, found by the same equality Remove uses,
			// rather than the argument; if nothing matches, no event fires.
			var element = default(T);
			var idx = IndexOf(item);
			if (idx > -1)
				element = this[idx];

			var result = base.Remove(item);
			if (result)
				OnItemsRemoved(new List<T> {element});
			return result;
		}

		public new int RemoveAll(Predicate<T> match)
		{
			// Matches are collected before removal, since afterwards they can no longer be found.
			var itemsToRemove = FindAll(match);
			var result = base.RemoveAll(match);
			if (result > 0)
				OnItemsRemoved(itemsToRemove);
			return result;
		}

		public new void RemoveAt(int index)
		{
			var element = default(T);
			// An index past the end skips the lookup and lets base.RemoveAt throw before any
			// event; unlike Remove, a valid call always raises ItemsRemoved.
			if (index < Count)
				element = this[index];
			base.RemoveAt(index);
			OnItemsRemoved(new List<T> {element});
		}

		public new void RemoveRange(int index, int count)
		{
			var removedList = new List<T>();
			// Copies at most count items and stops at the end of the list; base.RemoveRange then
			// checks the range and throws before the event on a bad one, while a count of 0 still
			// raises an event with an empty list.
			for (var i = index; i < index + count && i < Count; i++)
				removedList.Add(this[i]);
			base.RemoveRange(index, count);
			OnItemsRemoved(removedList);
		}

		public new void Reverse()
		{
			base.Reverse();
			OnListUpdated();
		}

		public new void Reverse(int index, int count)
		{
			base.Reverse(index, count);
			OnListUpdated();
		}

		public new void Sort()
		{
			base.Sort();
			OnListUpdated();
		}

		public new void Sort(Comparison<T> comparison)
		{
			base.Sort(comparison);
			OnListUpdated();
		}

		public new void Sort(IComparer<T> comparer)
		{
			base.Sort(comparer);
			OnListUpdated();
		}

		public new void Sort(int index, int count, IComparer<T> comparer)
		{
			base.Sort(index, count, comparer);
			OnListUpdated();
		}

		public new void TrimExcess()
		{
			// Fires ListUpdated even though the contents are unchanged.
			base.TrimExcess();
			OnListUpdated();
		}

		private void OnItemsAdded(int index, IEnumerable<T> addedObjects)
		{
			OnThreadSafeEvent(ItemsAdded, this, new NotificationListItemAddedEventArgs<T>(index, addedObjects));
		}

		private void OnItemsRemoved(IEnumerable<T> removedObjects)
		{
			OnThreadSafeEvent(ItemsRemoved, this, new NotificationListItemRemovedEventArgs<T>(removedObjects));
		}

		private void OnListUpdated()
		{
			OnThreadSafeEvent(ListUpdated, this, new EventArgs());
		}

		private void OnListCleared()
		{
			OnThreadSafeEvent(ListCleared, this, new EventArgs());
		}

		/// <summary>
		/// Subscribers are invoked one by one so that each can be marshalled to its own thread.
		/// </summary>
		private static void OnThreadSafeEvent(object eventHandler, object sender, object obj)
		{
			var eh = (Delegate)eventHandler;
			if (eh == null)
				return;

			var param = new[] {sender, obj};
			foreach (var d in eh.GetInvocationList())
			{
				switch (d.Target)
				{
                    // A WPF object on another thread gets the call queued with BeginInvoke, so it
                    // runs later and may see the list after further changes.
                    case System.Windows.Threading.DispatcherObject dispatcherObject when !dispatcherObject.Dispatcher.CheckAccess():
                        dispatcherObject.Dispatcher.BeginInvoke(d, param);
                        break;

                    // A WinForms form that needs Invoke is likewise queued asynchronously.
                    case System.Windows.Forms.Form form when form.InvokeRequired:
                        form.BeginInvoke(d, param);
						break;

					// Static handlers, which have no target, and handlers already on the right
					// thread run synchronously; DynamicInvoke wraps their exceptions in
					// TargetInvocationException, and the throw skips the remaining subscribers.
					default:
                        d.DynamicInvoke(sender, obj);
						break;
				}
			}
		}
	}

	public class NotificationListItemAddedEventArgs<T> : EventArgs
	{
		public NotificationListItemAddedEventArgs(int index, IEnumerable<T> addedObjects)
		{
			Index = index;
			AddedObjects = addedObjects;
		}

		/// <summary>
		/// Position of the first added item: the old Count for Add and AddRange, the insert index
		/// for Insert and InsertRange.
		/// </summary>
		public int Index { get; private set; }

		public IEnumerable<T> AddedObjects { get; private set; }
	}

	public class NotificationListItemRemovedEventArgs<T> : EventArgs
	{
		public NotificationListItemRemovedEventArgs(IEnumerable<T> removedObjects)
		{
			RemovedObjects = removedObjects;
		}

		public IEnumerable<T> RemovedObjects { get; private set; }
	}
}
