#region Using directives

using System.Windows;
using System.Windows.Controls;

#endregion

namespace Mimera.GALSATIX.Chart.ChartNavigation
{
    /// <summary>
    /// This enumeration represent the items displayed on the chart's context menu.
    /// </summary>
    /// <remarks>By default, <br></br> 
    /// Copy, Save As and Export as CSV, English are all enabled. <br></br>
    /// You can remove or add any of the items. <br></br>
    /// NOTE: To add a user defined item, you MUST set the <b>ContextMenu</b> of the Chart and <i>not</i> the ChartControl.
    /// </remarks>
    public enum ContextMenuItem
    {
        /// <summary>
        /// Default option
        /// </summary>
        Default,

        /// <summary>
        /// Scale option
        /// </summary>
        Scale,

        /// <summary>
        /// Copy option
        /// </summary>
        Copy,

        /// <summary>
        /// SaveAs option
        /// </summary>
        SaveAs,

        /// <summary>
        /// Export option
        /// </summary>
        Export,

        /// <summary>
        /// GridLines option
        /// </summary>
        GridLines,

        /// <summary>
        /// Labels option
        /// </summary>
        Labels,

        /// <summary>
        /// Legend option
        /// </summary>
        Legend,

        /// <summary>
        /// Seperator between context menu items.
        /// </summary>
        Seperator,

        /// <summary>
        /// None option - which means the chart will NOT have any context menu.
        /// </summary>
        None
    }
}
#pragma warning restore CS1591
