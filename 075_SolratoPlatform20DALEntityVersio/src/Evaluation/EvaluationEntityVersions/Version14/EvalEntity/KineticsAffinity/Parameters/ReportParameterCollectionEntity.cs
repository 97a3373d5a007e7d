/*
 * Holds the report parameters of a fit model. Clone builds a new list of item clones and throws
 * when Items is null.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.KineticsAffinity.Parameters {
	public class ReportParameterCollectionEntity {
		public List<ReportParameterItemEntity> Items { get; set; }

		public ReportParameterCollectionEntity Clone() {
			return new ReportParameterCollectionEntity()
			{
				Items = Items.ConvertAll(i => i.Clone())
			};
		}
	}
}
