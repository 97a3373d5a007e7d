/*
 * Cycle run list settings: whether all channels show, whether columns were changed by hand, and
 * the list of shown columns.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version10.MethodBuilderEntity.CycleRunList
{
    public class CycleRunListSettings
    {
        public bool ShowAllChannels { get; set; }
        public bool ColumnsManuallyChanged { get; set; }
        [DataMember]
        public List<ColumnDefinition> ShownColumns { get; set; }
    }
}
