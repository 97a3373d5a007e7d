namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.EvaluationCommon.VariableEdit
{
    /// <summary>
    /// In the user interface, the Sample Variables table header has two different sorts of heading, major and minor.
    /// Major Heading is either the variable type (Info, Concentration, User Defined, Inject) or the name of the variable.
    /// Minor Heading is either the data type (like Text, or Number), or the units in which the values are measured, or the inject phase of the variable (Contact or Dissociation).
    /// Consequently the description of an individual column must include both a major and a minor heading.
    /// Columns are grouped under the same major heading, as each type has more than one data type, or more than one unit.
    /// </summary>
    public class ColumnDescriptionEntity
    {
        /// <summary>
        /// A major heading holds a variable type or a variable name. Columns sharing it are grouped
        /// together.
        /// </summary>
        public string MajorHeading { get; set; }
        /// <summary>
        /// A minor heading holds a data type, a unit or an inject phase.
        /// </summary>
        public string MinorHeading { get; set; }

        public UserDefinedVariableColumnEntity UserDefinedVariableColumnEntity { get; set; }
    }
}
