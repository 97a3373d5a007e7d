/*
 * Pairs the variables element of one method with a map from cycle number to CycleKey, and builds a
 * CycleAppData for one cycle on request. The cycle's key picks the injections element whose
 * aprogName attribute matches ordinally, and the key's assay step name is passed on with it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Solrato.Platform20.Common.Import.Reader;

namespace Solrato.Platform20.Common.Import.Parsers
{
    internal sealed class AppData
    {
        private readonly Reader.ApplicationMethod _applicationMethod;
        private readonly XElement _variablesElement;
        private readonly IReadOnlyDictionary<short, CycleKey> _cycleNumberToCycleKeyMap;
        public string Detection { get; }

        public AppData(Reader.ApplicationMethod applicationMethod, XElement variablesElement, IReadOnlyDictionary<short, CycleKey> cycleNumberToCycleKeyMap, string detection)
        {
            _applicationMethod = applicationMethod;
            _variablesElement = variablesElement;
            _cycleNumberToCycleKeyMap = cycleNumberToCycleKeyMap;
            Detection = detection;
        }

        public CycleAppData GetCycleAppData(short cycleNumber)
        {
            // The indexer throws KeyNotFoundException for an unmapped cycle. A missing injections
            // element is replaced by an empty one, so later lookups yield null instead of failing.
            var cycleKey = _cycleNumberToCycleKeyMap[cycleNumber];
            var injectionsElement = _variablesElement.Elements("injections").FirstOrDefault(e => string.Equals(e.Attribute("aprogName")?.Value, cycleKey.AprogName, StringComparison.Ordinal)) ?? new XElement("injections");
            return new CycleAppData(_applicationMethod, cycleNumber, cycleKey.AssayStepName, injectionsElement);
        }
    }
}
