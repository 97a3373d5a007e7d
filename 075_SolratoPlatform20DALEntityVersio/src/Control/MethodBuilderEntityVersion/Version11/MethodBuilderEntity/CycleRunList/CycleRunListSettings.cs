/*
 * Settings for which cycle run list columns are shown, each column named by a command and a
 * variable. Method creates one of these on first read when none is set.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version11.MethodBuilderEntity.CycleRunList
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
