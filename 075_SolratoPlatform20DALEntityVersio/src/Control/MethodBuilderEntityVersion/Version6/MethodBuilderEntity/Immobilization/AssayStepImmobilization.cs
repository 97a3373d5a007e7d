/*
 * Adds to AssayStep the flow path used for immobilization and a flag for using the same ligand on
 * all channels.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version6.MethodBuilderEntity.Immobilization
{
  [DataContract]
  public class AssayStepImmobilization : AssayStep
  {
    private FlowPathSelection _flowCellInUse;

    /// <summary>
    /// The attribute sits on the property, so the serializer reads and writes the private field
    /// through these accessors.
    /// </summary>
    [DataMember]
    public FlowPathSelection FlowCellInUse
    {
      get { return _flowCellInUse; }
      set { _flowCellInUse = value; }
    }

    [DataMember]
    public bool SetSameLigandForAllChannels { get; set; }
  }
}
