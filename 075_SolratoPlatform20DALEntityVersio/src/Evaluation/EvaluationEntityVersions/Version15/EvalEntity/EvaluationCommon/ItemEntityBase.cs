/*
 * Base data contract for evaluation items, forming a tree through Children in which each node may
 * be any subtype listed as a known type.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EpitopeBinning;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Concentration;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.KineticsAffinity.Settings;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Plot;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Sensorgram;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon
{
	/// <summary>
	/// These known types let the data contract serializer write and read derived items held in
	/// Children, whose declared element type is this base.
	/// </summary>
	[DataContract]
	[KnownType(typeof(EvaluationEntity))]
	[KnownType(typeof(SensorgramEntity))]
	[KnownType(typeof(PlotEntity))]
	[KnownType(typeof(KineticsEntity))]
	[KnownType(typeof(ConcentrationEntity))]
	[KnownType(typeof(EpitopeBinningEntity))]
	public class ItemEntityBase
	{
		/// <summary>
		/// Starts Children empty for new items; the data contract serializer does not run
		/// constructors, so a deserialized item keeps whatever Children the data held.
		/// </summary>
		public ItemEntityBase()
		{
			Children = new List<ItemEntityBase>();
		}

		[DataMember]
		public List<ItemEntityBase> Children { get; set; }

		[DataMember]
		public String Name { get; set; }

		[DataMember]
		public bool IsActive { get; set; }

		[DataMember]
		public Guid Id { get; set; }

		[DataMember]
		public bool IsGxPPublishedProcedure { get; set; }
	}
}
