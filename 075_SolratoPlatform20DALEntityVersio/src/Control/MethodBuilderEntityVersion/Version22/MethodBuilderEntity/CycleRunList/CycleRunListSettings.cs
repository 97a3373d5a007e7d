using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version22.MethodBuilderEntity.CycleRunList
{
    /// <summary>
    /// Cycle run list settings
    /// </summary>
    public class CycleRunListSettings
    {
        /// <summary>
        /// Gets or sets a value indicating whether [show all channels].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [show all channels]; otherwise, <c>false</c>.
        /// </value>
        public bool ShowAllChannels { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the [column order manually changed] by the user.
        /// </summary>
        /// <value>
        ///   <c>true</c> if [column order manually changed]; otherwise, <c>false</c>.
        /// </value>
        public bool ColumnsManuallyChanged { get; set; }

        /// <summary>
        /// Used to save the presentation info of the columns
        /// <see cref="CycleRunListSettings.ShownColumns"/>
        /// </summary>
        [DataMember]
        public List<ColumnDefinition> ShownColumns { get; set; }
    }
}

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version22.MethodBuilderEntity.CycleRunList
{
    /// <summary>
    /// This class is used to save column definitions. The order of the columns is defined by the order in the columndefinion list.
    /// </summary>
    public class ColumnDefinition
    {
        /// <summary>
        /// Gets or sets the name of the command.
        /// </summary>
        /// <value>
        /// The name of the command.
        /// </value>
        public string CommandName { get; set; }

        /// <summary>
        /// Gets or sets the name of the variable.
        /// </summary>
        /// <value>
        /// The name of the variable.
        /// </value>
        public string VariableName { get; set; }
    }
}
