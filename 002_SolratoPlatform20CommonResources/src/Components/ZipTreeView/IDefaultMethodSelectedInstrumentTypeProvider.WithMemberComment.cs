/*
 * Defines a single query that returns a read-only collection of instrument-type strings.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.Common.Resources.Components.ZipTreeView
{
    public interface IDefaultMethodSelectedInstrumentTypeProvider
    {
        IReadOnlyCollection<string> QuerySelectedInstrumentTypes();
    }
}
