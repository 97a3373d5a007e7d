using System; 
using System.Collections.Generic; 
using System.Runtime.Serialization; 

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.KineticsAffinity.ResultTable
{
    /// <summary>
    /// This known-type list includes UserDefinedVariableResultColumnEntity, so a template that
    /// holds such a column can be serialized.
    /// </summary>
    [DataContract]
    [KnownType(typeof(ParameterDefinitionColumnEntity))]
    [KnownType(typeof(GeneralResultColumnEntity))]
    [KnownType(typeof(QualityResultColumnEntity))]
    [KnownType(typeof(InjectResultColumnEntity))]
    [KnownType(typeof(UserDefinedVariableResultColumnEntity))]
    public class ResultTableTemplate
    {
        /// <summary>
        /// The private setter still lets DataContract deserialization fill this member.
        /// </summary>
        [DataMember]
        public List<ResultColumnEntity> Columns { get; private set; }

        /// <summary>
        /// The columns are copied into a new list, so later changes to the source do not affect the
        /// template. A null argument throws.
        /// </summary>
        public ResultTableTemplate(IEnumerable<ResultColumnEntity> columns)
        {
            Columns = new List<ResultColumnEntity>(columns);
        }
    }
}
