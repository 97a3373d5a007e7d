/*
 * Records whether one colour-by choice type is selected, as a flag paired with that type.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.ChartSettings
{
    public class ColorByChoiceEntity
    {
        public bool IsSelected { get; set; }

        public ColorByChoiceType ColorByChoiceType { get; set; }
    }
}
