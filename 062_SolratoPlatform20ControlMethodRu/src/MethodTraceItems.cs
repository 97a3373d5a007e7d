using System;
using System.Collections.Generic;
using Solrato.Platform20.Control.MethodRun.EventArgs;

namespace Solrato.Platform20.Control.MethodRun
{
	#region Class MethodTraceItems

	/// <summary>
	/// Two lists: writers add to an uncommitted list, readers only see the snapshot taken at the
	/// last Commit.
	/// </summary>
	public class MethodTraceItems
	{
		#region Properties

		/// <summary>
		/// Number of elements in collection
		/// </summary>
		public int Count
		{
			get 
			{ 
				lock (this)
				{
					// Reflects the committed snapshot, not items added since the last Commit.
					return _list.Count;
				}
			}
		}


		/// <summary>
		/// Committed list of MethodTraceItem
		/// </summary>
		private List<MethodTraceItem> _list = new List<MethodTraceItem>();

		/// <summary>
		/// Uncommitted list of MethodTraceItem
		/// </summary>
		private readonly List<MethodTraceItem> _uncommittedList = new List<MethodTraceItem>();

		/// <summary>
		/// Internal count of uncommited items. This is required to enable the commit 
		/// logic and do conditional correction of run indents that is based on the run 
		/// indent values of the previous lines.
		/// </summary>
		internal int InternalCount { get => _uncommittedList.Count; }

		#endregion

		#region Events

		/// <summary>
		/// Provide an event when the state of the trace items list has changed, but only
		/// after the updated (committed) state has become available to the consumer
		/// </summary>
		public event EventHandler<System.EventArgs> CollectionUpdated;

		/// <summary>
		/// Provide an event when any individual item has changed its state (e.g. NotStarted, Running, Completed)
		/// </summary>
		public event EventHandler<ItemUpdatedEventArgs> ItemUpdated;

		#endregion

		#region Internal methods

		/// <summary>
		/// Not locked and not visible to readers until Commit; callers must keep additions on one
		/// thread.
		/// </summary>
		internal void Add(MethodTraceItem traceItem)
		{
			_uncommittedList.Add(traceItem);
		}

		internal void Clear()
		{
			// Committed items stay visible until the next Commit, so an empty list shows only
			// after Commit.
			_uncommittedList.Clear();
		}

		/// <summary>
		/// Signals the method to commit the uncommitted (but available internally) trace items
		/// to the exteral getter. This provides a mechanism to prevent updating the UI until the
		/// final state of the trace items has been settled (otherwise, the actual items being 
		/// set by external users would be lagging behind)
		/// </summary>
		internal void Commit()
		{
			// The reference is swapped to a new list rather than the old one being changed, so
			// arrays already handed out stay unchanged.
			lock (this)     // <-- lock protects against updating the collection while de-referencing it
			{
				// copy the uncommitted list into a new committed copy (so that any further
				// uncommitted updates do not reflect immediately on the de-referenced clients)
				_list = new List<MethodTraceItem>(_uncommittedList);
			}
			// Raised outside the lock and on the committing thread, so handlers may call ToArray
			// without deadlock but must marshal UI work themselves.
			OnCollectionUpdated();
		}

		/// <summary>
		/// Since this is an important end point for consumers of this API, make this easy to use
		/// </summary>
		/// <returns>Copy of the (committed) list as an array.</returns>
		public MethodTraceItem[] ToArray()
		{
			lock (this)     // <-- lock protects against updating the collection while de-referencing it
			{
				// Returns a copy each call, so callers cannot change the committed list.
				return _list.ToArray();
			}
		}
		#endregion

		protected void OnCollectionUpdated()
		{
			EventHandler<System.EventArgs> handler = CollectionUpdated;
            handler?.Invoke(this, new System.EventArgs());
        }

        internal void FireItemUpdated(MethodTraceItem item)
        {
            EventHandler<ItemUpdatedEventArgs> handler = ItemUpdated;
            handler?.Invoke(this, new ItemUpdatedEventArgs(item));
        }
    }

	#endregion
}
