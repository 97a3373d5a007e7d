/*
 * Pairs a colour-by choice type with whether that choice is selected.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.ChartSettings
{
	public class ColorByChoiceEntity
	{
		public bool IsSelected { get; set; }
		public ColorByChoiceType ColorByChoiceType { get; set; }
	}
}
