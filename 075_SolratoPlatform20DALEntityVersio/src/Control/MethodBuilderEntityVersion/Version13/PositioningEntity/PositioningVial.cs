using System.Runtime.Serialization;
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version13.PositioningEntity
{
  /// <summary>
  /// Class PositioningVial.
  /// </summary>
  [DataContract]
  [KnownType(typeof(EmptyPositioningVial))]
  public class PositioningVial
  {
    /// <summary>
    /// Gets or sets the type of the position row.
    /// </summary>
    /// <value>
    /// The type of the position row.
    /// </value>
    [DataMember]
    public PositionRowType PositionRowType { get; set; }

    /// <summary>
    /// Gets or sets the solution.
    /// </summary>
    /// <value>
    /// The solution.
    /// </value>
    [DataMember]
    public string Solution { get; set; }

    /// <summary>
    /// Gets or sets the concentration.
    /// </summary>
    /// <value>
    /// The concentration.
    /// </value>
    [DataMember]
    public PositioningValue<double?> Concentration { get; set; }

    /// <summary>
    /// Gets or sets the molecular weight.
    /// </summary>
    /// <value>
    /// The molecular weight.
    /// </value>
    [DataMember]
    public PositioningValue<double?> MolecularWeight { get; set; }

    /// <summary>
    /// Gets or sets the dilution.
    /// </summary>
    /// <value>
    /// The dilution.
    /// </value>
    [DataMember]
    public PositioningValue<double?> Dilution { get; set; }

    /// <summary>
    /// Gets or sets the variables.
    /// </summary>
    /// <value>The variables.</value>
    [DataMember]
    public IEnumerable<PositioningVialVariable> Variables { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether this instance is channel used.
    /// </summary>
    /// <value><c>true</c> if this instance is channel used; otherwise, <c>false</c>.</value>
    [DataMember]
    public bool IsChannelUsed { get; set; }
  }
}
