/*
 * Holds a fixed set of result columns as a serializable template.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.KineticsAffinity.ResultTable
{
    [DataContract]
    [KnownType(typeof(ParameterDefinitionColumnEntity))]
    [KnownType(typeof(UValueColumnEntity))]
    [KnownType(typeof(GeneralResultColumnEntity))]
    [KnownType(typeof(QualityResultColumnEntity))]
    [KnownType(typeof(InjectResultColumnEntity))]
    [KnownType(typeof(UserDefinedVariableResultColumnEntity))]
    public class ResultTableTemplate
    {
        /// <summary>
        /// The private setter fixes the list reference after construction, while
        /// DataContractSerializer can still assign it when reading.
        /// </summary>
        [DataMember]
        public List<ResultColumnEntity> Columns { get; private set; }

        /// <summary>
        /// Copies the sequence into a new list, so later changes to the caller's collection do not
        /// reach the template; a null argument throws ArgumentNullException.
        /// </summary>
        public ResultTableTemplate(IEnumerable<ResultColumnEntity> columns)
        {
            Columns = new List<ResultColumnEntity>(columns);
        }
    }
}
