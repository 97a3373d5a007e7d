/*
 * Receives each newly created evaluation item with its default name, and removals of hidden items,
 * from the item factory.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.Item;

namespace Solrato.Platform20.Evaluation.HomeBusiness.Models.EvaluationItemFactory
{
    public interface IEvaluationItemModelFactoryCallback
    {
        void AddNewEvaluationItem(EvaluationItemModel model, string defaultName);
        void RemoveHiddenItem(EvaluationItemModel model);
    }
}
