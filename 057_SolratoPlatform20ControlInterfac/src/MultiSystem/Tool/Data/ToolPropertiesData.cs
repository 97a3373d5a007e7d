using System.Collections.Generic;

namespace Solrato.Platform20.Control.Interfaces.MultiSystem.Tool.Data
{
    /// <summary>
    /// Contains properties data for a tool
    /// </summary>
    public sealed class ToolPropertiesData
    {
        /// <summary>
        /// Constructor for tool properties
        /// </summary>
        /// <param name="supportedBufferSelectorOptions">supported buffer selector options</param>
        /// <param name="includeSinglePartSelectionInFileName">setting for single part selection</param>
        public ToolPropertiesData(IList<BufferSelectorOption> supportedBufferSelectorOptions, bool includeSinglePartSelectionInFileName)
        {
            // The list is kept by reference, so changes made by its owner show through here.
            SupportedBufferSelectorOptions = supportedBufferSelectorOptions;
            IncludeSinglePartSelectionInFileName = includeSinglePartSelectionInFileName;
        }

        /// <summary>
        /// Supported buffer selector options. A collection of supported
        /// options that the user can select from.
        /// </summary>
        public IList<BufferSelectorOption> SupportedBufferSelectorOptions { get; }

        /// <summary>
        /// Selection element to decide whether the SinglePart part is included
        /// in the data file name.
        /// </summary>
        public bool IncludeSinglePartSelectionInFileName { get; }
    }
}
