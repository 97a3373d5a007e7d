/*
 * Mirrors two lists in both directions. After start, a change raised by either list is applied to
 * the other. StartSynchronizing subscribes to both lists and then copies the master into the
 * target. Every change runs inside Apply, which sets a shared flag, so the events raised by the
 * mirrored change are ignored instead of echoing back. Lists that do not raise CollectionChanged
 * are not watched.
 */
using System.Collections;
using System.Collections.Specialized;

namespace Solrato.Platform20.Common.Resources.AttachedProperties
{
    /// <summary>
    /// Keeps two lists holding the same items: on start the target list takes the master's items,
    /// and from then on a change to either list is applied to the other.
    /// </summary>
    public class MultipleSelectListSynchronizer
    {
        private readonly IList _masterList;
        private readonly IList _targetList;
        /// <summary>
        /// True only while Apply runs a change.
        /// </summary>
        private bool _isUpdating;

        public MultipleSelectListSynchronizer(IList masterList, IList targetList)
        {
            _masterList = masterList;
            _targetList = targetList;
        }

        public void StartSynchronizing()
        {
            Listen(_masterList, true);
            Listen(_targetList, true);
            // Subscribing before the copy and running the copy through Apply means the target's
            // own events from this copy are ignored.
            Apply(() => CopyItems(_masterList, _targetList));
        }

        public void StopSynchronizing()
        {
            Listen(_masterList, false);
            Listen(_targetList, false);
        }

        private void Listen(IList list, bool listen)
        {
            // Removing before adding keeps repeated StartSynchronizing calls from subscribing
            // twice.
            if (list is INotifyCollectionChanged notifier)
            {
                notifier.CollectionChanged -= OnCollectionChanged;
                if (listen)
                {
                    notifier.CollectionChanged += OnCollectionChanged;
                }
            }
        }

        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Changes made here to the other list come back as events and are ignored.
            if (_isUpdating)
            {
                return;
            }

            // Any sender that is not the master is treated as the target.
            var source = ReferenceEquals(sender, _masterList) ? _masterList : _targetList;
            var destination = ReferenceEquals(source, _masterList) ? _targetList : _masterList;
            Apply(() =>
            {
                if (e.Action == NotifyCollectionChangedAction.Reset)
                {
                    CopyItems(source, destination);
                    return;
                }

                // Remove takes out one matching item per old item. A Replace removes the old items
                // and appends the new ones. A Move removes and re-appends the item, so positions
                // are not mirrored.
                foreach (var item in e.OldItems ?? new object[0])
                {
                    destination.Remove(item);
                }

                // Items already in the destination are skipped, so the destination holds each item
                // at most once per add.
                foreach (var item in e.NewItems ?? new object[0])
                {
                    if (!destination.Contains(item))
                    {
                        destination.Add(item);
                    }
                }
            });
        }

        private void Apply(System.Action change)
        {
            _isUpdating = true;
            try
            {
                change();
            }
            finally
            {
                // Clearing the flag in finally keeps a failing change from muting all later
                // events.
                _isUpdating = false;
            }
        }

        private static void CopyItems(IList source, IList destination)
        {
            destination.Clear();
            foreach (var item in source)
            {
                destination.Add(item);
            }
        }
    }
}
