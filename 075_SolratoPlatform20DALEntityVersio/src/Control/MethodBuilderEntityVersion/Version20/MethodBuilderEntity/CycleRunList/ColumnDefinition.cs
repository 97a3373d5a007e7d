/*
 * Holds which command-variable columns the cycle run list shows, plus two display flags.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version20.MethodBuilderEntity.CycleRunList
{
    /// <summary>
    /// Method creates one on first read of its CycleRunListSettings, so flags then start false and
    /// ShownColumns null.
    /// </summary>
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
