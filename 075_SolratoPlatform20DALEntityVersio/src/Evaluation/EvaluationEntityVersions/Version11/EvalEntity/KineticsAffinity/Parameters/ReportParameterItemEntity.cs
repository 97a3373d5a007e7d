/*
 * One report parameter: its name, unit, format and expression, plus two display flags.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.KineticsAffinity.FitModels;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.KineticsAffinity.Parameters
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
        /// ReportParameterCollectionEntity.Clone calls this for each item. The copy is one level
        /// deep and shares the string values, which are immutable.
        /// </summary>
        public ReportParameterItemEntity Clone()
        {
            return (ReportParameterItemEntity)MemberwiseClone();
        }
    }
}
