/*
 * Reports which instrument families apply (one-needle, eight-needle, or several) and lists the
 * instrument types that are selected or included for a given family.
 */
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Control.Common
{
    public interface IInstrumentTypeSettings
    {
        bool Is8NeedleFamily { get; }

        bool Is1NeedleFamily { get; }

        bool IsMultipleInstrumentFamilies { get; }
        IEnumerable<InstrumentType> IncludedInstrumentTypes(InstrumentTypeFamily instrumentTypeFamily);
        IEnumerable<InstrumentType> SelectedInstrumentTypes { get; }
    }
}
