/*
 * Plain carrier for the right axis flags and scale range, used by the template mapper and applier.
 */
namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.Template
{
    public class RightAxisSettingsTemplateModel
    {
        public bool IsLogarithmic { get; set; }

        public bool IsAutoscale { get; set; }

        public float MinScale { get; set; }

        public float MaxScale { get; set; }
    }
}
