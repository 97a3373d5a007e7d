/*
 * Forwards factory callbacks to a target that is set later through Connect, so this object can be
 * handed out before the real callback exists.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.Item;
using Solrato.Platform20.Evaluation.HomeBusiness.Models.EvaluationItemFactory;

namespace Solrato.Platform20.Evaluation.MainBusiness.Models
{
    public class EvaluationItemModelFactoryCallbackConnector : IEvaluationItemModelFactoryCallback
    {
        private IEvaluationItemModelFactoryCallback _callback;

        public void AddNewEvaluationItem(EvaluationItemModel model, string defaultName)
        {
            // Connect must be called before either forwarding method, because _callback starts
            // unset.
            _callback.AddNewEvaluationItem(model, defaultName);
        }

        public void RemoveHiddenItem(EvaluationItemModel item)
        {
            _callback.RemoveHiddenItem(item);
        }

        /// <summary>
        /// A later call replaces the target, and later calls go only to the newest one.
        /// </summary>
        public void Connect(IEvaluationItemModelFactoryCallback callback)
        {
            _callback = callback;
        }
    }
}
