/*
 * Plain holder for a chart settings template. It matches the entity value for value and is read by
 * the preview, the applier and the mapper.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings.Template
{
    public class ChartSettingsTemplateModel
    {
        public bool IsMajorXGridLinesShown { get; set; }
        public bool IsMajorYGridLinesShown { get; set; }
        public bool IsMinorXGridLinesShown { get; set; }
        public bool IsMinorYGridLinesShown { get; set; }
        public bool IsXAutoScale { get; set; }
        public bool IsXLogarithmic { get; set; }
        public bool IsYAutoScale { get; set; }
        public bool IsYLogarithmic { get; set; }
        /// <summary>
        /// These manual limits are kept even while the matching axis auto-scales, and the applier
        /// still copies them.
        /// </summary>
        public float MinXScale { get; set; }
        public float MaxXScale { get; set; }
        public float MinYScale { get; set; }
        public float MaxYScale { get; set; }
        public bool IsReferenceLineShown { get; set; }
        /// <summary>
        /// Null or empty means default coloring in the preview.
        /// </summary>
        public string SelectedColorByName { get; set; }
        public LegendPlacementLocation LegendPlacementLocation { get; set; }
    }
}
