/*
 * Lets a factory pass a new evaluation item model and its default name back to its owner.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.Item;

namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.Models.EvaluationItemFactory
{
    public interface IEvaluationItemModelFactoryCallback
    {
        void AddNewEvaluationItem(EvaluationItemModel model, string defaultName);
    }
}
