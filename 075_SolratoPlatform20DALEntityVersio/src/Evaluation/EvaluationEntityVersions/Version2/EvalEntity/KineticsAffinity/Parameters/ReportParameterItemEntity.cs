/*
 * Report parameter definition: a name, a unit, an expression and two display flags.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.KineticsAffinity.Parameters
{
    public class ReportParameterItemEntity
    {
        public string Name { get; set; }

        public string Unit { get; set; }

        public string Expression { get; set; }

        public bool Displayed { get; set; }

        public bool TableDisplayed { get; set; }

        /// <summary>
        /// A memberwise copy is a full copy here, since every field is either a string or a bool.
        /// </summary>
        public ReportParameterItemEntity Clone()
        {
            return (ReportParameterItemEntity) MemberwiseClone();
        }
    }
}
