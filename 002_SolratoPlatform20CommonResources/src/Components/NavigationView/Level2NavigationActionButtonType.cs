namespace Solrato.Platform20.Common.Resources.Components.NavigationView
{
    /// <summary>
    ///     The button types belonging to the Level2NavigationView available action buttons.
    ///     When new action botton types are required they should ne introduced here.
    ///     The order of this enum matches the order in which the buttons are sorted on the control.
    /// </summary>
    public enum Level2NavigationActionButtonType
    {
        /// <summary>
        /// Save data.
        /// </summary>
        Save = 0,

        /// <summary>
        /// Save data under new name.
        /// </summary>
        SaveAs,

        /// <summary>
        /// Close.
        /// </summary>
        Close,

        /// <summary>
        /// Open data.
        /// </summary>
        Open,
        
        /// <summary>
        /// Pre-run data.
        /// </summary>
        Prerun,

        /// <summary>
        /// Print
        /// </summary>
        Print,
        
        /// <summary>
        /// Export motif graphics. 
        /// </summary>
        ViewMdl,
        
        /// <summary>
        /// Export positions (from Kinetics Advanced Settings).
        /// </summary>
        ExportPositions,
        
        /// <summary>
        /// Convert version 6 results to version 2.5 results
        /// Only visible for app builds.
        /// </summary>
        Convert
    }
}
