/*
 * Holds the result table state: the chosen columns and the sort order. Each column is one subclass
 * of the abstract ResultColumnEntity per kind of source, and each sort entry points at one column
 * with a direction.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.Table;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.KineticsAffinity.Parameters;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.KineticsAffinity.ResultTable {

	/// <summary>
	/// The column subclasses are stored under the base type, so the serializer can only read and
	/// write those listed here as known types.
	/// </summary>
	[DataContract]
	[KnownType(typeof(ParameterDefinitionColumnEntity))]
	[KnownType(typeof(GeneralResultColumnEntity))]
	[KnownType(typeof(QualityResultColumnEntity))]
	[KnownType(typeof(InjectResultColumnEntity))]
	[KnownType(typeof(UserDefinedVariableResultColumnEntity))]
	public class ResultTableEntity {

		[DataMember]
		public List<ResultColumnEntity> ChosenColumns { get; set; }
		[DataMember]
		public List<SortEntryEntity> SortOrder { get; set; }

		/// <summary>
		/// Both lists start empty, so a new table has no chosen columns and no sort order.
		/// </summary>
		public ResultTableEntity() {
			ChosenColumns = new List<ResultColumnEntity>();
			SortOrder = new List<SortEntryEntity>();
		}

	}

	/// <summary>
	/// Has no members of its own; the subclasses carry what identifies a column.
	/// </summary>
	public abstract class ResultColumnEntity {
	}

	public class ParameterDefinitionColumnEntity : ResultColumnEntity {
		public FittedParameterTypeDal ColumnType { get; set; }
		public string ModelName { get; set; }
		public string Parameter { get; set; }
		public string Unit { get; set; }
	}

	public class GeneralResultColumnEntity : ResultColumnEntity {
		public GeneralColumnDal ColumnType { get; set; }
	}

	public class QualityResultColumnEntity : ResultColumnEntity {
		public QualityColumnDal ColumnType { get; set; }
	}

	public class InjectResultColumnEntity : ResultColumnEntity {
		public InjectVariableSourceEntity InjectVariable { get; set; }
	}
	
	public class UserDefinedVariableResultColumnEntity : ResultColumnEntity {
		public UserDefinedVariableSourceEntity UserDefinedVariable { get; set; }
	}

	/// <summary>
	/// Descending set to false sorts the column in ascending order.
	/// </summary>
	public class SortEntryEntity {
		public ResultColumnEntity Column { get; set; }
		public bool Descending { get; set; }
	}
}
