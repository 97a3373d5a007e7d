/*
 * Holds a flow-path change with its flow and time, and parses the comma-separated path, such as
 * "1,2,3,4", into a set of flow cell numbers.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Solrato.Platform20.Common.Import.Parsers
{
    internal class TimeCorrectionEvent
    {
        public string FlowPath { get; }

        public IReadOnlyCollection<short> FlowCells { get; }

        public float Flow { get; }

        public int EventTime { get; }

        /// <summary>
        /// For example, 2500 gives 2.5.
        /// </summary>
        public double EventTimeInSeconds => EventTime / 1000.0;

        public TimeCorrectionEvent(string flowPath, float flow, int eventTime)
        {
            FlowPath = flowPath;
            Flow = flow;
            EventTime = eventTime;

            if (FlowPath != null)
            {
                // Duplicates collapse in the set; a null path leaves FlowCells null.
                FlowCells = new HashSet<short>(ParseFlowCells(FlowPath.Split(',')));
            }
        }

        private static IEnumerable<short> ParseFlowCells(IEnumerable<string> values)
        {
            foreach (var value in values)
            {
                // Entries that do not parse as a short are skipped, so "1,x,3" gives {1, 3}.
                if (short.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out var flowCell))
                {
                    yield return flowCell;
                }
            }
        }
    }
}
