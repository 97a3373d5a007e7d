/*
 * Builds an immutable description of an instrument from an INI-style text stream. FromIniFile
 * reads five keys from the Instrument section and passes them to the constructor. The constructor
 * rejects each null argument with ArgumentNullException naming that parameter. Because of this, a
 * key for which the reader yields null fails at construction and not during parsing.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Solrato.Platform20.Common.ConfigTextFile;

namespace Solrato.Platform20.Control.Common.Configuration
{
  /// <summary>
  /// ＜INI stream＞(＜INI section＞
  ///   ＜instrument name＞, ＜path to firmware directory＞, ＜default reagent station＞, ＜instrument configuration file directories＞;
  ///   ＜compatible option name＞, ＜option configuration file directory＞...)
  /// </summary>
  public sealed class InstrumentDefinition
  {
    public InstrumentDefinition(string instrumentName, string firmwareDirectory, string defaultReagentStation, IEnumerable<string> configurationDirectories, IEnumerable<string> compatibleOptions)
    {
      InstrumentName = instrumentName ?? throw new System.ArgumentNullException(nameof(instrumentName));
      FirmwareDirectory = firmwareDirectory ?? throw new System.ArgumentNullException(nameof(firmwareDirectory));
      DefaultReagentStation = defaultReagentStation ?? throw new System.ArgumentNullException(nameof(defaultReagentStation));
      // ToList enumerates each sequence once and keeps its own list. Later changes to the caller's
      // collection therefore do not affect this instance. The null-conditional operator turns a
      // null argument into the ArgumentNullException.
      CompatibleOptions = compatibleOptions?.ToList() ?? throw new System.ArgumentNullException(nameof(compatibleOptions));
      ConfigurationDirectories = configurationDirectories?.ToList() ?? throw new System.ArgumentNullException(nameof(configurationDirectories));
    }

    public string InstrumentName { get; }
    public string FirmwareDirectory { get; }
    public string DefaultReagentStation { get; }
    public IEnumerable<string> CompatibleOptions { get; }
    public IEnumerable<string> ConfigurationDirectories { get; }

    public static InstrumentDefinition FromIniFile(TextReader stream)
    {
      // Only the Instrument section is consulted. Keys in any other section of the stream have no
      // effect here.
      var propertyReader = new HierarchicalTextParser(HierarchicalTextIO.ReadIniFormat(":", stream))
                           .GetReaderForSection("Instrument");      
      var parsed = new
      {
        name = propertyReader.Read<string>("Name"),
        firmwareDirectory = propertyReader.Read<string>("FirmwareDirectory"),
        reagentStation = propertyReader.Read<string>("ReagentStation"),
        configurationDirectories = propertyReader.Read<List<string>>("ConfigurationDirectories"),
        compatibleOptions = propertyReader.Read<List<string>>("CompatibleOptions"),
      };

      // The constructor takes the directories before the compatible options, which is the reverse
      // of the order in which they are read above.
      return new InstrumentDefinition(parsed.name, parsed.firmwareDirectory, parsed.reagentStation, parsed.configurationDirectories, parsed.compatibleOptions);  
    }
  }
}
