/*
 * Passes each new evaluation item, with its default name, on to a callback that is attached later
 * through Connect, so this object can be handed out before the real receiver exists.
 */
using Solrato.Platform20.Evaluation.EvaluationWorkspace.Models.EvaluationItemFactory;

namespace Solrato.Platform20.Evaluation.Workflow.Models
{
    class EvaluationItemModelFactoryCallbackConnector : IEvaluationItemModelFactoryCallback
    {
        private IEvaluationItemModelFactoryCallback _callback;

        public void AddNewEvaluationItem(EvaluationManagement.Item.EvaluationItemModel model, string defaultName)

        {
            // Connect must run first, or this call throws NullReferenceException.
            _callback.AddNewEvaluationItem(model, defaultName);
        }

        public void Connect(IEvaluationItemModelFactoryCallback callback)
        {
            _callback = callback;
        }
    }
}
