using System;
using System.Runtime.Serialization;


namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version23.MethodBuilderEntity.Immobilization
{
    [DataContract]
    public sealed class WashImmobilizationCommand : BaseImmobilizationCommand
    {
        /// <summary>
        /// Only SolutionName is redeclared, so it is the only base override serialized for a wash.
        /// </summary>
        [DataMember]
        public override string SolutionName
        {
            get;
            set;
        }
    }
}
