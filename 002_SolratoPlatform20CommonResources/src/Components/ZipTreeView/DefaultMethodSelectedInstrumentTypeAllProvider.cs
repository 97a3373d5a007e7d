/*
 * Supplies an always-empty instrument type selection, which DefaultMethodHandler treats as "no
 * filter". One shared instance is exposed, and the private constructor prevents others.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.Common.Resources.Components.ZipTreeView
{
    internal sealed class DefaultMethodSelectedInstrumentTypeAllProvider : IDefaultMethodSelectedInstrumentTypeProvider
    {
        public static IDefaultMethodSelectedInstrumentTypeProvider Instance { get; } = new DefaultMethodSelectedInstrumentTypeAllProvider();

        private DefaultMethodSelectedInstrumentTypeAllProvider()
        { }

        public IReadOnlyCollection<string> QuerySelectedInstrumentTypes()
        {
            return new string[] { };
        }
    }
}
