using System.Collections.Generic;

namespace Solrato.Platform20.Common.MethodBuilderModel.Models.CycleRunList
{
    /// <summary>
    /// Responsible for wrapping the settings related to cycle run list settings
    /// </summary>
    public class CycleRunListSettings
    {
        /// <summary>
        /// When true, the run list shows all channels.
        /// </summary>
        public bool ShowAllChannels { get; set; }

        public bool ColumnsManuallyChanged {get; set;}

        public List<ColumnDefinition> ShownColumns { get; set; }
        
        /// <summary>
        /// Creates the Cycle Run List settings
        /// </summary>
        public CycleRunListSettings()
        {
            // Starts with no shown columns, never null.
            ShownColumns = new List<ColumnDefinition>();
        }
    }
}
