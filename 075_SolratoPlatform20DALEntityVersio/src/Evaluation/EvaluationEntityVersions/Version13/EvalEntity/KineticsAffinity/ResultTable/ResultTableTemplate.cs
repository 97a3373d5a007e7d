using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.KineticsAffinity.ResultTable
{
    /// <summary>
    /// Unlike ResultTableEntity this list has no user-defined variable column among its known
    /// types, so such a column cannot be serialized in a template.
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
        /// Copies the columns into a new list, so later changes to the passed sequence do not reach
        /// the template; a null sequence throws.
        /// </summary>
        public ResultTableTemplate(IEnumerable<ResultColumnEntity> columns)
        {
            Columns = new List<ResultColumnEntity>(columns);
        }
    }
}
