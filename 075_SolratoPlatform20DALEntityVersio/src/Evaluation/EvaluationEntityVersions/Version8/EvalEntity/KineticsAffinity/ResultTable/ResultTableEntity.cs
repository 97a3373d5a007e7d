using System.Collections.Generic;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.EvaluationCommon.Table;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.KineticsAffinity.Parameters;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.KineticsAffinity.ResultTable
{
    // WARNING the fields of following ENTITIES will be imported by DataTypeCompare.xml to
    // Solrato.Platform20.DAL.Entity.EvaluationEntity to automatically provide a list of all bindable values. So don't forget to update BindableValue.cs
    [DataContract]
    [KnownType(typeof(ParameterDefinitionColumnEntity))]
    [KnownType(typeof(GeneralResultColumnEntity))]
    [KnownType(typeof(QualityResultColumnEntity))]
    [KnownType(typeof(InjectResultColumnEntity))]
    [KnownType(typeof(UserDefinedVariableResultColumnEntity))]

    // This is my Result Entity Structure design. First of all the columns
    // need to be the central thing, becuase this contains the serialized
    // data in a flat structure. The columns also naturally define an order,
    // which may be user-defined. But there are constraints, e.g. affinity
    // column only make sense, when some affinity is actually defined, so q
    // constraints template is needed.
    //
    // The template has only constraints type and values and still is independant
    // from the abstract concept of BindableValues.
    // So we can say: Parameters chosen from a data table must belong to the set
    // of all parameters from the fitting models. Or, no entry with "n-value" as
    // a constant may exist if there is only 1:1 model in the result set.
    //
    // The template is deliberately of primitive structure to not expose details
    // of the underlying datastructure. If this turns out to be a problem,
    // the bindable values may be kept in an own template type.
    public class ResultTableEntity
    {
        // The chosen Columms needs to be addressed via IsChosen attribute
        // of the ResultColumnEntity
        [DataMember]
        public List<ResultColumnEntity> ChosenColumns { get; set; }

        // The sort order now is baded on the ChosenColums flag again
        // There needs to be away to sort on any column, including
        // parameter definitions.
        [DataMember]
        public List<SortEntryEntity> SortOrder { get; set; }

        /// <summary>
        /// Both lists start empty so a new table is never null; the serializer does not run this
        /// constructor, so missing members in a stream stay null.
        /// </summary>
        public ResultTableEntity()
        {
            // Order of this list is the column order shown to the user.
            ChosenColumns = new List<ResultColumnEntity>();
            // Entries earlier in the list take precedence when sorting.
            SortOrder = new List<SortEntryEntity>();
        }
    }

    // Base class to address the chosen columns list indirectly
    public abstract class ResultColumnEntity
    {

    }

    // Child class for parameters
    public class ParameterDefinitionColumnEntity : ResultColumnEntity
    {
        // Which part of the definition needs to be chosen
        public FittedParameterTypeDal ColumnType { get; set; }

        // If the parameter is a Model/KineticsParameter
        public string ModelName { get; set; }
        /// <summary>
        /// Name of the parameter within ModelName.
        /// </summary>
        public string Parameter { get; set; }

        // General parameters need to store unit
        public string Unit { get; set; }
    }

    // Child class for general parameters
    public class GeneralResultColumnEntity : ResultColumnEntity
    {
        /// <summary>
        /// Fixed general column picked from the enum.
        /// </summary>
        public GeneralColumnDal ColumnType { get; set; }
    }

    /// <summary>
    /// Fit quality column, for example a chi-squared or R2 value.
    /// </summary>
    public class QualityResultColumnEntity : ResultColumnEntity
    {
        public QualityColumnDal ColumnType { get; set; }
    }

    /// <summary>
    /// Column taken from an inject variable.
    /// </summary>
    public class InjectResultColumnEntity : ResultColumnEntity
    {
        /// <summary>
        /// This entity is used for both the inject restult column and
        /// the concentration column.
        /// </summary>
        public InjectVariableSourceEntity InjectVariable { get; set; }
    }

    /// <summary>
    /// Column backed by a user-defined variable.
    /// </summary>
    public class UserDefinedVariableResultColumnEntity : ResultColumnEntity
    {
        public UserDefinedVariableSourceEntity UserDefinedVariable { get; set; }
    }

    /// <summary>
    /// One sort key; several entries form a multi-level sort.
    /// </summary>
    public class SortEntryEntity
    {
        // Referencing a column by strong index would break easily, if columns are removed.
        // Instead its a child class, so it can be casted in the backend.
        public ResultColumnEntity Column { get; set; }

        /// <summary>
        /// False sorts ascending.
        /// </summary>
        public bool Descending { get; set; }
    }

    // This is the template for the available choices in the
    // GUI. The marking the source of when can be added as columns,
    // does not make sense in this class, or it would duplicate it.
    // Instead om created an overlay index class, which is bidirectionally
    // addressable.
    //
    // The template class is sealed, and its only a container for its IEnumberable
    // constructor to create the overlay object at creation time. It has known types
    // to enable serialization and also to distinct general columns.
    // Marker for the templates. Although this is a special case, and we use
    // strong typing here, we use the same base class as for all colums to
    // reuse some code.
    [DataContract]
    [KnownType(typeof(ParameterDefinitionColumnEntity))]
    [KnownType(typeof(GeneralResultColumnEntity))]
    [KnownType(typeof(QualityResultColumnEntity))]
    [KnownType(typeof(InjectResultColumnEntity))]
    [KnownType(typeof(UserDefinedVariableResultColumnEntity))]

    public class ResultTableTemplate
    {
        // The private field is exposed that to enable serialization to the
        // GUI. The List cannot be assigned anyway since it is readonly,
        // however it can be read access it. The column definitions are immutable
        // anyway so this is no problem
        [DataMember]
        public List<ResultColumnEntity> Columns { get; private set; }

        /// <summary>
        /// The incoming sequence is copied once, so later changes to it do not reach the template.
        /// A null argument throws.
        /// </summary>
        public ResultTableTemplate(IEnumerable<ResultColumnEntity> columns)
        {
            // The private setter keeps Columns from being replaced from outside, but the list
            // contents can still be changed.
            Columns = new List<ResultColumnEntity>(columns);
        }
    }
}
