using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version3.MethodBuilderEntity.CycleRunList
{
    /// <summary>
    /// Represents the cyclerunlistsettings.
    /// </summary>
    public class CycleRunListSettings
    {
        /// <summary>
        /// Gets or sets the shown columns.
        /// </summary>
        /// <value>
        /// The shown columns.
        /// </value>
        [DataMember]
        public List<ColumnDefinition> ShownColumns { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [show all channels].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [show all channels]; otherwise, <c>false</c>.
        /// </value>
        public bool ShowAllChannels { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the columns have been adjusted manually.
        /// </summary>
        /// <value>
        ///   <c>true</c> if [columns manually changed]; otherwise, <c>false</c>.
        /// </value>
        public bool ColumnsManuallyChanged { get; set; }
    }
}
