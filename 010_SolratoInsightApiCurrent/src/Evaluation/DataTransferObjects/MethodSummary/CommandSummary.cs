/*
 * A named command within an assay step summary, with its value strings and DataContract markings.
 * The only constructor requires the name and starts Values as an empty list.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.MethodSummary
{
    [DataContract]
    public class CommandSummary
    {
        [DataMember]
        public string CommandName { get; set; }

        public CommandSummary( string commandName)
        {
            CommandName = commandName;
            Values = new List<string>();
        }

        [DataMember]
        public List<string> Values
        {
            get;
            set;
        }
    }
}
