namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.Models.Template
{
    /// <summary>
    /// The empty evaluation template.
    /// </summary>
    public class EmptyEvaluationTemplateModel : EvaluationTemplateModel
    {        
    }
}
