/*
 * Receives raw instrument cycle event strings and parses them. It patches inject-related events
 * with an inject id and command index, then forwards them to a client event dispatcher and to the
 * active cycle's curves. StartCycle builds a batch of time-zero events (start stamp, frequency,
 * hotel data, temperatures, rack loads, buffer, flow path, flow rate) and holds it as pending.
 * Incoming time-zero events merge into that batch, and the first later event releases it in one
 * call. Outside a cycle, only buffer-used events are kept, to be added to the next start batch.
 * EndCycle flushes any pending batch, logs a final optics temperature and clears the cycle state.
 * All entry points share state under lock(this).
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Solrato.Platform20.Control.MethodRun.EventArgs;
using Solrato.Platform20.Control.MethodRun.Exceptions;
using Solrato.Platform20.Control.MethodRun.Instrument;
using Solrato.Platform20.Control.MethodRun.RackHandling;

namespace Solrato.Platform20.Control.MethodRun.DataProcessing
{
	internal class CycleEventManager : ICycleEventManager
	{
		private const int CycleStart = 10;
		private const int OpticsTemp = 13;
		private const int OpticsTargetTemp = 14;
		private const int OpticsTempTimeout = 17;
		private const int DataCollectionFrequency = 18;
		private const int WriteFlowPath = 27;
		private const int Flowrate = 28;
		private const int InjectStarted = 33;
		private const int PrepareInject = 34;
		private const int InjectInterrupted = 35;
		private const int InjectEnded = 37;
		private const int RackLoadedOnTray = 60;
		private const int RackLoadedOffTray = 61;
		private const int InjectIdField = 84;
		private const int TrayTargetTemp = 85;
		private const int BufferUsed = 93;
		private const int TrayTemp = 94;
		private const int RackLoadHotel = 114;
		private const int ShelfSelectionStarted = 116;
		private const int HotelRowLoadTime = 118;
		private const int HotelTrayLoadTime = 119;
		private const int CommandNameField = 124;
		private const int DataCollectionFrequencyChange = 128;
		private const int AmbientTemp = 129;
		private const int PauseInjectStart = 131;
		private const int PauseInjectEnd = 132;
		private const int WashInjectStart = 133;
		private const int WashInjectEnd = 134;
		private const int IncubateInjectStart = 135;
		private const int IncubateInjectEnd = 136;
		private const int DepositInjectStart = 137;
		private const int DepositInjectEnd = 138;

		/// <summary>
		/// Captures a "c"-tagged parameter at the start of the string or after a semicolon, up to
		/// the next semicolon. For example, "f20;c1,2" yields "1,2" in group 2, and IgnoreCase also
		/// accepts "C".
		/// </summary>
		private static readonly Regex ExtractFlowPathEventArgumentRegex = new Regex(@"(;|^)c([^;]+)", RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline | RegexOptions.CultureInvariant);
		private CycleProcessor _cycle;
		private RackManager _rackManager;
		/// <summary>
		/// This sentinel makes the first flow-rate comparison differ; StartCycle overwrites it with
		/// the starting flow.
		/// </summary>
		private float _lastLoggedFlowRate = -123456789f;
		private string _lastLoggedFlowPath = "";
		private MethodRunManager _runManager;
		private IClientEventDispatcher _clientEventDispatcher;
		private InjectionStopManager _injectionStopManager;
		private InjectTypeQueue _pendingInjectTypes = new InjectTypeQueue();
		/// <summary>
		/// This is non-null from StartCycle until the first event with a nonzero time, or until
		/// EndCycle. While it is set, incoming events are collected here instead of being
		/// dispatched.
		/// </summary>
		private List<CycleEvent> _pendingStartEvents;
		/// <summary>
		/// Holds a buffer-used event received between cycles. The next StartCycle consumes it, and
		/// EndCycle clears it.
		/// </summary>
		private CycleEvent _pendingUseBufferEvent;

		public CycleEventManager(MethodRunManager methodRun)
		{
			_runManager = methodRun;
			_clientEventDispatcher = methodRun;
			_injectionStopManager = methodRun.InjectionStopper;
		}

		public int? CurrentTrayIndex { get; set; }

		public event EventHandler<InternalCycleEventAddedEventArgs> CycleEventAdded;

		/// <summary>
		/// The field is read once, so the null check and the call see the same cycle.
		/// CycleEventAdded is raised even when no cycle is set.
		/// </summary>
		internal void RelayEventToInternalListners(CycleEvent cycleEvent)
		{
			var cycle = _cycle;
			cycle?.RelayEventToCurves(cycleEvent);
			CycleEventAdded?.Invoke(this, new InternalCycleEventAddedEventArgs(cycleEvent));
		}

		/// <summary>
		/// Returns "" when the argument has no "c" tag.
		/// </summary>
		internal static string GetFlowPathFromEventArgument(string eventArgument)
		{
			Match m = ExtractFlowPathEventArgumentRegex.Match(eventArgument);
			if (m.Success)
			{
				string path = m.Groups[2].Value;
				return path;
			}
			return "";
		}

		/// <summary>
		/// Flow-path events to the current path (compared ignoring case) are dropped before any
		/// routing, including during the start phase.
		/// </summary>
		internal void AddEvent(CycleEvent cycleEvent)
		{
			if (cycleEvent.EventId == WriteFlowPath)
			{
				string path = GetFlowPathFromEventArgument(cycleEvent.Parameters);
				if (path.Equals(_lastLoggedFlowPath, StringComparison.OrdinalIgnoreCase))
				{
					// Ignore flow events if they're to the same flowpath we are currently on...
					return;
				}
				_lastLoggedFlowPath = path;
			}

			if (_pendingStartEvents != null)
			{
				HandleInitialEvents(cycleEvent);
				return;
			}

			// A single event is sent as a one-element array, the same shape AddEvents uses for
			// batches.
			var l = new List<CycleEvent>();
			l.Add(cycleEvent);
			_clientEventDispatcher.FireOrCacheEventFromCycle(new CycleEventAddedEventArgs(l.ToArray()));

			RelayEventToInternalListners(cycleEvent);
		}

		/// <summary>
		/// The key is event id plus time. A second time-zero event with the same id replaces the
		/// first in place, keeping list order. For example, a time-zero Flowrate event from the
		/// instrument replaces StartCycle's own Flowrate entry.
		/// </summary>
		internal static void AddOrReplaceStartEvent(List<CycleEvent> events, CycleEvent cycleEvent)
		{
			int index = events.FindIndex(f => f.EventId == cycleEvent.EventId && f.TimeInMilliseconds == cycleEvent.TimeInMilliseconds);

			if (index == -1)
			{
				events.Add(cycleEvent);
			}
			else
			{
				events.RemoveAt(index);
				events.Insert(index, cycleEvent);
			}
		}

		/// <summary>
		/// Time-zero events only merge into the start batch. The first later event is appended,
		/// unless it is a frequency change, which is dropped outright. The whole batch is then
		/// dispatched and the start phase ends.
		/// </summary>
		private void HandleInitialEvents(CycleEvent cycleEvent)
		{
			if (cycleEvent.TimeInMilliseconds == 0)
			{
				AddOrReplaceStartEvent(_pendingStartEvents, cycleEvent);
				return;
			}

			// data collection frequency is irrelevant
			if (cycleEvent.EventId != DataCollectionFrequencyChange)
			{
				_pendingStartEvents.Add(cycleEvent);
			}

			AddEvents(_pendingStartEvents);
			_pendingStartEvents = null;
		}

		/// <summary>
		/// The whole list goes to the dispatcher in one call. Per-event relaying to curves and to
		/// CycleEventAdded happens only while a cycle is set.
		/// </summary>
		internal void AddEvents(List<CycleEvent> cycleEvents)
		{
			_clientEventDispatcher.FireOrCacheEventFromCycle(new CycleEventAddedEventArgs(cycleEvents.ToArray()));

			if (_cycle != null)
			{
				foreach (var cycleEvent in cycleEvents)
				{
					RelayEventToInternalListners(cycleEvent);
				}
			}
		}

		/// <summary>
		/// Semicolons and commas in the user-defined id are escaped so they cannot split the
		/// parameter list. For example, name "R1" with id "a;b,c" gives "xR1;xa%s%b%c%c". A null
		/// tray index reads tray 0.
		/// </summary>
		private static string CreateRackCycleEventParameters(RackManager rackManager, int? trayIndex, int rackPosition)
		{
			var sb = new StringBuilder("x"); // signifies start of rack name string
			sb.Append(rackManager.GetRackName(trayIndex ?? 0, rackPosition));
			string userDefinedRackId = rackManager.GetUserDefinedRackId(trayIndex ?? 0, rackPosition);
			if (!string.IsNullOrWhiteSpace(userDefinedRackId))
			{
				sb.Append(";x"); // signifies start of rack user defined Id string
				userDefinedRackId = userDefinedRackId.Replace(";", "%s%");
				userDefinedRackId = userDefinedRackId.Replace(",", "%c%");
				sb.Append(userDefinedRackId);
			}
			return sb.ToString();
		}

		/// <summary>
		/// A null rackManager throws before any state changes. Every event built here has time 0,
		/// so later time-zero events from the instrument can replace entries through
		/// AddOrReplaceStartEvent.
		/// </summary>
		public void StartCycle(CycleProcessor cycle, RackManager rackManager, int hotelShelfCount, int? trayIndex, float? flowRate, string bufferName)
		{
			lock (this)
			{
				_rackManager = rackManager ?? throw new ArgumentNullException(nameof(rackManager));
				_cycle = cycle;
				CurrentTrayIndex = trayIndex;
				_pendingInjectTypes = new InjectTypeQueue();

				// Start of new cycle -- create an initial list of events...
				var l = new List<CycleEvent>();
				// The start stamp is the local time as an OLE Automation date, tagged "d".
				l.Add(new CycleEvent(0, CycleStart, "d" + DateTime.Now.ToOADate().ToString(NumberFormatInfo.InvariantInfo)));
				double freq = cycle.DataCollectionFrequency;
				// The frequency is logged only when it differs from zero by more than 0.0001.
				if (Math.Abs(freq) > 0.0001)
				{
					l.Add(new CycleEvent(0, DataCollectionFrequency, "z" + freq.ToString(NumberFormatInfo.InvariantInfo)));
				}

				InstrumentStatusManager status = _runManager.InstrumentStatus;
				GenerateHotelEvents(l, rackManager.HotelHandler);

				// Add in initial temperature readings
				float tempOptics = status.TempOptics;
				l.Add(new CycleEvent(0, OpticsTemp, "t" + tempOptics.ToString(NumberFormatInfo.InvariantInfo)));
				if (!status.IsTempOpticsStable)
				{
					// Target temperature only logged if not stable...
					tempOptics = status.TempOpticsTarget;
					l.Add(new CycleEvent(0, OpticsTargetTemp, "t" + tempOptics.ToString(NumberFormatInfo.InvariantInfo)));
					l.Add(new CycleEvent(0, OpticsTempTimeout));
				}

				float value = status.TempTray;
				// Tray temperature is logged only when positive. The target is logged only when
				// positive and at least 1 degree from the reading: a reading of 20.4 against a
				// target of 25 logs it, and 24.5 against 25 does not.
				if (value > 0)
				{
					l.Add(new CycleEvent(0, TrayTemp, "t" + value.ToString(NumberFormatInfo.InvariantInfo)));
				}
				value = status.TempTrayTarget;
				if (value > 0 && Math.Abs(status.TempTray - status.TempTrayTarget) >= 1f)
				{
					l.Add(new CycleEvent(0, TrayTargetTemp, "t" + value.ToString(NumberFormatInfo.InvariantInfo)));
				}
				value = status.TempAmbient;
				l.Add(new CycleEvent(0, AmbientTemp, "t" + value.ToString(NumberFormatInfo.InvariantInfo)));

				// For a hotel tray, this logs the tray's hotel position with the shelf count, then
				// a rack load event for each used rack position, 1 and 2.
				if (rackManager.UseHotel && trayIndex != null)
				{
					MethodRackTray tray = rackManager.Trays[trayIndex.Value];
					// Load tray from hotel event
					l.Add(new CycleEvent(0, RackLoadHotel, FormattableString.Invariant($"h{tray.TrayPositionInHotel};*{hotelShelfCount}")));
					if (rackManager.IsRackAtPositionUsed(trayIndex.Value, 1))
					{
						l.Add(new CycleEvent(0, RackLoadedOnTray, CreateRackCycleEventParameters(rackManager, trayIndex, 1)));
					}

					if (rackManager.IsRackAtPositionUsed(trayIndex.Value, 2))
					{
						l.Add(new CycleEvent(0, RackLoadedOffTray, CreateRackCycleEventParameters(rackManager, trayIndex, 2)));
					}
				}

				// A use buffer event may have occurred before the start cycle was
				// received.  In that case, re-inject the event after the method started...
				if (_pendingUseBufferEvent != null)
				{
					l.Add(_pendingUseBufferEvent);
					_pendingUseBufferEvent = null;
				}
				else
				{
					CycleEvent useBuffEvent = CreateUsedBufferCycleEvent(status, bufferName);
					if (useBuffEvent != null)
					{
						l.Add(useBuffEvent);
					}
				}

				string path = status.FlowPath;
				l.Add(new CycleEvent(0, WriteFlowPath, "c" + path.Trim()));
				_lastLoggedFlowPath = path;

				// An explicit flowRate overrides the instrument reading. Storing it as the last
				// logged rate makes a later Flowrate event at the same rate get dropped.
				float flow = flowRate == null ? status.Flow : (float)flowRate;
				_lastLoggedFlowRate = flow;
				l.Add(new CycleEvent(0, Flowrate, "f" + flow.ToString(NumberFormatInfo.InvariantInfo)));

				// Setting the pending list starts the start phase that HandleInitialEvents ends.
				_pendingStartEvents = l;
				_runManager.InstrumentStatus.StatusChanged += InstrumentStatus_StatusChanged;
			}
		}

		/// <summary>
		/// Returns null when there is no buffer name and no buffer selector. Otherwise it gives "b"
		/// plus the selector position (empty without a selector), followed by ";x" and the quoted
		/// name when a name is given.
		/// </summary>
		private static CycleEvent CreateUsedBufferCycleEvent(InstrumentStatusManager status, string bufferName)
		{
			if (string.IsNullOrWhiteSpace(bufferName) && !status.IsBufferSelectorAvailable)
			{
				return null;
			}

			string position = status.IsBufferSelectorAvailable ? status.BufferPosition : "";
			string parameters = FormattableString.Invariant($"b{position}");
			if (!string.IsNullOrWhiteSpace(bufferName))
			{
				parameters += FormattableString.Invariant($";x{CycleEvent.QuoteTextParameter(bufferName)}");
			}
			return new CycleEvent(0, BufferUsed, parameters);
		}

		private static void GenerateHotelEvents(List<CycleEvent> events, IMethodHotelHandler hotelHandler)
		{
			if (!hotelHandler.IsEnabled)
			{
				return;
			}

			HotelCycleEventData hotelEvents = hotelHandler.GetCycleStartCycleEventData();

			// Door time is floored to whole seconds. Row load time is logged whenever the door was
			// opened at least once, even at 0 s, while tray swap pause time needs at least 1 s.
			int value = (int)Math.Floor(hotelEvents.AccumulatedOpenDoorTime.TotalSeconds);
			if (hotelEvents.OpenDoorCount > 0)
			{
				events.Add(new CycleEvent(0, HotelRowLoadTime, string.Format(CultureInfo.InvariantCulture, "s{0}", value)));
			}

			value = (int)Math.Floor(hotelEvents.AccumulatedTraySwapPauseTime.TotalSeconds);
			if (value > 0)
			{
				events.Add(new CycleEvent(0, HotelTrayLoadTime, string.Format(CultureInfo.InvariantCulture, "s{0}", value)));
			}

			if (hotelEvents.IsDoorOpen)
			{
				events.Add(new CycleEvent(0, ShelfSelectionStarted));
			}
		}

		/// <summary>
		/// This does nothing when no cycle is active. Pending start events are flushed first, so a
		/// cycle that ended before any nonzero-time event still records its start batch.
		/// </summary>
		public void EndCycle(RackManager rackManager)
		{
			lock (this)
			{
				if (_cycle == null)
				{
					return;
				}

				_runManager.InstrumentStatus.StatusChanged -= InstrumentStatus_StatusChanged;

				// If cycle has not run to completion, Cycle start event is in pending events queue... 
				// if that's still there, log it here, otherwise the start event will be missing from a cycle that didn't complete...
				if (_pendingStartEvents != null)
				{
					AddEvents(_pendingStartEvents);
					_pendingStartEvents = null;
				}

				var l = new List<CycleEvent>();

				// Finish off the cycle, logging temperature of optics...
				float tempOptics = _runManager.InstrumentStatus.TempOptics;
				l.Add(new CycleEvent(CurrentTimeInMilliseconds, OpticsTemp, "t" + tempOptics.ToString(NumberFormatInfo.InvariantInfo)));

				AddEvents(l);

				IMethodHotelHandler hotelHandler = rackManager.HotelHandler;
				if (hotelHandler.IsEnabled)
				{
					hotelHandler.ResetCycleEventData();
				}

				// With _cycle cleared, later event strings go to HandleOutOfCyleEvent.
				_cycle = null;
				_rackManager = null;
				CurrentTrayIndex = null;
				_pendingUseBufferEvent = null;
			}
		}

		private int CurrentTimeInMilliseconds
		{
			get
			{
				var cycle = _cycle;
				if (cycle == null)
				{
					return -1;
				}
				else
				{
					// Converts cycle seconds to truncated milliseconds: 12.3456 s becomes 12345.
					// The result is -1 with no cycle.
					return (int)(cycle.CurrentTime*1000.0f);
				}
			}
		}

		private void InstrumentStatus_StatusChanged(object sender, StatusChangedEventArgs e)
		{
		}

		/// <summary>
		/// The id is queued for the next InjectStarted event, with underscores turned into spaces.
		/// A missing 'i' tag is reported to the run manager rather than thrown, and nothing is
		/// queued.
		/// </summary>
		private void HandleInjectIdCycleEvent(CycleEvent cycleEvent)
		{
			if (!cycleEvent.TryGetTaggedParameter('i', out string injectId))
			{
				_runManager.OnUnhandledException(new CycleEventArgumentException("InjectId cycle event without required 'i' tag, Event: " + cycleEvent));
				return;
			}

			injectId = injectId.Replace('_', ' ');
			_pendingInjectTypes.Enqueue(injectId);
		}

		/// <summary>
		/// A missing 'x' tag shows an empty command name.
		/// </summary>
		private void HandleCommandNameCycleEvent(CycleEvent cycleEvent)
		{
			if (!cycleEvent.TryGetTaggedParameter('x', out string commandName))
			{
				commandName = "";
			}
			_injectionStopManager?.ShowCommandName(commandName);
		}

		/// <summary>
		/// Re-entering the lock is allowed because Monitor locks are re-entrant, and this is called
		/// inside OnCycleEvent's lock. It returns false when the new rate is within 0.0001 of the
		/// last logged one. Events without a flow value pass through.
		/// </summary>
		private bool PreprocessAndCheckFlowEvent(CycleEvent cycleEvent)
		{
			lock (this)
			{
				if (cycleEvent.TryGetFlow(out float newFlow))
				{
					if (Math.Abs(newFlow - _lastLoggedFlowRate) < 0.0001)
					{
						// Ignore event if it's to the same flow rate we are currently on...
						return false;
					}
					_lastLoggedFlowRate = newFlow;
				}
				return true;
			}
		}

		/// <summary>
		/// Every string is parsed, but only a buffer-used event is kept, with its time reset, for
		/// StartCycle to add to the next start batch.
		/// </summary>
		internal void HandleOutOfCyleEvent(string eventString)
		{
			var cevent = new CycleEvent(eventString);
			cevent.ResetEventTime();
			if (cevent.EventId == BufferUsed)
			{
				_pendingUseBufferEvent = cevent;
			}
		}

		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
		internal void OnCycleEvent(string eventString)
		{
			lock (this)
			{
				try
				{
					if (_cycle == null)
					{
						HandleOutOfCyleEvent(eventString);
						return;
					}

					if (_rackManager == null)
					{
						throw new RuntimeException("_rackManager is null");
					}

					if (eventString.StartsWith("F-1;", StringComparison.CurrentCultureIgnoreCase))
					{
						// Tube rack unloaded, write out EventID 0 instead...
						eventString = "F0;" + eventString.Substring(4);
					}

					var evt = new CycleEvent(eventString);
					// On a hotel run, rack positions in the event are remapped using the current
					// tray index.
					if (_rackManager != null && _rackManager.UseHotel)
					{
						if (CurrentTrayIndex != null)
						{
							evt.UpdateRackPositionsWithTrayIndex(_rackManager, CurrentTrayIndex.Value);
						}
					}

					switch (evt.EventId)
					{
						case Flowrate:
							// Exit now if this event is to the same flow rate as what we're currently at...
							if (!PreprocessAndCheckFlowEvent(evt))
							{
								return;
							}
							break;
						// Each start takes the next queued inject id and may get null when the
						// queue is empty. Its command index comes from the queue after that
						// dequeue.
						case InjectStarted:
							// Patch start event & always inject the inject ID
							_cycle.NumberOfInjections += 1;
							string id = _pendingInjectTypes.Dequeue();
							evt.AddInjectIdIfNotNull(id);
							evt.InjectionIndex = _pendingInjectTypes.CurrentInjectCommandIndex;
							_injectionStopManager?.InjectionStarted(id);
							break;
						// These events carry the id that the most recent InjectStarted dequeued.
						case PrepareInject:
						case InjectInterrupted:
						case InjectEnded:
							// Patch end event & always inject the inject ID of the current inject
							evt.AddInjectIdIfNotNull(_pendingInjectTypes.CurrentInjectType);
							evt.InjectionIndex = _pendingInjectTypes.CurrentInjectCommandIndex;
							if (evt.EventId == InjectEnded)
							{
								_injectionStopManager?.InjectionEnded();
							}
							break;
						// Id and command-name events only update state and are never dispatched.
						case InjectIdField:
							HandleInjectIdCycleEvent(evt);
							return;
						case CommandNameField:
							HandleCommandNameCycleEvent(evt);
							return;
						// These events get a fixed id by event id, and the index the next inject
						// start would use when ids are queued but not yet taken.
						case PauseInjectStart:
						case PauseInjectEnd:
						case WashInjectStart:
						case WashInjectEnd:
						case IncubateInjectStart:
						case IncubateInjectEnd:
						case DepositInjectStart:
						case DepositInjectEnd:
							evt.AddInjectIdIfNotNull(InjectIdFromCycleEvent(evt.EventId));
							evt.InjectionIndex = _pendingInjectTypes.PreparedInjectCommandIndex;
							break;
					}
					AddEvent(evt);
				}
				catch (Exception ex)
				{
					_runManager.OnUnhandledException(ex);
				}
			}
		}

		/// <summary>
		/// Any id other than the eight listed here throws ArgumentException.
		/// </summary>
		internal static string InjectIdFromCycleEvent(int eventId)
		{
			switch (eventId)
			{
				case PauseInjectStart:    // Intended Fall-through
				case PauseInjectEnd:
					return "IaE_Transfer";
				case WashInjectStart:     // Intended Fall-through
				case WashInjectEnd:
					return "IaE_Wash";
				case IncubateInjectStart: // Intended Fall-through
				case IncubateInjectEnd:
					return "IaE_Incubate";
				case DepositInjectStart:  // Intended Fall-through
				case DepositInjectEnd:
					return "IaE_Deposit";
				default:
					throw new ArgumentException($@"Invalid event id: {eventId}", nameof(eventId));
			}
		}
		/// <summary>
		/// Groups inject ids into batches, and each batch gets one command index. The first Enqueue
		/// after a Dequeue clears leftovers and starts a new batch.
		/// </summary>
		internal class InjectTypeQueue
		{
			private Queue<string> _queue = new Queue<string>();

			/// <summary>
			/// True once the current batch has been dequeued from. It starts true, so the first
			/// Enqueue opens a fresh batch.
			/// </summary>
			private bool _hasBeenUsed = true;

			public string CurrentInjectType { get; private set; }

			public int CurrentInjectCommandIndex { get; private set; }

			/// <summary>
			/// Trace: with index 1 and a new batch enqueued but not yet dequeued, this returns 2,
			/// the index the next Dequeue assigns. After that Dequeue it returns 2.
			/// </summary>
			public int PreparedInjectCommandIndex
			{
				get
				{
					if (_hasBeenUsed)
					{
						// Prepare inject commands are logged after the associated inject command
						return CurrentInjectCommandIndex;
					}
					else
					{
						// But sometimes for intra run routines inject prepare is logged before inject
						return CurrentInjectCommandIndex + 1;
					}
				}
			}

			public void Enqueue(string injectType)
			{
				if (_hasBeenUsed)
				{
					_queue.Clear();
					_hasBeenUsed = false;
				}
				_queue.Enqueue(injectType);
			}

			/// <summary>
			/// Trace from index 0: Enqueue "A" and "B", then Dequeue gives "A" and index 1. Dequeue
			/// again gives "B" and index stays 1. A third Dequeue finds the queue empty, returns
			/// null and raises the index to 2, so an inject start with no queued id still gets its
			/// own index.
			/// </summary>
			public string Dequeue()
			{
				if (!_hasBeenUsed)
				{
					CurrentInjectCommandIndex++;
				}
				_hasBeenUsed = true;

				if (_queue.Count == 0)
				{
					CurrentInjectType = null;
					CurrentInjectCommandIndex++;
					return null;
				}

				CurrentInjectType = _queue.Dequeue();
				return CurrentInjectType;
			}
		}
	}
}
