/*
 * Pairs a list of root CommandCycleData nodes with its CycleInstances; each instance links back to
 * a CycleDataRow, so the graph can loop.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version6.MethodBuilderEntity
{
  [DataContract]
  public class CycleDataRow
  {
    [DataMember]
    public List<CommandCycleData> CommandCycleDataList { get; set; }

    [DataMember]
    public List<CycleInstance> CycleInstances { get; set; }
  }
}
