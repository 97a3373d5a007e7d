/*
 * Template that holds a list of commands. Its known type lets a CycleTemplate member hold an
 * ImmobilizationCycleTemplate.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version14.MethodBuilderEntity.Immobilization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version14.MethodBuilderEntity
{
    [DataContract]
    [KnownType(typeof(ImmobilizationCycleTemplate))]
    public class CycleTemplate
    {
        /// <summary>
        /// These const keys are not data members. Their values are compiled into any code that
        /// reads them, so changing one means rebuilding that code.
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
