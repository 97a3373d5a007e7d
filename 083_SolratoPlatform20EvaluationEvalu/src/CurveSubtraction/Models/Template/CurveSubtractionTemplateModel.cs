/*
 * Plain data holder for a template's curve subtraction mode and blank subtraction settings, filled
 * and read by the template mapper.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.BlankSubtraction.Template;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveSubtraction.Models.Template
{
    public class CurveSubtractionTemplateModel
    {
        public CurveSubtractionMode CurveSubtractionMode { get; set; }

        public BlankSubtractionSettingsTemplateModel BlankSubtractionSettings { get; set; }
    }
}
