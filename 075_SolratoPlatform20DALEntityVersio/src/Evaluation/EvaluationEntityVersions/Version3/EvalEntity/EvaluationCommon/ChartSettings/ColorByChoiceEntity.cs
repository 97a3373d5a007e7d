namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.ChartSettings
{
#pragma warning disable 618, CS1591
	/// <summary>
	/// This entity represent one item in Color by group. Only one from these items can be selected.
	/// </summary>
	public class ColorByChoiceEntity
	{
		/// <summary>
		/// Gets or sets a value indicating whether this instance is selected.
		/// </summary>
		/// <value><c>true</c> if this instance is selected; otherwise, <c>false</c>.</value>
		public bool IsSelected { get; set; }

		/// <summary>
		/// Gets or sets the color by choice type.
		/// </summary>
		/// <value>The color by choice type.</value>
		public ColorByChoiceType ColorByChoiceType { get; set; }
	}
#pragma warning restore 618, CS1591
}
