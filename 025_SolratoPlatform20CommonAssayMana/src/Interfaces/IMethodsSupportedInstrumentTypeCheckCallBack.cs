/*
 * Callback given the instrument types used by a method, keyed by string, on import or open; only
 * opening returns a result.
 */
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Common.AssayManagement.Interfaces
{
    public interface IMethodsSupportedInstrumentTypeCheckCallBack
    {
        void MethodImported(IDictionary<string, List<InstrumentType>> usedInstrumentTypes);
        bool MethodOpened(IDictionary<string, List<InstrumentType>> usedInstrumentTypes);
    }
}
