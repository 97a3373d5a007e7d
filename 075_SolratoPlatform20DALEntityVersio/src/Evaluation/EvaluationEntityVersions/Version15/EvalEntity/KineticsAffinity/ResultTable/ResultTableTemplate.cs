using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.KineticsAffinity.ResultTable
{
    /// <summary>
    /// Serialization partner for the <see cref="ResultTable"/> class template version. 
    /// Needs to be manually maintained when the this class changes. 
    /// </summary>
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
        /// Gets the columns in the template, see <see cref="ResultColumnEntity"/>.
        /// </summary>
        [DataMember]
        public List<ResultColumnEntity> Columns { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ResultTableTemplate"/> class.
        /// </summary>
        public ResultTableTemplate(IEnumerable<ResultColumnEntity> columns)
        {
            // The columns are copied into a list owned by the template, so later changes to the
            // source collection do not reach it; the column objects themselves are shared. A null
            // argument throws ArgumentNullException. The setter is private, so only this
            // constructor and the serializer can assign the list.
            Columns = new List<ResultColumnEntity>(columns);
        }
    }
}
