/*
 * Template model identified by a string group id.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces
{
    public interface IGroupTemplateModel
    {
        string GroupId { get; }
    }
}
