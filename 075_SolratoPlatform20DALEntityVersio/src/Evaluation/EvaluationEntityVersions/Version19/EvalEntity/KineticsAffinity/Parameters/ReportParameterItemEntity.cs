/*
 * Describes how a report parameter is shown: its name, unit, format and expression, and two
 * display flags.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.KineticsAffinity.FitModels;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.KineticsAffinity.Parameters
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
        /// MemberwiseClone copies every field, and sharing the immutable strings is harmless. If
        /// ParameterFormat is a reference type, however, Format stays the same object in both the
        /// source and the copy.
        /// </summary>
        public ReportParameterItemEntity Clone()
        {
            return MemberwiseClone() as ReportParameterItemEntity;
        }
    }
}
