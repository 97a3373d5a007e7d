using Solrato.Platform20.Common.MethodBuilderModel.Models.Commands;

namespace Solrato.Platform20.Common.MethodBuilderModel.Visitor.MdlGeneration.DefinePositionsTable
{
	/// <summary>
	/// Class holding information about the header for the define positions table.
	/// </summary>
	public class DefinePositionsTableHeader
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="DefinePositionsTableHeader" /> class. This considers the column a standard column.
		/// </summary>
		/// <param name="name">The name of the header.</param>
		public DefinePositionsTableHeader(string name)
		{
			Name = name;
			Sufix = null;
			PositionVariableType = DefinePositionVariableType.Standard;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="DefinePositionsTableHeader" /> class. This choses a custom variable positions
		/// </summary>
		/// <param name="name">The name of the header.</param>
		public DefinePositionsTableHeader(string name, VariableValueType sufix)
		{
			Name = name;
			// Any value type other than Numeric gets the "$" suffix. For example, a numeric
			// variable "Temp" becomes the column "Temp#".
			Sufix = sufix == VariableValueType.Numeric ? "#" : "$";
			PositionVariableType = DefinePositionVariableType.Custom;
		}

		/// <summary>
		/// Gets the name of the header.
		/// </summary>
		public string Name { get; }

		/// <summary>
		/// Gets the sufix of the header if it is a custom variable.
		/// </summary>
		public string Sufix { get; }

		/// <summary>
		/// Gets the type of the custom variable if it is one.
		/// </summary>
		public DefinePositionVariableType PositionVariableType { get; }

		/// <summary>
		/// Gets the MDL name of the column.
		/// </summary>
		/// <returns>Name applicable to use in a MDL table.</returns>
		public string GetMdlName()
		{
			if (PositionVariableType == DefinePositionVariableType.Custom)
			{
				// Custom columns are quoted together with their suffix. For example, Name "Lot"
				// with a text type gives "Lot$" in quotes, while a standard column is written
				// bare.
				return "\"" + Name + Sufix + "\"";
			}
			return Name;
		}
	}
}
