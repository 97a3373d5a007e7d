/*
 * Abstract base for every export item: an item id and an include flag.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.EvaluationExport
{
	public abstract class EvaluationExportBaseEntity
	{
		public Guid ItemId { get; set; }
		public bool IsIncluded { get; set; }
	}
}
