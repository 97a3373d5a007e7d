/*
 * Describes how one report parameter is shown: its name, unit, format, expression and two display
 * flags.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.FitModels;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.Parameters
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
        /// MemberwiseClone copies every field; strings are immutable and bools are copied by value,
        /// so changing them on the copy leaves the original unchanged.
        /// </summary>
        public ReportParameterItemEntity Clone()
        {
            return (ReportParameterItemEntity)MemberwiseClone();
        }
    }
}
