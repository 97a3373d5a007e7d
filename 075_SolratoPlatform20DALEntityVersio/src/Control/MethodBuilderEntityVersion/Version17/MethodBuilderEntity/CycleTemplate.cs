/*
 * Holds the list of commands that make up a cycle. The KnownType entry lets an immobilization
 * template be read back where a CycleTemplate is expected.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version17.MethodBuilderEntity
{
    [DataContract]
    [KnownType(typeof(Immobilization.ImmobilizationCycleTemplate))]
    public class CycleTemplate
    {
        #region Constants
        /// <summary>
        /// Protected constants available to derived templates. Being const rather than data
        /// members, they are never serialized.
        /// </summary>
        protected const string AprogKey = "Aprog";
        protected const string DefaultModeRowKey = "DefaultModeRow";
        protected const string ModeOneHertzKey = "ModeOneHertz";
        protected const string ModeTenHertzKey = "ModeTenHertz";
        protected const string ModeFortyHertzKey = "ModeFortyHertz";
        #endregion

        #region Properties
        [DataMember]
        public List<BaseCommand> CommandList { get; set; }
        #endregion
    }
}
