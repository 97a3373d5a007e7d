/*
 * A control choice: a solution, a control type, and a concentration that may be null.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot.ReportPointAdjustment
{
    public class ListItemControlTypeEntity
    {
        public string Solution { get; set; }

        public ReportPointControlTypeDal ControlType { get; set; }

        public float? Concentration { get; set; }
    }
}
