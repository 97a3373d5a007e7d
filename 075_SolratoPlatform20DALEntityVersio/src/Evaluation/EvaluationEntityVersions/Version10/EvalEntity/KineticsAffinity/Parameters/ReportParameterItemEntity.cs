/*
 * Describes one reported parameter: its name, unit, format, expression and two display flags.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.KineticsAffinity.FitModels;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.KineticsAffinity.Parameters
{
    public class ReportParameterItemEntity
    {
        public string Name { get; set; }
        public string Unit { get; set; }

        public ParameterFormat Format { get; set; }

        public string Expression { get; set; }
        public bool Displayed { get; set; }
        public bool TableDisplayed { get; set; }

        public ReportParameterItemEntity Clone()
        {
            // Every field is copied as it stands; if Format, or any field added later, is a
            // mutable reference type, the original and the copy share that object.
            return (ReportParameterItemEntity)this.MemberwiseClone();
        }
    }
}
