/*
 * Holds cycle run list display settings: two flags and the shown columns, each column pairing a
 * command name with a variable name.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version12.MethodBuilderEntity.CycleRunList
{
    // Version 12 contracts, the same as version 11 (the upgrade to 12 adds only Method.TotalVolumeGridSortOrder).
    public class CycleRunListSettings
    {
        public bool ShowAllChannels { get; set; }
        public bool ColumnsManuallyChanged { get; set; }
        [DataMember]
        public List<ColumnDefinition> ShownColumns { get; set; }
    }

    public class ColumnDefinition
    {
        /// <summary>
        /// Both names are plain strings; nothing here checks them against existing commands or
        /// variables.
        /// </summary>
        public string CommandName { get; set; }
        public string VariableName { get; set; }
    }
}
