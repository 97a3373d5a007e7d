/*
 * Handles the new-method action by switching the main navigation to the new-method view, so
 * nothing is added to the instrument queue.
 */
namespace Solrato.Platform20.Control.InstrumentControlPresentation.InstrumentActionAddActivity.InstrumentActionHandlers
{
    using Interfaces.Navigation;

    internal sealed class MethodNewInstrumentActionHandler : IInstrumentActionHandler
    {
        private readonly IMainNavigationControl _mainNavigationControl;

        public MethodNewInstrumentActionHandler(IMainNavigationControl mainNavigationControl)
        {
            _mainNavigationControl = mainNavigationControl;
        }

        public Interfaces.InstrumentActivityQueue.InstrumentActivityRequestResult InitInstrumentAction()
        {
            _mainNavigationControl.ShowMethodsViewNewMethod();
            // Returns null instead of a request result, so callers must accept a null result from
            // this handler.
            return null;
        }
    }
}
