using System;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version6.MethodBuilderEntity.Commands
{
    /// <summary>
    /// Class that represents a Wash command in the method builder interface.
    /// </summary>
    [DataContract]
    public sealed class WashCommand : BaseCommand
    {
        /// <summary>
        /// Gets or sets a value indicating whether if the ISolution is variable.
        /// </summary>
        /// <value>
        /// true if the ISolution is variable; otherwise, false.
        /// </value>
        [DataMember]
        public override bool IsSolutionVariable{get;set;}


        /// <summary>
        /// Gets or sets the name of the ISolution to be used.
        /// </summary>
        [DataMember]
        public override string SolutionName{get;set;}
    }
}
