/*
 * Counts terminal connections per instrument address, keyed by the address text and compared
 * case-insensitively. The communication manager's connection is switched off when a count falls to
 * zero or below, and switched on again when a later add finds such a count. Both calls do nothing
 * for a null address or while Enabled is false.
 */
using System;
using System.Collections.Generic;
using Solrato.InstrumentCommunication;

namespace Solrato.InstrumentTerminal
{
    static class TerminalConnectionCounter
    {
        public static void AddConnection(InstrumentAddress address)
        {
            if (address == null || !Enabled)
            {
                return;
            }

            lock (_connectionCounters)
            {
                int counter;
                // The first add for an address only stores 1. EnableConnection runs only when an
                // existing count is zero or less; that count resets to 0 and becomes 1.
                if (_connectionCounters.TryGetValue(address.ToString(), out counter))
                {
                    if (counter <= 0)
                    {
                        counter = 0;
                        InstrumentCommunicationManager.Instance.EnableConnection(address, true);
                    }
                    _connectionCounters[address.ToString()] = counter + 1;
                }
                else
                {
                    _connectionCounters[address.ToString()] = 1;
                }
            }
        }

        public static void RemoveConnection(InstrumentAddress address)
        {
            if (address == null || !Enabled)
            {
                return;
            }

            lock (_connectionCounters)
            {
                // Needs an earlier AddConnection for this address, because the dictionary indexer
                // throws for a missing key.
                int counter = _connectionCounters[address.ToString()];
                counter--;
                _connectionCounters[address.ToString()] = counter;
                // Example: two terminals on one address give 2; closing both gives 0 and disables
                // the connection, and the next add enables it and stores 1.
                if (counter <= 0)
                {
                    InstrumentCommunicationManager.Instance.EnableConnection(address, false);
                }
            }
        }

        static Dictionary<string, int> _connectionCounters = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);

        public static bool Enabled { get; set; } = false;
    }
}
