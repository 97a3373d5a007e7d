/*
 * Instrument type filter settings whose supported set is
 * InstrumentTypeFamilies.AllInstrumentTypes, returned as is with no filtering applied.
 */
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Models;


namespace Solrato.Platform20.Common.AssayManagement.Interfaces
{
    public class InstrumentTypeSettingsAllImplementation : IInstrumentTypeFilterSettings
    {
        public IEnumerable<InstrumentType> SupportedInstrumentTypes {get { return InstrumentTypeFamilies.AllInstrumentTypes; } }

    }
}
