/*
 * Describes one option by its name, type and configuration directory, read from the Option section
 * of an INI-style stream. FromIniFile reads only the Name, Type and Directory keys and passes them
 * to the constructor. The constructor throws ArgumentNullException for any null value. Other keys,
 * such as Description in the summary example, are ignored.
 */
using System.IO;
using Solrato.Platform20.Common.ConfigTextFile;

namespace Solrato.Platform20.Control.Common.Configuration
{
  /// <summary>
  /// ＜INI stream＞(＜INI section＞(name=＜option name＞, type=＜option type＞, directory=＜configuration file directory＞, ...))
  /// example: (Option(Name=HV, Description=High voltage detector, SensorTypes=CUBE, Type=DLA, Directory=Option/HV/Configuration/, ...))
  /// type: DLA or SHARED
  /// </summary>
  public sealed class OptionDefinition   
  {
    public OptionDefinition(string name, string type, string definitionDirectory)
    {
      Name = name ?? throw new System.ArgumentNullException(nameof(name));
      Type = type ?? throw new System.ArgumentNullException(nameof(type));
      DefinitionDirectory = definitionDirectory ?? throw new System.ArgumentNullException(nameof(definitionDirectory));
    }

    public string Name { get; }
    public string Type { get; }
    public string DefinitionDirectory { get; }

    public static OptionDefinition FromIniFile(TextReader stream)
    {
      var propertyReader = new HierarchicalTextParser(HierarchicalTextIO.ReadIniFormat(":", stream))
                           .GetReaderForSection("Option");
      var parsed = new
      {
        name = propertyReader.Read<string>("Name"),
        type = propertyReader.Read<string>("Type"),
        definitionDirectory = propertyReader.Read<string>("Directory"),
      };

      return new OptionDefinition(parsed.name, parsed.type, parsed.definitionDirectory);
    }
  }
}
