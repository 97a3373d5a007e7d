/*
 * Serializable list of result table columns, with known types declared for the concrete column
 * classes.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.KineticsAffinity.ResultTable
{
    [DataContract]
    [KnownType(typeof(ParameterDefinitionColumnEntity))]
    [KnownType(typeof(GeneralResultColumnEntity))]
    [KnownType(typeof(QualityResultColumnEntity))]
    [KnownType(typeof(InjectResultColumnEntity))]
    [KnownType(typeof(UserDefinedVariableResultColumnEntity))]
    public class ResultTableTemplate
    {
        /// <summary>
        /// Copies the given columns into a new list, so later changes to the caller's collection do
        /// not alter Columns, though the column objects themselves are shared. A null argument
        /// throws ArgumentNullException.
        /// </summary>
        public ResultTableTemplate(IEnumerable<ResultColumnEntity> columns)
        {
            Columns = new List<ResultColumnEntity>(columns);
        }

        [DataMember]
        public List<ResultColumnEntity>  Columns { get; private set; }
    }
}
