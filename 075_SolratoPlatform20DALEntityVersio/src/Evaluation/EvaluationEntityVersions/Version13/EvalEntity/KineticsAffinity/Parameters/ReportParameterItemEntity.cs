/*
 * Describes one reported parameter: its name, unit, format and expression, and whether it is
 * displayed and whether it appears in the table.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.KineticsAffinity.FitModels;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.KineticsAffinity.Parameters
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
            // Each field is copied as it stands. Any reference-type member added later would be
            // shared between the copy and the original.
            return (ReportParameterItemEntity) MemberwiseClone();
        }

    }
}
