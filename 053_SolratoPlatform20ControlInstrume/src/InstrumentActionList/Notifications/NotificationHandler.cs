/*
 * Turns instrument-side notification events into user-facing entries with headings, descriptions
 * and button captions, and places them in a shared NotificationManager at malfunction, alert or
 * reminder level. The constructor builds the reusable handlers and then subscribes to thirteen
 * events on the control software's InstrumentNotifications. Each event wrapper drops null args and
 * forwards them to a handler method. In most handler methods, a visible event fills in the text
 * and adds the entry, and a hidden one removes it. Adding first removes any entry with the same
 * handler id, so a re-raised event replaces its entry, and Dispose unsubscribes from all the
 * events.
 */
using System;
using System.Globalization;

using Solrato.Platform20.Common.Notifications;

using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Control.Interfaces.Defines;
using Solrato.Platform20.Control.Interfaces.EventArgsNotifications;
using Solrato.Platform20.Control.Interfaces.Navigation;

namespace Solrato.Platform20.Control.InstrumentControlPresentation.InstrumentActionList.Notifications
{
	/// <summary>
	/// Subscribing to the control software's events lets that object hold a reference to this one,
	/// so Dispose must be called to detach it.
	/// </summary>
	public class NotificationHandler : IDisposable
	{
		#region members

		/// <summary>
		/// AddInstrumentNotification and RemoveNotification skip all work when this is null.
		/// </summary>
		private readonly NotificationManager _notificationManager;
		/// <summary>
		/// When null, no events are subscribed and the abort/retry and confirm/abort handlers are
		/// never created.
		/// </summary>
		private readonly IControlSoftware _controlSoftware;

		private readonly IMainNavigationControl _mainNavigationControl;

		/// <summary>
		/// Shared store from which every auto-notification method obtains its handler by the
		/// event's Id, so a show and the later hide for the same Id go through the same lookup.
		/// </summary>
		private readonly AutoNotificationManager _autoNotifications = new AutoNotificationManager();

		/// <summary>
		/// One instance reused for every jammed-tray event; its InstrumentNotificationId is
		/// overwritten by each visible event.
		/// </summary>
		private readonly JammedTrayNotificationHandler _jammedTrayNotificationHandler;

		/// <summary>
		/// Not readonly because the public property can replace it; the error-detected path reads
		/// it through that property on each event.
		/// </summary>
		private InstrumentErrorDetectedNotificationHandler _instrumentErrorDetectedNotificationHandler;

		private readonly StandbyNotificationHandler _standbyNotificationHandler;
		/// <summary>
		/// Created only when controlSoftware is non-null, and its event method can only run through
		/// a subscription that also requires it.
		/// </summary>
		private readonly InstrumentErrorAbortRetryNotificationHandler _instrumentErrorAbortRetryNotificationHandler;
		private readonly ActionRequiredConfirmAbortNotificationHandler _actionRequiredConfirmAbortNotificationHandler;
		#endregion

		#region constructor

		/// <summary>
		/// All handlers are built before AddControlSoftwareEventListeners runs, so no event can
		/// reach a handler method before its field is set.
		/// </summary>
		public NotificationHandler(NotificationManager notificationManager,
			IControlSoftware controlSoftware,
			IMainNavigationControl mainNavigationControl)
		{
            _notificationManager = notificationManager;
            _controlSoftware = controlSoftware;
			_mainNavigationControl = mainNavigationControl;

			// Starts with empty heading and description; HandleNotificationJammedTray fills both
			// in each time the event is shown.
			_jammedTrayNotificationHandler = new JammedTrayNotificationHandler(string.Empty, string.Empty, controlSoftware);
			InstrumentErrorDetectedNotificationHandler = new InstrumentErrorDetectedNotificationHandler(string.Empty, string.Empty);

			if (controlSoftware != null)
			{ // only in instrument mode
			    _instrumentErrorAbortRetryNotificationHandler = new InstrumentErrorAbortRetryNotificationHandler(string.Empty, string.Empty, controlSoftware.InstrumentNotifications);
				_actionRequiredConfirmAbortNotificationHandler = new ActionRequiredConfirmAbortNotificationHandler(string.Empty, string.Empty, controlSoftware.InstrumentNotifications);
			}

			// Receives controlSoftware even when it is null, unlike the two handlers above.
			_standbyNotificationHandler = new StandbyNotificationHandler(controlSoftware);

		    AddControlSoftwareEventListeners();
		}

		#endregion

		#region instrument notifications

		/// <summary>
		/// Builds a fresh handler on every call and adds it as a malfunction with "Go to action
		/// history" and "Ignore" captions; unlike AddInstrumentNotification it does not remove an
		/// earlier entry first.
		/// </summary>
		public void AddNotificationFailedInstrumentAction(string heading, string description)
		{
			var handler = new FailedInstrumentActionNotificationHandler(
				_mainNavigationControl, heading, description);
		    _notificationManager.AddNotificationMalfunction(handler, false, "Go to action history", "Ignore", null);
		}


		/// <summary>
		/// Every handler method below ends here. Removing first means a handler passed twice ends
		/// up with one entry holding the latest heading and description, not two. A level other
		/// than the three listed adds nothing, but by then the old entry has already been removed.
		/// </summary>
		public void AddInstrumentNotification(
			INotificationHandler handler, NotificationLevel level,
			bool needsExplicitConfirmation,
			string confirmHeading, string cancelHeading, string cancelConfirmationText)
		{
			RemoveNotification(handler);
			if (_notificationManager != null)
			{
				switch (level)
				{
					case NotificationLevel.Malfunction:
                        _notificationManager.AddNotificationMalfunction(handler, needsExplicitConfirmation, confirmHeading, cancelHeading, cancelConfirmationText);
						break;
					case NotificationLevel.Alert:
                        _notificationManager.AddNotificationAlert(handler, needsExplicitConfirmation, confirmHeading, cancelHeading, cancelConfirmationText);
						break;
					case NotificationLevel.Reminder:
                        _notificationManager.AddNotificationReminder(handler, needsExplicitConfirmation, confirmHeading, cancelHeading, cancelConfirmationText);
						break;
				}
			}
		}

		/// <summary>
		/// Looks the entry up by handler.NotificationId rather than by reference; a null handler, a
		/// null manager or an id with no entry does nothing, so hiding something never shown is
		/// harmless.
		/// </summary>
		public void RemoveNotification(INotificationHandler handler)
		{
			if (_notificationManager != null && handler != null)
			{
			    var notification = _notificationManager.GetNotification(handler.NotificationId);
				if (notification != null)
				{
                    _notificationManager.RemoveNotification(notification);
				}
			}
		}

		#endregion

		#region handle notifications

		/// <summary>
		/// Public and null-checked itself because it can be called directly, not only through the
		/// event wrapper; it passes args.Level through unchanged.
		/// </summary>
		public void HandleNotificationCloseHotelDoor(AutoNotificationEventArgs args)
		{
			if (args == null)
			{
				return;
			}

			var handler = _autoNotifications.GetOrCreateAutoNotificationHandler(args.Id);

			if (args.IsVisible)
			{
				handler.Heading = "Close hotel door";
				handler.Description = "Close hotel door for current activity to continue";
				AddInstrumentNotification(handler, args.Level, false, null, null, null);
			}
			else
			{
				RemoveNotification(handler);
			}
		}

	    /// <summary>
	    /// Only 1 maps to "upper"; every other value, including 0 or 3, maps to "lower".
	    /// </summary>
	    private static string GetSmallHotelTrayPositionName(int trayPosition)
		{
			return trayPosition == 1 ? "upper" : "lower";
		}

		/// <summary>
		/// Large hotel: (true, 3) gives "tray position 3"; small hotel: (false, 1) gives "upper
		/// tray position" and (false, 2) gives "lower tray position".
		/// </summary>
		private static string GetTrayPositionDescription(bool largeHotel, int trayPosition)
		{
			if (largeHotel)
			{
				return string.Format(CultureInfo.CurrentCulture, "tray position {0}", trayPosition);
			}

		    return string.Format(CultureInfo.CurrentCulture, "{0} tray position", GetSmallHotelTrayPositionName(trayPosition));
		}

		/// <summary>
		/// Upper-cases the first character with the current culture and keeps the rest; an empty
		/// string would make Substring(0, 1) throw, and both callers pass non-empty formatted text.
		/// </summary>
		private static string CapitalFirstLetter(string text)
		{
			return text.Substring(0, 1).ToUpper(CultureInfo.CurrentCulture) + text.Substring(1);
		}

		/// <summary>
		/// Always shown at Alert level whatever args.Level says. Example: small hotel, position 1
		/// gives the heading "Remove upper tray" and a description mentioning the "upper tray
		/// position" as occupied.
		/// </summary>
		public void HandleNotificationRemoveTray(TrayPositionAutoNotificationEventArgs args)
		{
			if (args == null)
			{
				return;
			}

			var handler = _autoNotifications.GetOrCreateAutoNotificationHandler(args.Id);

			if (args.IsVisible)
			{
				if (args.LargeHotel)
				{
					handler.Heading = string.Format(CultureInfo.CurrentCulture, "Remove tray {0}", args.TrayPosition);
				}
				else
				{
					handler.Heading = string.Format(CultureInfo.CurrentCulture, "Remove {0} tray", GetSmallHotelTrayPositionName(args.TrayPosition));
				}

				var trayPositionDescription = GetTrayPositionDescription(args.LargeHotel, args.TrayPosition);

				handler.Description = string.Format(CultureInfo.CurrentCulture, "Instrument is trying to eject a tray from sample compartment to the {0}, but this position is currently occupied.\nClear tray position.", trayPositionDescription);
				AddInstrumentNotification(handler, NotificationLevel.Alert, false, null, null, null);
			}
			else
			{
				RemoveNotification(handler);
			}
		}

		/// <summary>
		/// HasRemovableTray chooses between "Load" and "Cannot load" wording. Without a removable
		/// tray, a ShelfCount of 0 or 1 gives text with no position, and above 1 the heading uses
		/// the upper/lower naming even when LargeHotel is true. Example: not removable, ShelfCount
		/// 2, small hotel, position 2 gives "Cannot load lower tray" and "Make sure tray in lower
		/// tray position is correctly inserted...".
		/// </summary>
		private void HandleNotificationLoadTray(TrayPositionAutoNotificationEventArgs args)
		{
			if (args == null)
			{
				return;
			}

			var handler = _autoNotifications.GetOrCreateAutoNotificationHandler(args.Id);

			if (args.IsVisible)
			{
				if (args.HasRemovableTray)
				{
					if (args.LargeHotel)
					{
						handler.Heading = string.Format(CultureInfo.CurrentCulture, "Load tray {0}", args.TrayPosition);
					}
					else
					{
						handler.Heading = string.Format(
							CultureInfo.CurrentCulture, "Load {0} tray", GetSmallHotelTrayPositionName(args.TrayPosition));
					}
				}
				else
				{
					if (args.ShelfCount <= 1)
					{
						handler.Heading = "Cannot load tray";
					}
					else
					{
						handler.Heading = string.Format(
							CultureInfo.CurrentCulture, "Cannot load {0} tray", GetSmallHotelTrayPositionName(args.TrayPosition));
					}
				}

				var trayPositionDescription = GetTrayPositionDescription(args.LargeHotel, args.TrayPosition);

				if (args.HasRemovableTray)
				{
					handler.Description = string.Format(CultureInfo.CurrentCulture, "Instrument is trying to load a tray from hotel, but the tray is missing.\nInsert tray in {0}.", trayPositionDescription);
				}
				else
				{
					// Stays empty for one shelf or fewer, so that sentence reads "Make sure tray
					// is correctly inserted...".
					var inTrayPositionText = "";
					if (args.ShelfCount > 1)
					{
						inTrayPositionText = " in " + trayPositionDescription;
					}
					handler.Description = string.Format(CultureInfo.CurrentCulture, "Make sure tray{0} is correctly inserted and that the locking mechanisms for both plate and Reagent Rack are closed.", inTrayPositionText);
				}

				AddInstrumentNotification(handler, args.Level, false, null, null, null);
			}
			else
			{
				RemoveNotification(handler);
			}
		}

		/// <summary>
		/// Has no null check of its own; args is non-null here because its only caller filters it.
		/// </summary>
		private void HandleNotificationInsertReagentTray(InsertReagentRackAutoNotificationEventArgs args)
		{
			var handler = _autoNotifications.GetOrCreateAutoNotificationHandler(args.Id);

			if (args.IsVisible)
			{
				// Any rack type other than ReagA is labelled "B".
				var rackId = args.InsertRack == ReagentRackType.ReagA ? "A" : "B";
				// Example: MaxShelvesInHotel 1 gives "" and so "Insert Reagent Rack A.", 2 with
				// position 1 gives " on upper shelf", and 4 with position 3 gives " on shelf 3".
				var atTrayPositionText = args.MaxShelvesInHotel == 1 ? "" : " on " + (args.MaxShelvesInHotel == 2 ? GetSmallHotelTrayPositionName(args.TrayPosition) + " shelf" : string.Format("shelf {0}", args.TrayPosition));

				handler.Heading = string.Format(CultureInfo.CurrentCulture, "Insert Reagent Rack {0}", rackId);
				handler.Description = string.Format(CultureInfo.CurrentCulture, "Insert Reagent Rack {0}{1}.", rackId, atTrayPositionText);

				AddInstrumentNotification(handler, args.Level, false, null, null, null);
			}
			else
			{
				RemoveNotification(handler);
			}
		}

		/// <summary>
		/// Same heading as HandleNotificationCloseHotelDoor but a shorter description; args is
		/// non-null because the wrapper filters it.
		/// </summary>
		private void HandleCloseHotelDoorReminder(AutoNotificationEventArgs args)
		{
			var handler = _autoNotifications.GetOrCreateAutoNotificationHandler(args.Id);

			if (args.IsVisible)
			{
				handler.Heading = "Close hotel door";
				handler.Description = "Close hotel door";
				AddInstrumentNotification(handler, args.Level, false, null, null, null);
			}
			else
			{
				RemoveNotification(handler);
			}
		}

		/// <summary>
		/// Makes the same choices as HandleNotificationLoadTray with different wording, but here a
		/// single shelf is tested with ShelfCount == 1, so a count of 0 takes the positioned
		/// branch. Example: not removable, ShelfCount 2, small hotel, position 1 gives "Upper tray
		/// not ready".
		/// </summary>
		private void HandleNotificationLoadTrayReminder(TrayPositionAutoNotificationEventArgs args)
		{
			var handler = _autoNotifications.GetOrCreateAutoNotificationHandler(args.Id);

			if (args.IsVisible)
			{
				var trayPositionDescription = GetTrayPositionDescription(args.LargeHotel, args.TrayPosition);

				if (args.HasRemovableTray)
				{
					if (args.LargeHotel)
					{
						handler.Heading = string.Format(CultureInfo.CurrentCulture, "Load tray {0}", args.TrayPosition);
					}
					else
					{
						handler.Heading = string.Format(CultureInfo.CurrentCulture, "Load {0} tray", GetSmallHotelTrayPositionName(args.TrayPosition));
					}

					handler.Description = string.Format(CultureInfo.CurrentCulture, "Insert tray in {0}.", trayPositionDescription);
				}
				else
				{
					var inTrayPositionText = "";
					if (args.ShelfCount == 1)
					{
						handler.Heading = "Tray not ready";
					} else
					{
						// The sentence starts with the lowercase position name, so "upper tray not
						// ready" is capitalised to "Upper tray not ready".
						handler.Heading = CapitalFirstLetter(string.Format(CultureInfo.CurrentCulture, "{0} tray not ready", GetSmallHotelTrayPositionName(args.TrayPosition)));
						inTrayPositionText = " in " + trayPositionDescription;
					}
					handler.Description = string.Format(CultureInfo.CurrentCulture, "Make sure tray{0} is correctly inserted and that the locking mechanisms for both plate and Reagent Rack are closed.", inTrayPositionText);
				}

				AddInstrumentNotification(handler, args.Level, false, null, null, null);
			}
			else
			{
				RemoveNotification(handler);
			}
		}

		/// <summary>
		/// Fixed at Alert level like HandleNotificationRemoveTray, ignoring args.Level.
		/// </summary>
		private void HandleNotificationRemoveTrayReminder(TrayPositionAutoNotificationEventArgs args)
		{
			var handler = _autoNotifications.GetOrCreateAutoNotificationHandler(args.Id);

			if (args.IsVisible)
			{
				if (args.LargeHotel)
				{
					handler.Heading = string.Format(CultureInfo.CurrentCulture, "Remove tray {0}", args.TrayPosition);
				}
				else
				{
					handler.Heading = string.Format(CultureInfo.CurrentCulture, "Remove {0} tray", GetSmallHotelTrayPositionName(args.TrayPosition));
				}

				var trayPositionDescription = GetTrayPositionDescription(args.LargeHotel, args.TrayPosition);
				// The position text opens the sentence, so "lower tray position" becomes "Lower
				// tray position is required...".
				trayPositionDescription = CapitalFirstLetter(trayPositionDescription);
				handler.Description = string.Format(CultureInfo.CurrentCulture, "{0} is required for the tray currently in sample compartment.\nKeep this tray position free.", trayPositionDescription);
				AddInstrumentNotification(handler, NotificationLevel.Alert, false, null, null, null);
			}
			else
			{
				RemoveNotification(handler);
			}
		}

		/// <summary>
		/// Uses the single shared jammed-tray handler rather than one from the auto-notification
		/// store, stamping it with the event's Id before adding. The caption buttons are "Done" and
		/// "Open door". Example with a removable tray: "A tray in the hotel is jammed." followed by
		/// a blank line and "Remove the tray(s) from the hotel and then press Done".
		/// </summary>
		private void HandleNotificationJammedTray(ConfirmationRequiredNotificationEventArgs args)
		{
			if (args == null)
			{
				return;
			}

			if (args.IsVisible)
			{
				_jammedTrayNotificationHandler.InstrumentNotificationId = args.Id;
				_jammedTrayNotificationHandler.Heading = "Tray jammed";
				var trayText = args.HasRemovableTray ? "Remove the tray(s) from the hotel" : "Make sure the tray(s) are properly placed in the hotel";
				_jammedTrayNotificationHandler.Description = "A tray in the hotel is jammed.\n\n" + trayText + " and then press Done";
				AddInstrumentNotification(_jammedTrayNotificationHandler, args.Level, false, "Done", "Open door", null);
			}
			else
			{
				RemoveNotification(_jammedTrayNotificationHandler);
			}
		}

		/// <summary>
		/// The switch runs before the add so that whatever the Prepare call sets is in place when
		/// ConfirmButtonText and IgnoreButtonText are read. A ReminderType outside the three cases
		/// skips preparation and shows the handler as it was last prepared.
		/// </summary>
		private void HandleNotificationStandbyReminder(StandbyReminderNotificationEventArgs args)
		{
			if (args.IsVisible)
			{
				switch (args.ReminderType)
				{
					case StandbyReminderType.Idle:
						_standbyNotificationHandler.PrepareIdleReminder();
						break;
					case StandbyReminderType.Restart:
						_standbyNotificationHandler.PrepareRestartReminder();
						break;
					case StandbyReminderType.Disabled:
						_standbyNotificationHandler.PrepareDisabledAlert();
						break;
				}

				AddInstrumentNotification(_standbyNotificationHandler, args.Level, false,
					_standbyNotificationHandler.ConfirmButtonText, _standbyNotificationHandler.IgnoreButtonText, null);
			}
			else
			{
				RemoveNotification(_standbyNotificationHandler);
			}
		}

		/// <summary>
		/// Does not check IsVisible: every event re-adds the entry with new text through
		/// AddInstrumentNotification, with a single "Confirm" caption. Example: context "ctx" and
		/// error "err" give the description "ctx:", a line break, then "err".
		/// </summary>
		private void HandleNotificationErrorDetected(ErrorNotificationEventArgs args)
		{
			if (args == null)
			{
				return;
			}

			InstrumentErrorDetectedNotificationHandler.Heading = "Instrument error";
			InstrumentErrorDetectedNotificationHandler.Description = string.Format(CultureInfo.CurrentCulture, "{0}:{1}{2}", args.ContextMessage, Environment.NewLine, args.ErrorMessage);

			AddInstrumentNotification(InstrumentErrorDetectedNotificationHandler, args.Level, false, "Confirm", null, null);
		}

		/// <summary>
		/// Also does not check IsVisible; heading and description come straight from the event. The
		/// handler is non-null here because this runs only through a subscription that exists only
		/// when controlSoftware, and so the handler, exists.
		/// </summary>
		private void HandleNotificationErrorAbortRetry(ErrorAbortRetryNotificationEventArgs args)
		{
			if (args == null)
			{
				return;
			}

			_instrumentErrorAbortRetryNotificationHandler.InstrumentNotificationId = args.Id;
			_instrumentErrorAbortRetryNotificationHandler.Heading = args.ContextMessage;
			_instrumentErrorAbortRetryNotificationHandler.Description = args.ErrorMessage;

			AddInstrumentNotification(_instrumentErrorAbortRetryNotificationHandler, args.Level, false, "Retry", "Abort", null);
		}

		private void HandleNotificationActionRequiredConfirmAbort(ActivityRequiredConfirmAbortNotificationEventArgs args)
		{
			if (args == null)
			{
				return;
			}

			if (args.IsVisible)
			{
				// A request still showing is cancelled and removed before its id, heading,
				// description and confirmation id are overwritten, so the cancel acts on the
				// handler while it still holds the old request's values.
				if (_actionRequiredConfirmAbortNotificationHandler.IsVisible)
				{
					// if already visible, remove old one
			        _actionRequiredConfirmAbortNotificationHandler.CancelNotification(null);
					RemoveNotification(_actionRequiredConfirmAbortNotificationHandler);
				}
				_actionRequiredConfirmAbortNotificationHandler.InstrumentNotificationId = args.Id;
				_actionRequiredConfirmAbortNotificationHandler.Heading = args.Headline;
				_actionRequiredConfirmAbortNotificationHandler.Description = args.Message;
				_actionRequiredConfirmAbortNotificationHandler.UseConfirmationId = args.ConfirmationId;

				AddInstrumentNotification(_actionRequiredConfirmAbortNotificationHandler, args.Level, false, "Confirm", "Abort", null);
			}
			else
			{
				RemoveNotification(_actionRequiredConfirmAbortNotificationHandler);
			}
		}

		/// <summary>
		/// The heading is set before the visibility test, so it is also assigned when hiding. The
		/// description uses \r\n line breaks, unlike the \n in the other texts.
		/// </summary>
		private void HandleNotificationRebootInstrument(AutoNotificationEventArgs args)
		{
			var handler = _autoNotifications.GetOrCreateAutoNotificationHandler(args.Id);

			handler.Heading = "Reboot instrument";

			if (args.IsVisible)
			{
				handler.Description = "1. Turn the instrument power off.\r\n2. Wait 5 seconds.\r\n3. Turn the instrument power on.";
				AddInstrumentNotification(handler, args.Level, false, null, null, null);
			}
			else
			{
				RemoveNotification(handler);
			}
		}

		#endregion

		#region ControlSoftware

		/// <summary>
		/// Each += here needs a matching -= in RemoveControlSoftwareEventListeners; the ?. check
		/// skips all subscriptions when either controlSoftware or its InstrumentNotifications is
		/// null.
		/// </summary>
		private void AddControlSoftwareEventListeners()
		{
			if (_controlSoftware?.InstrumentNotifications != null)
			{
				_controlSoftware.InstrumentNotifications.CloseHotelDoor += InstrumentNotificationCloseHotelDoor;
				_controlSoftware.InstrumentNotifications.RemoveTray += InstrumentNotificationRemoveTray;
				_controlSoftware.InstrumentNotifications.LoadTray += InstrumentNotificationLoadTray;
				_controlSoftware.InstrumentNotifications.InsertReagentRack += InstrumentNotificationInsertReagentRack;
				_controlSoftware.InstrumentNotifications.CloseHotelDoorReminder += InstrumentNotificationCloseHotelDoorReminder;
				_controlSoftware.InstrumentNotifications.LoadTrayReminder += InstrumentNotificationLoadTrayReminder;
				_controlSoftware.InstrumentNotifications.RemoveTrayReminder += InstrumentNotificationRemoveTrayReminder;
				_controlSoftware.InstrumentNotifications.JammedTray += InstrumentNotificationJammedTray;
				_controlSoftware.InstrumentNotifications.StandbyReminder += InstrumentNotificationStandbyReminder;
				_controlSoftware.InstrumentNotifications.ErrorDetected += InstrumentNotificationErrorDetected;
				_controlSoftware.InstrumentNotifications.ErrorAbortRetry += InstrumentNotificationErrorAbortRetry;
				_controlSoftware.InstrumentNotifications.ActivityRequiredConfirmAbort += InstrumentNotificationActionRequiredConfirmAbort;
				_controlSoftware.InstrumentNotifications.RebootInstrument += InstrumentNotificationRebootInstrument;
            }
        }

        /// <summary>
        /// Mirrors the subscription list one for one, under the same null check, so any event added
        /// above must also be removed here.
        /// </summary>
        private void RemoveControlSoftwareEventListeners()
		{
			if (_controlSoftware?.InstrumentNotifications != null)
			{
				_controlSoftware.InstrumentNotifications.CloseHotelDoor -= InstrumentNotificationCloseHotelDoor;
				_controlSoftware.InstrumentNotifications.RemoveTray -= InstrumentNotificationRemoveTray;
				_controlSoftware.InstrumentNotifications.LoadTray -= InstrumentNotificationLoadTray;
				_controlSoftware.InstrumentNotifications.InsertReagentRack -= InstrumentNotificationInsertReagentRack;
				_controlSoftware.InstrumentNotifications.CloseHotelDoorReminder -= InstrumentNotificationCloseHotelDoorReminder;
				_controlSoftware.InstrumentNotifications.LoadTrayReminder -= InstrumentNotificationLoadTrayReminder;
				_controlSoftware.InstrumentNotifications.RemoveTrayReminder -= InstrumentNotificationRemoveTrayReminder;
				_controlSoftware.InstrumentNotifications.JammedTray -= InstrumentNotificationJammedTray;
				_controlSoftware.InstrumentNotifications.StandbyReminder -= InstrumentNotificationStandbyReminder;
				_controlSoftware.InstrumentNotifications.ErrorDetected -= InstrumentNotificationErrorDetected;
				_controlSoftware.InstrumentNotifications.ErrorAbortRetry -= InstrumentNotificationErrorAbortRetry;
				_controlSoftware.InstrumentNotifications.ActivityRequiredConfirmAbort -= InstrumentNotificationActionRequiredConfirmAbort;
				_controlSoftware.InstrumentNotifications.RebootInstrument -= InstrumentNotificationRebootInstrument;
            }
        }

        /// <summary>
        /// Each wrapper drops null args and forwards the rest; the handler methods without their
        /// own null check rely on this filter.
        /// </summary>
        public void InstrumentNotificationCloseHotelDoor(object sender, AutoNotificationEventArgs args)
		{
			if (args != null)
			{
				HandleNotificationCloseHotelDoor(args);
			}
		}

		public void InstrumentNotificationRemoveTray(object sender, TrayPositionAutoNotificationEventArgs args)
		{
			if (args != null)
			{
				HandleNotificationRemoveTray(args);
			}
		}

		public void InstrumentNotificationLoadTray(object sender, TrayPositionAutoNotificationEventArgs args)
		{
			if (args != null)
			{
				HandleNotificationLoadTray(args);
			}
		}

		private void InstrumentNotificationInsertReagentRack(object sender, InsertReagentRackAutoNotificationEventArgs args)
		{
			if (args != null)
			{
				HandleNotificationInsertReagentTray(args);
			}
		}

		public void InstrumentNotificationJammedTray(object sender, ConfirmationRequiredNotificationEventArgs args)
		{
			if (args != null)
			{
				HandleNotificationJammedTray(args);
			}
		}

		private void InstrumentNotificationStandbyReminder(object sender, StandbyReminderNotificationEventArgs args)
		{
			if (args != null)
			{
				HandleNotificationStandbyReminder(args);
			}
		}

		public void InstrumentNotificationErrorDetected(object sender, ErrorNotificationEventArgs args)
		{
			if (args != null)
			{
				HandleNotificationErrorDetected(args);
			}
		}

		private void InstrumentNotificationErrorAbortRetry(object sender, ErrorAbortRetryNotificationEventArgs args)
		{
			if (args != null)
			{
				HandleNotificationErrorAbortRetry(args);
			}
		}

		private void InstrumentNotificationActionRequiredConfirmAbort(object sender, ActivityRequiredConfirmAbortNotificationEventArgs args)
		{
			if (args != null)
			{
				HandleNotificationActionRequiredConfirmAbort(args);
			}
		}

		private void InstrumentNotificationRebootInstrument(object sender, AutoNotificationEventArgs args)
		{
			if (args != null)
			{
				HandleNotificationRebootInstrument(args);
			}
		}

		private void InstrumentNotificationCloseHotelDoorReminder(object sender, AutoNotificationEventArgs args)
		{
			if (args != null)
			{
				HandleCloseHotelDoorReminder(args);
			}
		}

		private void InstrumentNotificationLoadTrayReminder(object sender, TrayPositionAutoNotificationEventArgs args)
		{
			if (args != null)
			{
				HandleNotificationLoadTrayReminder(args);
			}
		}

		private void InstrumentNotificationRemoveTrayReminder(object sender, TrayPositionAutoNotificationEventArgs args)
		{
			if (args != null)
			{
				HandleNotificationRemoveTrayReminder(args);
			}
		}

		#endregion

		/// <summary>
		/// Read on every error-detected event, so assigning a different handler changes where later
		/// errors are shown.
		/// </summary>
		public InstrumentErrorDetectedNotificationHandler InstrumentErrorDetectedNotificationHandler { get => _instrumentErrorDetectedNotificationHandler; set => _instrumentErrorDetectedNotificationHandler = value; }

		#region IDisposable

		private bool _disposed;

		/// <summary>
		/// Calls Dispose(false), which only sets _disposed; event detachment happens only through
		/// an explicit Dispose.
		/// </summary>
		~NotificationHandler()
		{
			Dispose(false);
		}

		public void Dispose()
		{
			Dispose(true);
			// Cleanup is already done, so the finalizer is not needed.
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// _disposed makes a second call do nothing. Unsubscription happens only when disposing is
		/// true, following the standard pattern in which the finalizer path leaves other managed
		/// objects alone.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (!_disposed)
			{
				if (disposing)
				{
					RemoveControlSoftwareEventListeners();
				}

				_disposed = true;
			}
		}

		#endregion
	}
}
