/*
 * Maps instrument types to the help series: an instrument type counts as Series1 when it is a
 * Series1 type, and everything else counts as Series2.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.Help;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Control.Models
{
    internal static class ControlHelpInstrumentSelector
    {
        internal static HelpInstrumentSeriesTypes GetInstrumentSeries(this InstrumentType instrumentType)
        {
            if (InstrumentTypeExtensions.IsSeries1InstrumentType(instrumentType))
            {
                return HelpInstrumentSeriesTypes.Series1;
            }
            else
            {
                return HelpInstrumentSeriesTypes.Series2;
            }

        }

        /// <summary>
        /// A null collection defaults to Series1. A single Series1 entry makes the whole collection
        /// Series1, and an empty collection gives Series2.
        /// </summary>
        internal static HelpInstrumentSeriesTypes GetInstrumentSeries(ICollection<InstrumentTypeMethodTemplate> instrumentTypes)
        {
            if (instrumentTypes == null)
            {
                return HelpInstrumentSeriesTypes.Series1;
            }

            return instrumentTypes.Any(i => i.InstrumentType.IsSeries1InstrumentType())
                ? HelpInstrumentSeriesTypes.Series1
                : HelpInstrumentSeriesTypes.Series2;

        }
    }
}
