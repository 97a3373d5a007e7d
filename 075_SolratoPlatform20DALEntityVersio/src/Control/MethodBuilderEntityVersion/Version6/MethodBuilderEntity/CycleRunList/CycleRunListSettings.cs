/*
 * Holds the cycle run list display choices: whether all channels show, whether columns were
 * changed by hand, and which columns are shown.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

// ReSharper disable once CheckNamespace
namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version6.MethodBuilderEntity.CycleRunList
{
  public class CycleRunListSettings
  {
    public bool ShowAllChannels { get; set; }

    public bool ColumnsManuallyChanged { get; set; }

    [DataMember]
    public List<ColumnDefinition> ShownColumns { get; set; }
  }
}
