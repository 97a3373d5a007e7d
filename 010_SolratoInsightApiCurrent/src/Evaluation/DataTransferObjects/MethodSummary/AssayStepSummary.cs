/*
 * Summary of one assay step, marked for DataContract serialization, holding its commands and its
 * value strings. The only constructor takes the cycle count and the name, and starts both lists
 * empty.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.MethodSummary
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
        /// A null numberOfCycles is stored as given, which leaves the cycle count unset.
        /// </summary>
        public AssayStepSummary( int? numberOfCycles, string name)
        {
            NumberOfCycles = numberOfCycles;
            Name = name;
            Commands = new List<CommandSummary>();
            Values = new List<string>();
        }
    }
}
