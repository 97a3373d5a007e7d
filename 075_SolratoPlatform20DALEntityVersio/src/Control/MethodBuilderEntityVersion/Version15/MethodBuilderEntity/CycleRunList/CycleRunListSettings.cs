/*
 * Holds display settings for the cycle run list: whether all channels are shown, whether columns
 * were reordered by hand, and the shown columns.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version15.MethodBuilderEntity.CycleRunList
{
    /// <summary>
    /// Unlike the other types here, this class has no DataContract attribute. Method lazily creates
    /// an instance of it.
    /// </summary>
    public class CycleRunListSettings
    {
        public bool ShowAllChannels { get; set; }

        /// <summary>
        /// Has user changed order?
        /// </summary>
        public bool ColumnsManuallyChanged { get; set; }

        /// <summary>
        /// List of columns
        /// </summary>
        [DataMember]
        public List<ColumnDefinition> ShownColumns { get; set; }
    }

    /// <summary>
    /// Identifies a column by the name of a command and a variable.
    /// </summary>
    public class ColumnDefinition
    {
        public string CommandName { get; set; }

        public string VariableName { get; set; }
    }
}
