/*
 * Exposes the instrument types selected in IInstrumentTypeSettings through
 * IInstrumentTypeFilterSettings, so filters see the current selection, because the adapter keeps
 * no copy of it.
 */
using Solrato.Platform20.Common.AssayManagement.Interfaces;
using Solrato.Platform20.Control.Common;
using Solrato.Platform20.DAL.Entity.Models;
using System.Collections.Generic;

namespace Solrato.Platform20.Control.Models
{
    /// <summary>
    /// Adapter to avoid direct references between assay management and control
    /// </summary>
    public class InstrumentTypeSettingsAdapter : IInstrumentTypeFilterSettings
    {
        private readonly IInstrumentTypeSettings _instrumentTypeSettings;
        
        /// <summary>
        /// Supported here means selected: the value is read again from the settings on every
        /// access.
        /// </summary>
        public IEnumerable<InstrumentType> SupportedInstrumentTypes => _instrumentTypeSettings.SelectedInstrumentTypes;

        public InstrumentTypeSettingsAdapter(IInstrumentTypeSettings instrumentTypeSettings)
        {
            _instrumentTypeSettings = instrumentTypeSettings;
        }
    }
}
