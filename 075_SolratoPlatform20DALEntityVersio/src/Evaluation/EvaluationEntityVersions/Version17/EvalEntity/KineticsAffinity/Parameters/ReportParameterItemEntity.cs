/*
 * Describes one reported parameter: its name, unit, format, expression, and whether it is shown
 * and shown in a table.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.KineticsAffinity.FitModels;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.KineticsAffinity.Parameters
{
    public class ReportParameterItemEntity
    {
        public string Name { get; set; }

        public string Unit { get; set; }

        public ParameterFormat Format { get; set; }

        public string Expression { get; set; }

        public bool Displayed { get; set; }

        public bool TableDisplayed { get; set; }

        /// <summary>
        /// MemberwiseClone copies every field, so the copy gets the same strings, flags and Format;
        /// Format stays shared with the source only if ParameterFormat is a reference type.
        /// </summary>
        public ReportParameterItemEntity Clone()
        {
            return (ReportParameterItemEntity)MemberwiseClone();
        }
    }
}
