/*
 * A report parameter's name, unit, expression and two display flags; a memberwise copy is enough
 * for Clone because every field is a string or a bool.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.KineticsAffinity.Parameters
{
    public class ReportParameterItemEntity
    {
        public string Name { get; set; }
        public string Unit { get; set; }
        public string Expression { get; set; }
        public bool Displayed { get; set; }
        public bool TableDisplayed { get; set; }

        public ReportParameterItemEntity Clone()
        {
            return (ReportParameterItemEntity)this.MemberwiseClone();
        }
    }
}
