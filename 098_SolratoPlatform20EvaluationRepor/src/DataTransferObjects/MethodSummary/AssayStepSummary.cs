/*
 * Serializable record of one assay step. It holds the step's name, an optional cycle count, a list
 * of per-command summaries and a list of free string values.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Solrato.Platform20.Evaluation.ReportDataExport.DataTransferObjects.MethodSummary
{
    [DataContract]
    public class AssayStepSummary
    { 
        [DataMember]
        public List<CommandSummary> Commands { get; set; }
        
        [DataMember]
        public int? NumberOfCycles { get; set; }
        
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public List<string> Values { get; set; }
        
        /// <summary>
        /// Both lists start empty so callers can add to them directly, and NumberOfCycles may stay
        /// null.
        /// </summary>
        public AssayStepSummary(int? numberOfCycles, string name)
        {
            NumberOfCycles = numberOfCycles;
            Name = name;
            Commands = new List<CommandSummary>();
            Values = new List<string>();
        }
    }
}
