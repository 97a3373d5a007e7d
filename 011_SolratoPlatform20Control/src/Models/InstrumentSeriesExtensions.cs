using Solrato.Platform20.Common.Help;
using Solrato.Platform20.Control.Common;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Control.Models
{
    /// <summary>
    /// The help series of a run's instrument type: 1-needle family types get the 1-series help,
    /// every other type the 8-series help.
    /// </summary>
    internal static class InstrumentSeriesExtensions
    {
        public static HelpInstrumentSeriesTypes GetInstrumentSeries(this InstrumentType instrumentType)
        {
            return instrumentType.ToInstrumentTypeFamily() == InstrumentTypeFamily.Solrato1Needle ? HelpInstrumentSeriesTypes.Series1 : HelpInstrumentSeriesTypes.Series8;
        }
    }
}
