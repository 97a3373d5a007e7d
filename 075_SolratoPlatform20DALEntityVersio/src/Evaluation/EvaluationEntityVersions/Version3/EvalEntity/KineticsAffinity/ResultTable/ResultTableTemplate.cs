/*
 * A data contract that holds a fixed set of result columns. The constructor copies them into a new
 * list, so later changes to the source sequence do not reach the template.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.KineticsAffinity.ResultTable
{
	/// <summary>
	/// Can
	/// not be changed without incrementing the result version!
	/// </summary>
	[DataContract]
	[KnownType(typeof(ParameterDefinitionColumnEntity))]
	[KnownType(typeof(GeneralResultColumnEntity))]
	[KnownType(typeof(QualityResultColumnEntity))]
	[KnownType(typeof(InjectResultColumnEntity))]
	public class ResultTableTemplate
	{
		[DataMember]
		public List<ResultColumnEntity> Columns { get; private set; }

		/// <summary>
		/// A null sequence makes the List constructor throw ArgumentNullException.
		/// </summary>
		public ResultTableTemplate(IEnumerable<ResultColumnEntity> columns)
		{
			Columns = new List<ResultColumnEntity>(columns);
		}
	}
}
