namespace Solrato.Platform20.Evaluation.EvaluationMethodBusiness.Models.Template
{
    /// <summary>
    /// An empty evaluation template ("without template").
    /// </summary>
    /// <seealso cref="EvaluationTemplateModel" />
    public class EmptyEvaluationTemplateModel : EvaluationTemplateModel
    {
    }
}
