/*
 * Exposes the set of instrument types a component supports, for instrument type filtering.
 */
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Common.AssayManagement.Interfaces
{
    public interface IInstrumentTypeFilterSettings
    {
        IEnumerable<InstrumentType> SupportedInstrumentTypes { get; }
    }
}
