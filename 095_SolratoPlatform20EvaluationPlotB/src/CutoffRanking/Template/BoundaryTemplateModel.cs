/*
 * One boundary of a template: group id, value type, an optional numeric value and an integer hit
 * percentage.
 */
namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.CutoffRanking.Template
{
    public class BoundaryTemplateModel
    {
        public string GroupId { get; set; }
        public BoundaryValueType BoundaryValueType { get; set; }
        public double? Value { get; set; }
        public int PercentHits { get; set; }

    }
}
