using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Solrato.Platform20.Common.MethodBuilderModel.MethodSummary
{
    /// <summary>
    /// Serializable summary of one assay step block: its cycle count, name, display values and the
    /// summaries of its commands.
    /// </summary>
    [DataContract]
    public class AssayStepSummary
    {
        public AssayStepSummary(int numberOfCycles, string name)
        {
            NumberOfCycles = numberOfCycles;
            Name = name;
            // Lists start empty, so callers can add to them without checking for null.
            Commands = new List<CommandSummary>();
            Values = new List<string>();
        }
        
        /// <summary>
        /// BaseCommand Summaries
        /// </summary>
        [DataMember]
        public List<CommandSummary> Commands { get; set; }

        /// <summary>
        /// Total number of cycles in this block
        /// </summary>
        [DataMember]
        public int NumberOfCycles { get; set; }

        /// <summary>
        /// Name of this block
        /// </summary>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// All the block-specific values
        /// </summary>
        [DataMember]
        public List<string> Values { get; set; }
    }
}
