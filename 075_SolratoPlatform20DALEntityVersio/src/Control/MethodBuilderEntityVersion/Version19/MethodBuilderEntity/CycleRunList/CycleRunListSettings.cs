/*
 * Holds display settings for a cycle run list: whether all channels are shown, whether the columns
 * were changed by hand, and which columns appear. Each column is identified by a command name and
 * a variable name.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.Commands;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.CycleRunList
{
    public class CycleRunListSettings
    {
        public CycleRunListSettings()
        {
        }

        public bool ShowAllChannels { get; set; }

        public bool ColumnsManuallyChanged { get; set; }	// Manually changed by user

        [DataMember]
        public List<ColumnDefinition> ShownColumns { get; set; }
    }

    public class ColumnDefinition
    {
        public string CommandName { get; set; }
        public string VariableName { get; set; }
    }
}
