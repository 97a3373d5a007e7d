/*
 * A fixed, serializable set of result columns, given once at construction.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.KineticsAffinity.ResultTable
{
    [DataContract]
    [KnownType(typeof(ParameterDefinitionColumnEntity))]
    [KnownType(typeof(GeneralResultColumnEntity))]
    [KnownType(typeof(QualityResultColumnEntity))]
    [KnownType(typeof(InjectResultColumnEntity))]
    public class ResultTableTemplate
    {
        /// <summary>
        /// Copies the given sequence into a new list, so later changes to the caller's collection
        /// do not reach this template; a null argument throws ArgumentNullException, and the setter
        /// is private.
        /// </summary>
        public ResultTableTemplate(IEnumerable<ResultColumnEntity> columns)
        {
            Columns = new List<ResultColumnEntity>(columns);
        }

        [DataMember]
        public List<ResultColumnEntity> Columns { get;private set; }
    }
}
