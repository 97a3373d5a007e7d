/*
 * Plain template data for kinetics and affinity blank subtraction: the mode, the
 * keep-within-ligand flag and the nested shared settings, filled by the mapper and read by the
 * applier.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.BlankSubtraction;
using Solrato.Platform20.Evaluation.EvaluationManagement.BlankSubtraction.Template;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.BlankSubtraction.Template
{
    public class KineticsAffinityBlankSubtractionSettingsTemplateModel
    {
        public BlankSubtractionMode BlankSubtractionMode { get; set; }
        public bool IsKeepWithinLigand { get; set; }        
        public BlankSubtractionSettingsTemplateModel BlankSubtractionSettings { get; set; }
    }
}
