/*
 * Holds the ordered command list of a cycle template, with string keys kept as protected constants
 * for derived templates.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version16.MethodBuilderEntity
{
    /// <summary>
    /// Lets a member declared as CycleTemplate carry an ImmobilizationCycleTemplate through
    /// serialization.
    /// </summary>
    [KnownType(typeof (Immobilization.ImmobilizationCycleTemplate))]
    [DataContract]
    public class CycleTemplate
    {
        public CycleTemplate()
        {
        }

        /// <summary>
        /// Constants carry no DataMember and are never serialized; they are only visible to this
        /// class and its subclasses.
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
