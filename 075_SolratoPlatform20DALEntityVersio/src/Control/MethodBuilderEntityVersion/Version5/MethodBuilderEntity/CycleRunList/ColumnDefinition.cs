namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version5.MethodBuilderEntity.CycleRunList
{
	/// <summary>
	/// Defines column for CycleRunListView User Control
	/// </summary>
	public class ColumnDefinition
	{
		/// <summary>
		/// Gets or sets the column name. Typically it is <c>BaseCommand.CommandName</c> or a name of a variable that is editable in PropertyGrid.
		/// e.g. <i>ContactTime</i>
		/// </summary>
		/// <value>The name of the command.</value>
		public string CommandName { get; set; }

		/// <summary>
		/// Gets or sets the name of the variable if column represents a PropertyGrid variable.
		/// e.g. <i>IsContactTimeVariable</i>
		/// </summary>
		/// <value>The name of the variable.</value>
		public string VariableName { get; set; }
	}
}
