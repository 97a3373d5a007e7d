/*
 * Serializes a cycle's ordered list of BaseCommand objects as a data contract. The KnownType
 * attribute lets an ImmobilizationCycleTemplate deserialize through this base type, and the
 * protected key strings are available to derived templates.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version22.MethodBuilderEntity.Immobilization;


namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version22.MethodBuilderEntity
{
    /// <summary>
    /// CycleTemplate object used as a container for BaseCommand
    /// </summary>
    [KnownType(typeof(ImmobilizationCycleTemplate))]
    [DataContract]
    public class CycleTemplate
    {
        /// <summary>
        /// These protected string keys are const, so they are never written into the data contract
        /// and changing them does not alter serialized data.
        /// </summary>
        protected const string AprogKey = "Aprog";
        protected const string DefaultModeRowKey = "DefaultModeRow";
        protected const string ModeOneHertzKey = "ModeOneHertz";
        protected const string ModeTenHertzKey = "ModeTenHertz";
        protected const string ModeFortyHertzKey = "ModeFortyHertz";

        #region Properties

        /// <summary>
        /// Contains BaseCommands <see cref="CycleTemplate.CommandList"/>
        /// </summary>
        [DataMember]
        public List<BaseCommand> CommandList { get; set; }

        #endregion
    }
}
