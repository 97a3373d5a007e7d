using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version1.MethodBuilderEntity.CycleRunList
{
    /// <summary>
    /// The settings used for the cycle run list in the method builder UI.
    /// </summary>
    public class CycleRunListSettings
    {
        /// <summary>
        /// Gets or sets a value indicating whether all channels will be displayed in the cycle run list.
        /// </summary>
        /// <value>
        ///   <c>true</c> if all channels shall be displayed; otherwise, <c>false</c>.
        /// </value>
        public bool ShowAllChannels { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the columns of the cycle run grid have manually been changed by the user.
        /// </summary>
        /// <value>
        ///   <c>true</c> if columns have been manually changed; otherwise, <c>false</c>.
        /// </value>
        public bool ColumnsManuallyChanged { get; set; }

        /// <summary>
        /// Gets or sets the shown columns in the UI.
        /// </summary>
        /// <value>
        /// The shown columns.
        /// </value>
        [DataMember]
        public List<ColumnDefinition> ShownColumns { get; set; }
    }
}
