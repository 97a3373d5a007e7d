/*
 * Keeps two selection handlers in step through a mapper, so a change on either side sets the
 * mapped items on the other. The object subscribes to both handlers' events when constructed, and
 * Dispose removes those subscriptions.
 */
using System;
using System.Collections.Generic;

namespace Solrato.Platform20.Common.Selection
{
    public sealed class SelectionHandlerBridger<T1, T2> : IDisposable
    {
        public SelectionHandlerBridger(ISelectionHandler<T1> selection1, ISelectionHandler<T2> selection2, ISelectionMapper<T1, T2> mapper)
        {
            Selection1 = selection1 ?? throw new ArgumentNullException(nameof(selection1));
            Selection2 = selection2 ?? throw new ArgumentNullException(nameof(selection2));
            Mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
            Selection1.SelectionChanged += Selection1Changed;
            Selection2.SelectionChanged += Selection2Changed;
        }

        public ISelectionHandler<T1> Selection1 { get; }

        public ISelectionHandler<T2> Selection2 { get; }

        private ISelectionMapper<T1, T2> Mapper { get; }

        /// <summary>
        /// While set, events are ignored: SetSelection on one side raises that side's own event,
        /// which would otherwise be mapped back and start an endless exchange.
        /// </summary>
        private bool _currentlySelecting;

        private void Selection1Changed(IEnumerable<T1> selection)
        {
            if (_currentlySelecting) { return; }

            _currentlySelecting = true;
            // The mapped sequence replaces the whole selection on the other side instead of being
            // merged into it.
            Selection2.SetSelection(Mapper.Map(selection));
            _currentlySelecting = false;
        }

        private void Selection2Changed(IEnumerable<T2> selection)
        {
            if (_currentlySelecting) { return; }

            _currentlySelecting = true;
            Selection1.SetSelection(Mapper.Map(selection));
            _currentlySelecting = false;
        }

        public void Dispose()
        {
            Selection1.SelectionChanged -= Selection1Changed;
            Selection2.SelectionChanged -= Selection2Changed;
        }
    }
}
