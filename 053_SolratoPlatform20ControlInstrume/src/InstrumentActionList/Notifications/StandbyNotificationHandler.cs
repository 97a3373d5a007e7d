/*
 * One notification handler serves three standby prompts. Each Prepare method sets the texts and
 * whether confirming starts or enables standby, so a Prepare method must run before the handler is
 * shown; otherwise the texts are null and confirming starts standby. HandleNotification acts on
 * the most recently prepared prompt, so calling another Prepare method while a notification is
 * shown changes what its confirmation does. Cancelling does nothing.
 */
using Solrato.Platform20.Common.Notifications;
using Solrato.Platform20.Control.Interfaces.InstrumentActivityQueue;
using Solrato.Platform20.Control.Interfaces;
using System;

namespace Solrato.Platform20.Control.InstrumentControlPresentation.InstrumentActionList.Notifications
{
    public class StandbyNotificationHandler: INotificationHandler
    {
        private IControlSoftware _controlSoftware;
        /// <summary>
        /// Defaults to Start. Each Prepare method sets it to match the prompt it prepares.
        /// </summary>
        private StartOrEnable _startOrEnableStandby;

        public string Heading { get; private set; }

        public string Description { get; private set; }

        public string ConfirmButtonText { get; private set; }

        public string IgnoreButtonText { get; private set; }

        public Guid NotificationId { get; set; }

        public StandbyNotificationHandler(IControlSoftware controlSoftware)
        {
            _controlSoftware = controlSoftware;
        }

        public void PrepareIdleReminder()
        {
            _startOrEnableStandby = StartOrEnable.Start;
            Heading = "Start standby flow";
            Description = "The instrument should be put in standby mode unless it is to be shut down or will be used within a few minutes.";
            ConfirmButtonText = "Start standby flow";
            // The idle reminder and the disabled alert set no ignore text; only the restart
            // reminder sets one.
            IgnoreButtonText = null;
        }

        public void PrepareRestartReminder()
        {
            _startOrEnableStandby = StartOrEnable.Start;
            Heading = "Restart standby flow";
            Description = "Remaining standby time is less than 24 hours.\r\n\r\nMake sure there is enough solution in the bottles and then restart standby flow";
            ConfirmButtonText = "Restart standby flow";
            IgnoreButtonText = "Ignore";
        }

        public void PrepareDisabledAlert()
        {
            _startOrEnableStandby = StartOrEnable.Enable;
            Heading = "Standby disabled during service";
            Description = "The standby flow procedure is disabled to prevent injury during service.\r\nDo not enable standby flow until the service is completed";
            ConfirmButtonText = "Enable standby flow";
            IgnoreButtonText = null;
        }

        public NotificationHandlingResult HandleNotification(Notification notification)
        {
            // Both reminder prompts start standby; only the disabled alert enables it.
            if (_startOrEnableStandby == StartOrEnable.Start)
            {
                // With no control software the confirmation does nothing, yet an empty result is
                // still returned.
                _controlSoftware?.StartStandby("0");
                
            }
            else
            {
                _controlSoftware?.EnableStandby(true);
            }

            return new NotificationHandlingResult();
        }

        public void CancelNotification(Notification notification)
        {
        }

        private enum StartOrEnable
        {
            Start = 0,
            Enable = 1
        }
    }
}
