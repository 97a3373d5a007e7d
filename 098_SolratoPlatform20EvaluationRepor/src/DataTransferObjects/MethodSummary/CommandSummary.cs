/*
 * Serializable record of one command: its name plus the string values that describe it.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Solrato.Platform20.Evaluation.ReportDataExport.DataTransferObjects.MethodSummary
{
    [DataContract]
    public class CommandSummary
    { 
        [DataMember]
        public string CommandName { get; set; }

        /// <summary>
        /// Values starts empty so callers can append without a null check.
        /// </summary>
        public CommandSummary(string commandName)
        {
            CommandName = commandName;
            Values = new List<string>();
        }
        
        [DataMember]
        public List<string> Values { get; set; }

    }
}
