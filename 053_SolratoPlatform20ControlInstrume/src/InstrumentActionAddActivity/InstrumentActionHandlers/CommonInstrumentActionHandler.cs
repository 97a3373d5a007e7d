/*
 * Carries out every tool-style action that the factory routes here. InitInstrumentAction starts
 * the procedure described by the given ToolData through the tool driver manager. It then confirms
 * any matching maintenance reminder in the shared NotificationHandler, so a started desorb run
 * also clears its reminder.
 */
using Solrato.Platform20.Control.ApplicationManagement.Models;
using Solrato.Platform20.Control.InstrumentControlPresentation.InstrumentActionAddActivity.Notifications;
using Solrato.Platform20.Control.InstrumentControlPresentation.InstrumentActionAddActivity.Models;
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Control.Interfaces.InstrumentActivityQueue;
using Solrato.Platform20.Control.Interfaces.MultiSystem.Tool.Data;
using Solrato.Platform20.Control.ToolDriverPresentation.ViewModels;

namespace Solrato.Platform20.Control.InstrumentControlPresentation.InstrumentActionAddActivity.InstrumentActionHandlers
{
    internal sealed class CommonInstrumentActionHandler : IInstrumentActionHandler
    {
        private readonly ToolDriverManager _toolDriverManager;
        private readonly ToolData _toolData;
        private readonly NotificationHandler _notificationHandler;
        public CommonInstrumentActionHandler(ToolDriverManager toolDriverManager, ToolData toolData, NotificationHandler notificationHandler)
        {
            _toolDriverManager = toolDriverManager;
            _toolData = toolData;
            _notificationHandler = notificationHandler;
        }

        public InstrumentActivityRequestResult InitInstrumentAction()
        {
            // The null-conditional call skips the start when no manager was given, but the
            // reminder step below still runs.
            _toolDriverManager?.StartProcedure(_toolData);

            // _toolData must be non-null here even when the manager is null. For example, an id of
            // "Desorb114" maps to Desorb, while ids that match no desorb tool map to Unknown,
            // which confirms nothing.
            _notificationHandler.SetToolReminderNotificationConfirmed(InstrumentActionAddItemUtilities.GetToolTypeFromId(_toolData.Id));

            // No queue result is produced, because the work was started directly rather than
            // queued.
            return null;
        }
    }
}
