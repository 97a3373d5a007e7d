/*
 * Exposes the base command configuration reader under an internal name, passing the text sources
 * straight to the base constructor in priority order.
 */
using System.Collections.Generic;
using System.IO;
using Solrato.Platform20.Control.Configuration.InstrumentCommandConfiguration;

namespace Solrato.Platform20.Control.InstrumentManagement.Internals
{
   internal class IniFileReader : InstrumentCommandConfigurationReader
   {
      public IniFileReader(IEnumerable<TextReader>sourcesInPriorityOrder): base(sourcesInPriorityOrder)
      {}
   }
}
