/*
 * Serializable base of the item tree, where each item carries a name, an Id, an active flag, a
 * published-procedure flag and child items of the same base type. The KnownType list lets the data
 * contract serializer write and read the listed subclasses when they sit in Children typed as
 * ItemEntityBase.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.KineticsAffinity.Settings;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Plot;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Sensorgram;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Concentration;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon {
	[DataContract]
	[KnownType(typeof (EvaluationEntity))]
	[KnownType(typeof (SensorgramEntity))]
	[KnownType(typeof (PlotEntity))]
	[KnownType(typeof (KineticsEntity))]
	[KnownType(typeof (ConcentrationEntity))]
	public class ItemEntityBase {
		[DataMember]
		public List<ItemEntityBase> Children { get; set; }
		[DataMember]
		public string Name { get; set; }
		[DataMember]
		public bool IsActive { get; set; }
		[DataMember]
		public System.Guid Id { get; set; }
		[DataMember]
		public bool IsGxPPublishedProcedure { get; set; }

		#region Constructors
		/// <summary>
		/// Children starts as an empty list, so code that adds children to a new item needs no null
		/// check.
		/// </summary>
		public ItemEntityBase() {
			Children = new List<ItemEntityBase>();
		}
		#endregion // Constructors
	}
}
