namespace Solrato.Platform20.Control.ToolDriver.Interfaces
{
	/// <summary>
	/// Page/state types used in the tool tree.
	/// </summary>
	/// <remarks>
	/// <para>MONOLITH and Control.ToolDriver use 2 disjoint sets of page/state types which created a number of issues. As a temporary step a subset of Control.ToolDriver.Interfaces.PageType with 10 entries, included in the other set of 18 (Control.Interfaces.PageType) are introduced here to serve as an alignment. The types <see cref="Control.ToolDriver.Interfaces.PageType"/> and Control.Interfaces.PageType agrees concerning these 10 items; strings and names.</para>
	/// </remarks>
	public static class PageType
	{
		#region GUI CONSTANTS

		/// <summary>
		/// These strings must stay identical to the matching entries in
		/// Control.Interfaces.PageType, because both sets stand for the same page types.
		/// </summary>
		public const string Text = "TEXT";
		public const string CheckBoxDialog = "CHECKBOXLIST";
		public const string Chip = "INSERTCHIP";
		public const string OptionDialog = "OPTIONLIST";
		public const string Run = "RUN";
		public const string Result = "RESULT";
		public const string Upload = "UPLOAD";
		public const string Input = "INPUT";
		public const string Positioning = "POSITIONING";
		/// <summary>
		/// Ten entries are kept here, all of them found in the wider set.
		/// </summary>
		public const string RadioButtonDialog = "RADIOBUTTONLIST";

		#endregion
	}
}
