namespace Solrato.Platform20.Control.Interfaces.MultiSystem.Tool.Data
{
    /// <summary>
    /// Contains all data that defines a tool
    /// </summary>
    public sealed class ToolData
    {
        /// <summary>
        /// Constructor of tool data
        /// </summary>
        /// <param name="toolInformationData"></param>
        /// <param name="toolPropertiesData"></param>
        /// <param name="toolPresentationData"></param>
        /// <param name="toolDefinitionData"></param>
        /// <param name="originalFileContent"></param>
        public ToolData(ToolInformationData toolInformationData,
                        ToolPropertiesData toolPropertiesData,
                        ToolPresentationData toolPresentationData,
                        ToolDefinitionData toolDefinitionData,
                        string originalFileContent)
        {
            // No argument is checked. Id reads ToolInformationData.Id, so the information data
            // must not be null before Id is used, including by ToolDefinitions, which keys on it.
            ToolInformationData = toolInformationData;
            ToolPropertiesData = toolPropertiesData;
            ToolPresentationData = toolPresentationData;
            ToolDefinitionData = toolDefinitionData;
            OriginalFileContent = originalFileContent;
        }

        /// <summary>
        /// Identifier of the tool
        /// </summary>
        public string Id => ToolInformationData.Id;

        /// <summary>
        /// Tool information data
        /// </summary>
        public ToolInformationData ToolInformationData { get; }

        /// <summary>
        /// Tool properties data
        /// </summary>
        public ToolPropertiesData ToolPropertiesData { get; }

        /// <summary>
        /// Tool presentation data
        /// </summary>
        public ToolPresentationData ToolPresentationData { get; }

        /// <summary>
        /// Tool definition data
        /// </summary>
        public ToolDefinitionData ToolDefinitionData { get; }

        /// <summary>
        /// Returns true if ToolDefinitionData exists and contains definition. False otherwise.
        /// </summary>
        public bool HasToolDefinitionData => this.ToolDefinitionData != null && !string.IsNullOrEmpty(this.ToolDefinitionData.Definition);

        /// <summary>Original file content.</summary>
        public string OriginalFileContent { get; }

    }
}
