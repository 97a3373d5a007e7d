/*
 * Describes the kinds of column a result table can show, each as a subclass of an empty abstract
 * base. Also defines a sort entry that pairs one column with a direction.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version5.EvalEntity.KineticsAffinity.ResultTable
{
	using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version5.EvalEntity.KineticsAffinity.Parameters;
	using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version5.EvalEntity.EvaluationCommon.Table;

	public abstract class ResultColumnEntity
	{
		protected ResultColumnEntity()
		{
		}
	}

	public class ParameterDefinitionColumnEntity : ResultColumnEntity
	{
		public FittedParameterTypeDal ColumnType { get; set; }

		public string ModelName { get; set; }

		public string Parameter { get; set; }

		public string Unit { get; set; }
	}

	public class GeneralResultColumnEntity : ResultColumnEntity
	{
		public GeneralColumnDal ColumnType { get; set; }
	}

	public class QualityResultColumnEntity : ResultColumnEntity
	{
		public QualityColumnDal ColumnType { get; set; }
	}

	/// <summary>
	/// Reuses the source types of the common table code, so an inject column carries the same
	/// description as an inject curve column.
	/// </summary>
	public class InjectResultColumnEntity : ResultColumnEntity
	{
		public InjectVariableSourceEntity InjectVariable { get; set; }
	}

	public class UserDefinedVariableResultColumnEntity : ResultColumnEntity
	{
		public UserDefinedVariableSourceEntity UserDefinedVariable { get; set; }
	}

	/// <summary>
	/// Column is held as the base type, so a sort entry can point at any of the result column kinds
	/// above; Descending false means ascending.
	/// </summary>
	public class SortEntryEntity
	{
		public ResultColumnEntity Column { get; set; }

		public bool Descending { get; set; }
	}
}
