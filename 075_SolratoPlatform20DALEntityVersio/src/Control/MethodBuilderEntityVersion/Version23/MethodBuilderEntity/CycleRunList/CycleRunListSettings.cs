/*
 * Holds the view settings of a cycle run list: whether all channels are shown, whether the columns
 * were changed by hand, and the list of shown columns, each named by a command name and a variable
 * name.
 */
using System.Collections.Generic;
using System;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version23.MethodBuilderEntity.CycleRunList
{
    public class CycleRunListSettings
    {
        public bool ShowAllChannels { get; set; }
        public bool ColumnsManuallyChanged { get; set; }
        [DataMember] public List<ColumnDefinition> ShownColumns { get; set; }
    }

    public class ColumnDefinition
    {
        public string CommandName { get; set; }
        public string VariableName { get; set; }
    }
}
