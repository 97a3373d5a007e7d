/*
 * Serializable set of result table columns, built from a sequence and read through Columns; it
 * uses the same KnownType list as ResultTableEntity, so it can carry every column subclass.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.ResultTable
{
    [DataContract]
    [KnownType(typeof(ParameterDefinitionColumnEntity))]
    [KnownType(typeof(UValueColumnEntity))]
    [KnownType(typeof(GeneralResultColumnEntity))]
    [KnownType(typeof(QualityResultColumnEntity))]
    [KnownType(typeof(MachineLearningResultColumnEntity))]
    [KnownType(typeof(InjectResultColumnEntity))]
    [KnownType(typeof(UserDefinedVariableResultColumnEntity))]
    [KnownType(typeof(ResultTableFormulaColumnEntity))]
    public class ResultTableTemplate
    {
        [DataMember]
        public List<ResultColumnEntity> Columns { get; private set; }

        /// <summary>
        /// Copies the sequence into a new list, so later changes to the caller's collection do not
        /// reach the template. A null argument makes the List constructor throw
        /// ArgumentNullException. Because the setter is private, only this constructor or the
        /// serializer sets Columns.
        /// </summary>
        public ResultTableTemplate(IEnumerable<ResultColumnEntity> columns)
        {
            Columns = new List<ResultColumnEntity>(columns);
        }
    }
}
