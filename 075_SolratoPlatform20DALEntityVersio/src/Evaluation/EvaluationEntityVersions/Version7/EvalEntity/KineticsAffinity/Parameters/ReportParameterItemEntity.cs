/*
 * One report parameter: name, unit, format, expression text and two display flags for the report
 * and the table. FitSettingsEntity.Clone reaches this Clone through
 * ReportParameterCollectionEntity.Clone.
 */
using System.Diagnostics.CodeAnalysis;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.KineticsAffinity.FitModels;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.KineticsAffinity.Parameters
{
    [SuppressMessage("Microsoft.StyleCop.CSharp.NamingRules", "SA1402:FileMayOnlyContainASingleClass", Justification = "Entity Class")]
    public class ReportParameterItemEntity
    {
        public string Name { get; set; }
        public string Unit { get; set; }
        public ParameterFormat Format { get; set; }
        public string Expression { get; set; }
        public bool Displayed { get; set; }
        public bool TableDisplayed { get; set; }

        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames")]
        public ReportParameterItemEntity Clone()
        {
            // A field-by-field copy; strings are immutable, so the copy's properties can be
            // reassigned without affecting the original.
            return (ReportParameterItemEntity)MemberwiseClone();
        }
    }
}
