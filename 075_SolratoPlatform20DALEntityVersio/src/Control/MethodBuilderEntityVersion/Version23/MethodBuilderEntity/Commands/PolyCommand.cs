using System;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version23.MethodBuilderEntity.Commands
{
    /// <summary>
    /// Class for an Poly Command
    /// </summary>
      
    [DataContract]
    public class PolyCommand : BaseCommand
    {
        /// <summary>
        /// Property for NumbetOfInjectionParts
        /// </summary>
        [DataMember]
        public int NumberOfInjectionParts { get; set; }
    }
}
