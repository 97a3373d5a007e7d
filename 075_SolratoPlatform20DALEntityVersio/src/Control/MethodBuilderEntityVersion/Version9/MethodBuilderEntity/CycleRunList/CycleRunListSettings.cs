using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version9.MethodBuilderEntity.CycleRunList
{
    /// <summary>
    /// Class to hold supporting information for the DataGrid which is displayed to the user in the Method Builder
    /// </summary>
    public class CycleRunListSettings
    {
        /// <summary>
        /// Is fourth channel used in the TopTable cycle
        /// </summary>
        public bool ShowAllChannels { get; set; }

        /// <summary>
        /// Are columns order or content changed
        /// </summary>
        public bool ColumnsManuallyChanged { get; set; }

        /// <summary>
        /// Order of columns to show
        /// </summary>
        [DataMember]
        public List<ColumnDefinition> ShownColumns { get; set; }
    }


    /// <summary>
    /// Class to hold the supporting information for the column which is displayed in the CycleRunList grid
    /// </summary>
    public class ColumnDefinition
    {
        /// <summary>
        /// Name of the command which the settings belongs to
        /// </summary>
        public string CommandName { get; set; }
        /// <summary>
        /// Name of the variable
        /// </summary>
        public string VariableName { get; set; }
    }
}
