using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version5.EvalEntity.KineticsAffinity.ResultTable
{
	/// <summary>
	/// The KnownType list here includes UserDefinedVariableResultColumnEntity, like
	/// ResultTableEntity.
	/// </summary>
	[DataContract]
	[KnownType(typeof(ParameterDefinitionColumnEntity))]
	[KnownType(typeof(GeneralResultColumnEntity))]
	[KnownType(typeof(QualityResultColumnEntity))]
	[KnownType(typeof(InjectResultColumnEntity))]
	[KnownType(typeof(UserDefinedVariableResultColumnEntity))]
	public class ResultTableTemplate
	{
		// Note that DataMember in this context is in relation to Serialization/Deserialization
		[DataMember]
		public List<ResultColumnEntity> Columns { get; private set; }

		/// <summary>
		/// Copies the given columns into a new list, so later changes to the source sequence do not
		/// reach the template; a null sequence throws.
		/// </summary>
		public ResultTableTemplate(IEnumerable<ResultColumnEntity> columns)
		{
			this.Columns = new List<ResultColumnEntity>(columns);
		}
	}
}
