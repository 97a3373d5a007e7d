/*
 * Column and channel display settings for the cycle run list. Neither class has a DataContract, so
 * DataContractSerializer treats both as plain types and writes every public read/write property,
 * including the unmarked flags.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version14.MethodBuilderEntity.CycleRunList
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
