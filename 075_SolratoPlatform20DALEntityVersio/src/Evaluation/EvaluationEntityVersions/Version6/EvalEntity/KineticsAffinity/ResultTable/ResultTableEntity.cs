using System.Collections.Generic;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.EvaluationCommon.Table;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.KineticsAffinity.FitModels;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.KineticsAffinity.Parameters;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.KineticsAffinity.ResultTable
{
    /// <summary>
    /// Entity for storing/restoring result in evaluation strig
    /// </summary>
    [DataContract]
    [KnownType(typeof(ParameterDefinitionColumnEntity))]
    [KnownType(typeof(GeneralResultColumnEntity))]
    [KnownType(typeof(QualityResultColumnEntity))]
    [KnownType(typeof(InjectResultColumnEntity))]
    [KnownType(typeof(UserDefinedVariableResultColumnEntity))]
    public class ResultTableEntity
    {
        /// <summary>
        /// These lists are empty only when the object is built in code. Deserialised instances can
        /// hold null if the member is missing.
        /// </summary>
        public ResultTableEntity()
        {
            ChosenColumns = new List<ResultColumnEntity>();
            SortOrder = new List<SortEntryEntity>();
        }

        /// <summary>
        /// Columns chosen for the result table
        /// </summary>
        [DataMember]
        public List<ResultColumnEntity> ChosenColumns { get; set; }

        /// <summary>
        /// Sort order for rows in the table. In kinetics case it is guaranteed to
        /// be 0 or 1 elements.
        /// </summary>
        [DataMember]
        public List<SortEntryEntity> SortOrder { get; set; }
    }

    /// <summary>
    /// Abstract base class for all classes describing result columns.
    /// </summary>
    public abstract class ResultColumnEntity
    {
        /// <summary>
        /// The protected constructor keeps this base type abstract. Each concrete column must be
        /// listed as a KnownType on every contract that holds it.
        /// </summary>
        protected ResultColumnEntity()
        {

        }
    }

    /// <summary>
    /// A column in the table corresponding to a (possibly fit-specific)
    /// parameter.
    /// </summary>
    public class ParameterDefinitionColumnEntity : ResultColumnEntity
    {

        /// <summary>
        /// Type of parameter.
        /// </summary>
        public FittedParameterTypeDal ColumnType { get; set; }

        /// <summary>
        /// Fitmodelname. Empty after the ColumnType is changed to something else than
        /// KineticParameter or AffinityParameter.
        /// </summary>
        public string ModelName { get; set; }

        /// <summary>
        /// Model parameter. Empty after the ColumnType is changed to something else.
        /// 
        /// Note: The type corresponding to this entity is ParameterDefinition containing parameter names,
        /// not ParameterProperty, however parameter names are saved and directly maps to ParameterProperty.
        /// </summary>
        public string Parameter { get; set; }

        /// <summary>
        /// Unit of parameter.
        /// Empty after the ColumnType is changed to something else than CalculatedParameter.
        /// </summary>
        public string Unit { get; set; }
    }

    /// <summary>
    /// A column in the table corresponding to a general result.
    /// </summary>
    public class GeneralResultColumnEntity : ResultColumnEntity
    {
        /// <summary>
        /// A fixed general column chosen by enum.
        /// </summary>
        public GeneralColumnDal ColumnType { get; set; }
    }

    /// <summary>
    /// A column in the table corresponding to a (possibly fit-specific)
    /// quality-column defined by the user.
    /// </summary>
    public class QualityResultColumnEntity : ResultColumnEntity
    {
        /// <summary>
        /// A quality column chosen by enum.
        /// </summary>
        public QualityColumnDal ColumnType { get; set; }
    }

    /// <summary>
    /// A column in the table corresponding to a variable defined by the
    /// Inject variables feature.
    /// </summary>
    public class InjectResultColumnEntity : ResultColumnEntity
    {
        /// <summary>
        /// The column refers to an injected variable source.
        /// </summary>
        public InjectVariableSourceEntity InjectVariable { get; set; }
    }

    /// <summary>
    /// A column in the table corresponding to a user-defined variable.
    /// </summary>
    public class UserDefinedVariableResultColumnEntity : ResultColumnEntity
    {
        /// <summary>
        /// This type is listed only on ResultTableEntity, not on ResultTableTemplate or
        /// OnOffRateEntity.
        /// </summary>
        public UserDefinedVariableSourceEntity UserDefinedVariable { get; set; }
    }

    /// <summary>
    /// An sort entity for one sort level.
    /// </summary>
    public class SortEntryEntity
    {
        /// <summary>
        /// One sort level. Its position in SortOrder gives its priority.
        /// </summary>
        public ResultColumnEntity Column { get; set; }
        public bool Descending { get; set; }
    }

    /// <summary>
    /// Entity for storing/restoring table metadata in evaluation string
    /// </summary>
    /// <see cref="ResultTableEntity"/>
    [DataContract]
    [KnownType(typeof(ParameterDefinitionColumnEntity))]
    [KnownType(typeof(GeneralResultColumnEntity))]
    [KnownType(typeof(QualityResultColumnEntity))]
    [KnownType(typeof(InjectResultColumnEntity))]
    [KnownType(typeof(UserDefinedVariableResultColumnEntity))]
    public class ResultTableTemplate
    {
        /// <summary>
        /// The private setter means the column list is replaced only through the constructor.
        /// </summary>
        [DataMember]
        public List<ResultColumnEntity> Columns { get; private set; }

        /// <summary>
        /// The constructor copies the given columns into a new list, and later changes to the
        /// source do not affect it. A null argument throws.
        /// </summary>
        public ResultTableTemplate(IEnumerable<ResultColumnEntity> columns)
        {
            Columns = new List<ResultColumnEntity>(columns);
        }
    }
}
