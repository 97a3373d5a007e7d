/*
 * Parses event-log lines into items, skipping the first line, and keeps them in input order for
 * enumeration and lookup by event id.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Common.Import.Parsers
{
    internal class BlrFileEventLogCollection : IEnumerable<BlrFileEventLogItem>
    {
        private readonly IReadOnlyCollection<BlrFileEventLogItem> _items;

        public BlrFileEventLogCollection(IReadOnlyCollection<string> text)
        {
            if (text == null)
            {
                throw new ArgumentNullException(nameof(text));
            }

            // Each remaining line must parse, or the item constructor's exception propagates.
            _items = text.Skip(1).Select(t => new BlrFileEventLogItem(t)).ToList();
        }

        public BlrFileEventLogItem GetEventLogItem(short eventId)
        {
            // Null when no item has the id; SingleOrDefault throws InvalidOperationException when
            // two or more do.
            return _items.SingleOrDefault(i => i.EventId == eventId);
        }

        public IEnumerator<BlrFileEventLogItem> GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
