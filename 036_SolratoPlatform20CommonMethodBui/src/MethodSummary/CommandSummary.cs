/*
 * Holds one command's name and a list of its property values as strings, serialized by data
 * contract; the constructor starts the value list empty.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Solrato.Platform20.Common.MethodBuilderModel.MethodSummary
{
    [DataContract]
    public class CommandSummary
    {
        [DataMember]
        public string CommandName { get; set; }

        public CommandSummary(string commandName)
        {
            CommandName = commandName;
            Values = new List<string>();
        }

        /// <summary>
        /// Property values
        /// </summary>
        [DataMember]
        public List<string> Values { get; set; }
    }
}
