using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml.Linq;
using Solrato.Platform20.Common.RecoverableErrors;
using Solrato.Platform20.Control.Interfaces;

namespace Solrato.Platform20.Control.InstrumentManagement
{
  /// <summary>
  /// Represents a chip type. Normally the chip type is obtained from the chip bar code.
  /// </summary>
  public class ChipType : IChipType, IEquatable<IChipType>
  {
    private const string _ID = "id";
    private const string _DISPLAY_NAME = "displayName";
    private const string _DEFAULT_LIGAND_FLOW = "defaultLigandFlow";
    private const string _DEFAULT_LIGAND_CONTACT_TIME = "defaultLigandContactTime";
    private const string _DEFAULT_LIGAND_DILUTE_PERCENTAGE = "defaultLigandDilutePercentage";

    private const string _METHODS = "methods";
    private const string _METHOD = "method";

    private const string _CHIP_TYPE = "chipType";

    /// <summary>
    /// Any exception is turned into a critical error with the full path, and the result is null, so
    /// callers must check the errors before using it.
    /// </summary>
    public static ErrorsAndResult<ChipType> TryReadChipTypeFromFile(string filename)
    {     
      var errorBuilder = new ErrorBuilder();
      try
      {
        var result = new ChipType(filename);
        return errorBuilder.Build(result);
      }
      catch (Exception ex)
      {
        errorBuilder.AddError(
          $"Failed to load chip file '{Path.GetFullPath(filename)}': {ex.Message}",
          Severity.Critical);
        return errorBuilder.Build((ChipType)null);
      }
    }

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="filePath"></param>
    public ChipType(string filePath)
    {
      try
      {
        XDocument doc = XDocument.Load(filePath);
        // The root element must be "chipType"; if it is missing, ReadConfiguration gets null and
        // fails, and that failure is wrapped below.
        ReadConfiguration(doc.Element(_CHIP_TYPE));
      }
      catch (ArgumentException)
      {
        // ArgumentException passes through unchanged, while every other failure is wrapped in a
        // FileFormatException that names the file.
        throw; // The caller picks up inconsistency in the configuration file from this exception. The caller will handle RecoverableExceptions itself.
      }
      catch (Exception ex)
      {
        throw new System.IO.FileFormatException(new Uri(Path.GetFullPath(filePath)), ex);
      }
    }

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="chipTypeConfiguration"></param>
    internal ChipType(XElement chipTypeConfiguration)
    {
      ReadConfiguration(chipTypeConfiguration);
    }

    /// <summary>
    /// Returns name of chip type.
    /// </summary>
    public string Id { get; private set; }

    /// <summary>
    /// Returns display name.
    /// </summary>
    public string DisplayName { get; private set; }

    /// <summary>
    /// Returns default contact time.
    /// </summary>
    public int DefaultLigandContactTime { get; private set; }

    /// <summary>
    /// Returns Default Ligand Flow.
    /// </summary>
    public int DefaultLigandFlow { get; private set; }

    /// <summary>
    /// Returns default ligand dilute Percentage.
    /// </summary>
    public byte DefaultLigandDilutePercentage { get; private set; }

    /// <summary>
    /// Returns immobilization method.
    /// </summary>
    public HashSet<IImmobilizationMethod> Methods { get; private set; }

    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "displayName")]
    /// <summary>
    /// Reads the chip configuration file.
    /// </summary>
    /// <param name="chipTypeConfiguration"></param>
    private void ReadConfiguration(XElement chipTypeConfiguration)
    {           
      // Set ID
      this.Id = (string)chipTypeConfiguration.Element(_ID);
      // Id and DisplayName are both required and are read as element text; a missing element
      // throws FileFormatException.
      if (this.Id == null) throw new System.IO.FileFormatException(string.Format(CultureInfo.InvariantCulture, "Chip {0} element not found", _ID));     
      // Set Display name
      this.DisplayName = (string)chipTypeConfiguration.Element(_DISPLAY_NAME);
      if (this.DisplayName == null) throw new System.IO.FileFormatException(string.Format(CultureInfo.InvariantCulture, "Chip {0} element not found", _DISPLAY_NAME));
      //Set Default contact time and flow
      this.DefaultLigandFlow = (int)chipTypeConfiguration.Element(_DEFAULT_LIGAND_FLOW);
      this.DefaultLigandContactTime = (int)chipTypeConfiguration.Element(_DEFAULT_LIGAND_CONTACT_TIME);
      // Parsed with the invariant culture, so it accepts 0 to 255 only; a value such as 300 throws
      // an OverflowException.
      this.DefaultLigandDilutePercentage = byte.Parse(chipTypeConfiguration.Element(_DEFAULT_LIGAND_DILUTE_PERCENTAGE).Value,
                                                      NumberStyles.Integer,
                                                      NumberFormatInfo.InvariantInfo);
      // Set the methods;
      this.Methods = new HashSet<IImmobilizationMethod>();
      // Method elements are taken at any depth below each "methods" element. The set uses the
      // default equality of ImmobilizationMethod, so distinct elements never merge.
      foreach (XElement method in chipTypeConfiguration.Elements(_METHODS).Descendants(_METHOD))
      {
        this.Methods.Add(new ImmobilizationMethod(method));
      }
    }

    /// <summary>
    /// Override a method for the class
    /// </summary>
    public override string ToString()
    {
      return DisplayName;
    }

    public override bool Equals(object obj)
    {
      // A null argument falls back to the base comparison, which always returns false for a live
      // instance.
      if (obj == null) return base.Equals(obj);

      if (!(obj is IChipType chip)) return false;
      else return Equals(chip);
    }

    /// <summary>
    /// Chip types match on Id alone, with a case-sensitive ordinal comparison; DisplayName and the
    /// other settings are ignored.
    /// </summary>
    public bool Equals(IChipType other)
    {
      if (other == null) return false;

      // compare by id
      if (this.Id.Equals(other.Id)) return true;

      return false;
    }

    // If equals() returns true for a pair of objects then GetHashCode() must return the same value for these objects. 
    // https://msdn.microsoft.com/en-us/library/system.object.gethashcode(v=vs.110).aspx
    public override int GetHashCode()
    {     
      // The hash comes from Id only, so it agrees with Equals, which compares Id alone.
      return this.Id.GetHashCode();
    }
  }
}
