/*
 * Holds a template's machine learning settings and three curve display flags, which the mapper,
 * applier and preview view model copy or show.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning.Model;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.BlsMachineLearning.Template
{
    public class BlsMachineLearningTemplateModel
    {
        public MachineLearningSettingsTemplateModel MachineLearningSettingsTemplateModel { get; set; }

        public bool ShowReferenceCurves { get; set; }

        public bool ShowGhostCurves { get; set; }

        public bool ShowAdjustedCurves { get; set; }
    }
}
