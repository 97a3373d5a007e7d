/*
 * A cycle template that holds an ordered list of BaseCommand objects. The KnownType attribute lets
 * ImmobilizationCycleTemplate be stored where a CycleTemplate is declared. The protected key
 * constants are not data members, so they are never serialized.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version15.MethodBuilderEntity.Immobilization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version15.MethodBuilderEntity
{
    [DataContract]
	[KnownType(typeof(ImmobilizationCycleTemplate))]
    public class CycleTemplate
    {
        #region Fields

        /// <summary>
        /// These are compile-time string keys available to derived templates. Changing a value
        /// changes it wherever it is compiled in.
        /// </summary>
        protected const string AprogKey = @"Aprog";
        protected const string DefaultModeRowKey = @"DefaultModeRow";
        protected const string ModeOneHertzKey = @"ModeOneHertz";
        protected const string ModeTenHertzKey = @"ModeTenHertz";
        protected const string ModeFortyHertzKey = @"ModeFortyHertz";

        #endregion

        #region Properties

        [DataMember]
        public List<BaseCommand> CommandList { get; set; }

        #endregion
    }
}
