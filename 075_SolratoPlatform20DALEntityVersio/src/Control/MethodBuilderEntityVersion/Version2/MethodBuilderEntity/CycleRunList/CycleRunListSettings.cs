/*
 * Holds cycle run list settings: two flags and the list of shown columns, which stays null until
 * assigned.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version2.MethodBuilderEntity.CycleRunList
{
    public class CycleRunListSettings
    {
        public bool ShowAllChannels { get; set; }

        public bool ColumnsManuallyChanged { get; set; }

        [DataMember]
        public List<ColumnDefinition> ShownColumns { get; set; }
    }
}
