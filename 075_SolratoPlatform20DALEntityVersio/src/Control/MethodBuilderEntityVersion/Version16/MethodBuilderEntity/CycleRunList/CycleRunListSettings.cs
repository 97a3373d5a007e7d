/*
 * Keeps the cycle run list's view choices: whether every channel is shown, whether the columns
 * were changed by hand, and which columns appear. Each column is identified by a command name and
 * a variable name.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version16.MethodBuilderEntity.CycleRunList
{
    public class CycleRunListSettings
    {
        public bool ShowAllChannels { get; set; }

        public bool ColumnsManuallyChanged { get; set; }

        /// <summary>
        /// The class has no DataContract attribute, so which members get stored follows the
        /// serializer's rules for plain types, not just this marker.
        /// </summary>
        [DataMember]
        public List<ColumnDefinition> ShownColumns { get; set; }
    }

    public class ColumnDefinition
    {
        public string CommandName { get; set; }

        public string VariableName { get; set; }
    }
}
