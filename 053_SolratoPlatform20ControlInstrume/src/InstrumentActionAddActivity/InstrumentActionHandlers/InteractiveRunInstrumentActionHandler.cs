/*
 * Queues an interactive run of an empty method. InitInstrumentAction builds a blank Method and
 * wraps it in an unnamed template whose Definition is the persisted form of that method. It then
 * sends both, with run type InteractiveRun, to the control software's method-run queue and returns
 * that result.
 */
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Control.Interfaces.InstrumentActivityQueue;
using Solrato.Platform20.DAL.Entity.Models;
using System;

namespace Solrato.Platform20.Control.InstrumentControlPresentation.InstrumentActionAddActivity.InstrumentActionHandlers
{
    public class InteractiveRunInstrumentActionHandler : IInstrumentActionHandler
    {
        private readonly Interfaces.IControlSoftware _controlSoftware;
        public InteractiveRunInstrumentActionHandler(Interfaces.IControlSoftware controlSoftware)
        {
            this._controlSoftware = controlSoftware;
        }

        public InstrumentActivityRequestResult InitInstrumentAction()
        {
            // This same instance is both persisted into the template and passed to the run
            // parameters, so the two describe one method.
            var method = new Method();
            // The template does not require service mode to run or to view.
            var methodTemplate = new MethodTemplate()
            {
                Name = string.Empty,
                Description = string.Empty,
                MethodTemplateType = MethodTemplateType.Other,
                IsServiceModeRequiredToRun = false,
                IsServiceModeRequiredToView = false,
                Definition = PersistHandler.Persist(method)
            };
            // SaveRun is set through the initializer after construction and is not one of the
            // constructor arguments.
            var queuedParameters = new QueueRunMethodParameters(MethodRunType.InteractiveRun, method, "Interactive run", false,
            null, methodTemplate, null, Guid.Empty)
            {
                SaveRun = true
            };

            // The control software's queue result is returned as is.
            return _controlSoftware.AddMethodRunToQueue(queuedParameters);
        }
    }
}
