namespace Solrato.Platform20.Control.InstrumentManagement
{
    using System;
    using System.Collections.Generic;
    using Solrato.Platform20.Common.Collections;
    using Solrato.Platform20.Control.Interfaces;
    using Solrato.Platform20.Control.MethodRun;
    using Solrato.Platform20.Control.MethodRun.EventArgs;

    /// <summary>
    /// Encapsulate a methodRun TraceItemsList and provide translation to MethodRunTraceItems and an event driven object structure
    /// </summary>
    internal class MethodTraceAdapter : IDisposable
    {
        //  Members
        //
        // The TraceItemsList (of core.methodrun)
        private MethodTraceItems _methodRunManagerTraceItems;
        // the notificationcolletion(of control.interfaces) to be updated with the translations of the trace list items
        private NotificationCollection<MethodRunTraceItem> _traceCollection;
        // A map relating corresponding instances of MethodTraceItem and MethodRunTraceItem
        private Dictionary<MethodTraceItem, MethodRunTraceItem> _traceItemMap;
        //  Properties
        /// <summary>
        /// Accesses a notification collection that will be kept synchronized with the method execution process
        /// </summary>
        public NotificationCollection<MethodRunTraceItem> MethodRunTraceItemNotificationCollection
        {
            // The same collection instance is kept across list updates, which are applied in
            // place, so a binding to it stays attached; after Dispose this returns null.
            get { return _traceCollection; }
        }
        /// <summary>
        /// Creates an instance and subscribes to notification events
        /// </summary>
        /// <param name="methodRunManagerTraceItems"></param>
        public MethodTraceAdapter(MethodTraceItems methodRunManagerTraceItems)
        {
            // The source list is kept so Dispose can unsubscribe from it and collection updates
            // can re-read it.
            _methodRunManagerTraceItems = methodRunManagerTraceItems;
            // The map is filled in the same pass as the collection, so every displayed item has
            // exactly one source item until the next rebuild.
            _traceCollection = MethodTraceItemsToNotificationList(methodRunManagerTraceItems, out _traceItemMap);

            // Subscription happens after the initial translation, so a handler never runs against
            // an unset collection or map.
            _methodRunManagerTraceItems.CollectionUpdated += OnCollectionUpdated;
            _methodRunManagerTraceItems.ItemUpdated += OnItemUpdated;
        }
        /// <summary>
        /// When a MethodTraceItem State changes (on the core.methodrun list)
        /// translate and update the corresponding MethodRunTraceItem (in the NotificationCollection)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnItemUpdated(object sender, ItemUpdatedEventArgs e)
        {
            // Item and collection updates share this lock so a state change cannot hit the map
            // while it is cleared and rebuilt.
            lock (this)
            {
                MethodRunTraceItem foundItemL;
                // An item that is not in the map, for example one added since the last rebuild, is
                // ignored rather than added.
                if (_traceItemMap.TryGetValue(e.Item, out foundItemL))
                {
                    // Only the state is copied; the line text of an existing item is never
                    // refreshed here.
                    foundItemL.State = TranslateMethodTraceStateToMethodRunTraceState(e.Item.State);
                }
            }
        }
        /// <summary>
        /// When the core.methodrun List is updated
        /// we'll just retranslate the list into a whole new notificationcollection.
        /// There's currently no way to do an incremental update because no reliable indexes information is available in the event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnCollectionUpdated(object sender, EventArgs e)
        {
            // The whole rebuild runs under the lock so item updates see either the old map or the
            // complete new one.
            lock (this)
            {
                UpdateTraceNotificationList(_traceCollection, _traceItemMap, _methodRunManagerTraceItems);
            }
        }
        //    Static methods
        //
        //  TraceItem state translation
        internal static MethodRunTraceState TranslateMethodTraceStateToMethodRunTraceState(MethodTraceState @from)
        {
            switch (@from)
            {
                case MethodTraceState.Completed:
                    return MethodRunTraceState.Completed;
                case MethodTraceState.RunningInBackground:
                    return MethodRunTraceState.RunningInBackground;
                case MethodTraceState.Running:
                    return MethodRunTraceState.Running;
            }
            return MethodRunTraceState.NotStarted;
        }
        //  TraceItem translation
        internal static MethodRunTraceItem TranslateMethodTraceItemToMethodRunTraceItem(MethodTraceItem @from)
        {
            // A new target item is created on every call, so repeated translation of one source
            // item yields distinct objects.
            return new MethodRunTraceItem(@from.Line, TranslateMethodTraceStateToMethodRunTraceState(@from.State));
        }
        //  TraceList to NotificationCollection
        internal static NotificationCollection<MethodRunTraceItem> MethodTraceItemsToNotificationList(MethodTraceItems from, out Dictionary<MethodTraceItem, MethodRunTraceItem> map)
        {
            //  Create an empty map and list
            map = new Dictionary<MethodTraceItem, MethodRunTraceItem>();

            // Get the contents of the source as a trace item array
            MethodTraceItem[] sourceArrayL = from.ToArray();
            // Create the target notification list with the same capacity as the source list
            NotificationCollection<MethodRunTraceItem> targetNotificationList = new NotificationCollection<MethodRunTraceItem>(sourceArrayL.Length);

            // For each item in the source array 
            foreach (MethodTraceItem sourceItemL in sourceArrayL)
            {
                // translate the item
                MethodRunTraceItem translatedItemL = TranslateMethodTraceItemToMethodRunTraceItem(sourceItemL);
                // add the corresponding pair to the map
                map.Add(sourceItemL, translatedItemL);
                // and add the item to the list
                targetNotificationList.Add(translatedItemL);
            }

            // return the created notificationCollection
            return targetNotificationList;
        }
        //  update of an existing notification list
        internal static void UpdateTraceNotificationList(NotificationCollection<MethodRunTraceItem> destinationCollection, Dictionary<MethodTraceItem, MethodRunTraceItem> destinationMap, MethodTraceItems sourceList)
        {
            // clear the target
            destinationCollection.Clear();
            // clear the map
            destinationMap.Clear();
            // Get an array with the source items
            MethodTraceItem[] sourceArrayL = sourceList.ToArray();
            // and make an array of equal length
            MethodRunTraceItem[] translatedItemsL = new MethodRunTraceItem[sourceArrayL.Length];
            // the loop index
            int iL = 0;
            // iterate the source array
            foreach (MethodTraceItem sourceItemL in sourceArrayL)
            {
                // and for each translate and add to the array at index i and the map
                translatedItemsL[iL] = TranslateMethodTraceItemToMethodRunTraceItem(sourceItemL);
                // Dictionary.Add throws on a duplicate key, so the same source item appearing
                // twice in the list stops the rebuild with the collection left empty or partial.
                destinationMap.Add(sourceItemL, translatedItemsL[iL]);

                // advance the index
                iL++;
            }
            // transfer the whole array to the target collection
            destinationCollection.AddRange(translatedItemsL);
        }
        #region IDisposable Members

        /// <summary>
        /// Dispose may be called more than once; the null check makes later calls do nothing, and
        /// afterwards the collection property returns null.
        /// </summary>
        public void Dispose()
        {
            // Taken under the same lock as the handlers, so an event already running finishes
            // before the map is released.
            lock (this)
            {
                if (null != _methodRunManagerTraceItems)
                {
                    _methodRunManagerTraceItems.CollectionUpdated -= OnCollectionUpdated;
                    _methodRunManagerTraceItems.ItemUpdated -= OnItemUpdated;
                    // Clearing the fields after unsubscribing lets a second Dispose skip the
                    // unsubscription.
                    _methodRunManagerTraceItems = null;
                    _traceCollection = null;
                    _traceItemMap = null;
                }
            }
        }
        #endregion
    }
}
