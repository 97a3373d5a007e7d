/*
 * Holds cycle run list display flags and a list of ColumnDefinition entries. Each entry is a
 * command name paired with a variable name and picks a shown column. ShownColumns is null until it
 * is assigned.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version17.MethodBuilderEntity.CycleRunList
{
    public class CycleRunListSettings
    {
        public bool ShowAllChannels { get; set; }

        public bool ColumnsManuallyChanged { get; set; }

        [DataMember]
        public List<ColumnDefinition> ShownColumns { get; set; }
    }

    public class ColumnDefinition
    {
        public string CommandName { get; set; }
        public string VariableName { get; set; }
    }
}
