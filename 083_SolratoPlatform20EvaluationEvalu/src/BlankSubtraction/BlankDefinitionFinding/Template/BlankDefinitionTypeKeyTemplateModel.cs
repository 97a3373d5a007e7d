/*
 * Plain template copy of a blank definition key's four settings, filled by the mapper and checked
 * and copied by the applier.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.BlankSubtraction.BlankDefinitionFinding.Template
{
    public class BlankDefinitionTypeKeyTemplateModel
    {
        public BlankDefinitionTypes BlankDefinitionTypes { get; set; }

        public string Solution { get; set; }
        
        public bool IsIgnoreSolution { get; set; }
        
        public float Concentration { get; set; }
    }
}
