namespace Solrato.Platform20.Control.Interfaces.MultiSystem.Tool.Data
{
    /// <summary>
    /// Contains presentation oriented information for a tool
    /// </summary>
    public sealed class ToolPresentationData
    {
        /// <summary>
        /// Constructor to initiate the tool presentation
        /// </summary>
        /// <param name="icon">tool icon id</param>
        /// <param name="category">tool category</param>
        /// <param name="categoryListOrder">position of the tool in the category</param>
        /// <param name="visibility">tool visibility</param>
        public ToolPresentationData(string icon, ToolPresentationCategory category, int categoryListOrder, ToolPresentationVisibility visibility)
        {
            // No values are validated. The order is not checked for uniqueness within a category.
            Icon = icon;
            Category = category;
            CategoryListOrder = categoryListOrder;
            Visibility = visibility;
        }

        /// <summary>
        /// Tool icon id.
        /// </summary>
        public string Icon { get; }

        /// <summary>
        /// Tool category.
        /// </summary>
        public ToolPresentationCategory Category { get; }

        /// <summary>
        /// Position of the tool in the category.
        /// </summary>
        public int CategoryListOrder { get; }

        /// <summary>
        /// Visibility, e.g. normal or only in service mode.
        /// </summary>
        public ToolPresentationVisibility Visibility { get; }

        /// <summary>
        /// Check for service mode in a simple utility function.
        /// </summary>
        public bool IsServiceModeRequired => Visibility == ToolPresentationVisibility.ServiceModeOnly;
    }
}
