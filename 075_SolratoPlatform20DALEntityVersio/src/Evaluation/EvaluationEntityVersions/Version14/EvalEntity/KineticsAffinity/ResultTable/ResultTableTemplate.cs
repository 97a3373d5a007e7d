using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.KineticsAffinity.ResultTable {
	/// <summary>
	/// The KnownType list here includes UserDefinedVariableResultColumnEntity, so a
	/// template that holds one can be serialized.
	/// </summary>
	[DataContract]
	[KnownType(typeof(ParameterDefinitionColumnEntity))]
	[KnownType(typeof(GeneralResultColumnEntity))]
	[KnownType(typeof(QualityResultColumnEntity))]
	[KnownType(typeof(InjectResultColumnEntity))]
	[KnownType(typeof(UserDefinedVariableResultColumnEntity))]
	public class ResultTableTemplate {

		[DataMember]
		public List<ResultColumnEntity> Columns { get; private set; }


		/// <summary>
		/// Copies the given sequence, so later changes to it do not affect the template. A null
		/// argument throws.
		/// </summary>
		public ResultTableTemplate(IEnumerable<ResultColumnEntity> columns) {
			Columns = new List<ResultColumnEntity>(columns);
		}
	}
}
