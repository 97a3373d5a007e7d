namespace Solrato.Platform20.Common.MethodBuilderModel.Models.CycleRunList
{
    /// <summary>
    /// Identifies a run list column by command and variable.
    /// </summary>
    public class ColumnDefinition
    {
        /// <summary>
        /// Gets or sets the command name (if null, means capture)
        /// </summary>
        public string CommandName { get; set; }

        /// <summary>
        /// Gest or sets the variable name
        /// </summary>
        public string VariableName { get; set; }
    }
}
