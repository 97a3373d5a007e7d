/*
 * Holds the ordered command list that makes up a cycle; ImmobilizationCycleTemplate is declared a
 * known type so it can be read where a CycleTemplate is expected.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version18.MethodBuilderEntity.Immobilization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version18.MethodBuilderEntity
{
    [DataContract]
    [KnownType(typeof(ImmobilizationCycleTemplate))]
    public class CycleTemplate
    {
        /// <summary>
        /// These constants are not data members and are never serialized; being protected, they are
        /// reachable from subclasses.
        /// </summary>
        protected const string AprogKey = "Aprog";
        protected const string DefaultModeRowKey = "DefaultModeRow";
        protected const string ModeOneHertzKey = "ModeOneHertz";
        protected const string ModeTenHertzKey = "ModeTenHertz";
        protected const string ModeFortyHertzKey = "ModeFortyHertz";

        [DataMember]
        public List<BaseCommand> CommandList { get; set; }
    }
}
