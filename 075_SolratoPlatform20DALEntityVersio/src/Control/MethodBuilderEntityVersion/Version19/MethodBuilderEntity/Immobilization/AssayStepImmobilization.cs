/*
 * Extends an assay step with immobilization data: the order of flow cells, a step type, whether
 * one ligand is used for all channels, and a list of alternative steps. Because the alternatives
 * are of this same type, they can hold alternatives of their own.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.Immobilization
{
	[DataContract]
	public class AssayStepImmobilization : AssayStep
	{
		[DataMember]
		public FlowPathValue FlowPathValue { get; set; }

		[DataMember]
		public bool SetSameLigandForAllChannels { get; set; }

        [DataMember]
        public ImmobilizationStepType ImmobilizationStepType { get; set; }

		[DataMember]
		public List<AssayStepImmobilization> AssayStepImmobilizationAlternatives { get; set; }
	}
}
