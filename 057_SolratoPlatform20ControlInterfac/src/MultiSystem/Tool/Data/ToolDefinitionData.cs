namespace Solrato.Platform20.Control.Interfaces.MultiSystem.Tool.Data
{
    /// <summary>
    /// Definition data for a tool
    /// </summary>
    public sealed class ToolDefinitionData
    {
        /// <summary>
        /// Constructor of tool definition data
        /// </summary>
        /// <param name="definition">definition text</param>
        public ToolDefinitionData(string definition)
        {
            // The definition may be null. HasToolDefinitionData treats null and empty the same.
            Definition = definition;
        }

        /// <summary>
        /// The body of the tool definition
        /// </summary>
        public string Definition { get; }
    }
}
