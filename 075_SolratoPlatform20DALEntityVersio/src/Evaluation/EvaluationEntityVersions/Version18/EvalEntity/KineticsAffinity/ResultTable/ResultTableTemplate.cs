using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.KineticsAffinity.ResultTable
{
    /// <summary>
    /// Represents the <see cref="ResultTableTemplate"/> class.
    /// </summary>
    [DataContract]
    [KnownType(typeof(ParameterDefinitionColumnEntity))]
    [KnownType(typeof(UValueColumnEntity))]
    [KnownType(typeof(GeneralResultColumnEntity))]
    [KnownType(typeof(QualityResultColumnEntity))]
    [KnownType(typeof(InjectResultColumnEntity))]
    [KnownType(typeof(UserDefinedVariableResultColumnEntity))]
    [KnownType(typeof(MachineLearningResultColumnEntity))]
    public class ResultTableTemplate
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ResultTableTemplate"/> class.
        /// </summary>
        public ResultTableTemplate(IEnumerable<ResultColumnEntity> columns)
        {
            // The columns are copied into a new list, so later changes to the caller's sequence do
            // not reach the template. The column objects themselves are shared with the caller. A
            // null argument throws ArgumentNullException. The setter is private, but
            // DataContractSerializer can still fill Columns when it reads, and it does so without
            // calling this constructor.
            this.Columns = new List<ResultColumnEntity>(columns);
        }

        /// <summary>
        /// Gets the columns.
        /// </summary>
        /// <value>The columns.</value>
        [DataMember]
        public List<ResultColumnEntity> Columns { get; private set; }
    }
}
