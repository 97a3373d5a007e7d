/*
 * Holds the column list for a result table template, copied from the given columns when it is
 * constructed.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.KineticsAffinity.ResultTable
{
    /// <summary>
    /// Like ResultTableEntity, the KnownType list here includes user-defined variable
    /// columns.
    /// </summary>
    [DataContract]
    [KnownType(typeof(ParameterDefinitionColumnEntity))]
    [KnownType(typeof(GeneralResultColumnEntity))]
    [KnownType(typeof(QualityResultColumnEntity))]
    [KnownType(typeof(InjectResultColumnEntity))]
    [KnownType(typeof(UserDefinedVariableResultColumnEntity))]
    public class ResultTableTemplate
    {
        [DataMember]
        public List<ResultColumnEntity> Columns { get; private set; }

        public ResultTableTemplate(IEnumerable<ResultColumnEntity> columns)
        {
            // Copying into a new list means later changes to the caller's collection do not alter
            // the template; a null argument throws an ArgumentNullException.
            Columns = new List<ResultColumnEntity>(columns);
        }
    }
}
