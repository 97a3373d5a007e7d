using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.KineticsAffinity.ResultTable
{
    /// <summary>
    /// The layout of the results table, i.e. which columns are displayed and in which order
    /// </summary>
    /// <remarks>Added in version 12.0</remarks>
    [DataContract]
    [KnownType(typeof(ParameterDefinitionColumnEntity))]
    [KnownType(typeof(GeneralResultColumnEntity))]
    [KnownType(typeof(QualityResultColumnEntity))]
    [KnownType(typeof(InjectResultColumnEntity))]
    [KnownType(typeof(UserDefinedVariableResultColumnEntity))]
    public class ResultTableTemplate
    {
        #region Members

        /// <summary>
        /// <see cref="ResultTableEntity.ChosenColumns"/>
        /// </summary>
        /// <remarks>Added in version 12.0</remarks>
        [DataMember]
        public List<ResultColumnEntity> Columns { get; private set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Constructs a new template with specified columns
        /// </summary>
        /// <param name="columns">The list of columns that this <see cref="ResultTableTemplate"/> will have</param>
        /// <remarks>Added in version 12.0</remarks>
        public ResultTableTemplate(IEnumerable<ResultColumnEntity> columns)
        {
            // Copies the given sequence into a new list, so later changes to the caller's
            // collection do not alter the template. A null argument throws ArgumentNullException.
            // The column objects themselves are shared, not copied.
            Columns = new List<ResultColumnEntity>(columns);
        }

        #endregion
    }
}
