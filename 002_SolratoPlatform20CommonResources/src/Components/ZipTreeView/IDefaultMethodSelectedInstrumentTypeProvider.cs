/*
 * Supplies the currently selected instrument types; an empty result turns off instrument type
 * filtering in DefaultMethodHandler.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.Common.Resources.Components.ZipTreeView
{
    public interface IDefaultMethodSelectedInstrumentTypeProvider
    {
        IReadOnlyCollection<string> QuerySelectedInstrumentTypes();
    }
}
