/*
 * Turns the instrument's text lines of curve data for one curve into curve points, passes them to
 * the client event dispatcher, and computes report points and injection bookkeeping from cycle
 * events. Initialize reads the begin packet and gets a sensorgram filter and a time aligner from
 * the cycle processor. It queues the start event, then pulls in the report points, injection data
 * and cycle events that are already pending. AddCurveData parses each line and runs sensorgram
 * data through the aligner and filter. On the first data it fires the start event, then appends
 * the points and retries any waiting report points. FinishWork flushes the aligner and filter and
 * fires the final events. Initialize must run before AddCurveData and FinishWork, because they use
 * the filter and aligner it creates.
 */
#define CODE_ANALYSIS

using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using Solrato.Platform20.Common;
using Solrato.Platform20.Common.CurveMath;
using Solrato.Platform20.Common.Logging;
using Solrato.Platform20.Control.MethodRun.Metadata;
using Solrato.Platform20.Control.MethodRun.Commands;
using Solrato.Platform20.Control.MethodRun.EventArgs;
using Solrato.Platform20.Control.MethodRun.Exceptions;
using Solrato.Platform20.Control.MethodRun.Instrument;
using Solrato.Platform20.Control.MethodRun.SignalProcessing;

namespace Solrato.Platform20.Control.MethodRun.DataProcessing
{
	class CurveProcessor
	{
		#region Member variables

		private readonly ILogger _logger;
		
		/// <summary>
		/// Private clones of report points that wait for enough curve data. The list is re-sorted
		/// on every add, and calculation only ever looks at index 0, so one point that is not ready
		/// holds back every point behind it.
		/// </summary>
		private readonly List<PendingReportPoint> _pendingReportPoints = new List<PendingReportPoint>();

		/// <summary>
		/// For XY curves this is the largest x seen so far; for the other curve types it is the x
		/// of the last parsed point. FinishWork passes it on as the end time for pending injection
		/// data.
		/// </summary>
		private float _currentTime;
		private readonly int _curveId;
		/// <summary>
		/// Stays null until the first report point is calculated, whose own absolute response then
		/// becomes the baseline. After that it changes only when a baseline report point is
		/// calculated.
		/// </summary>
		private double? _baselineResponse;

		private readonly ICycleProcessor _cycleProcessor;

		private bool _isXyCurve;

		#endregion
		#region Protected member variables

		private readonly IClientEventDispatcher _clientEventDispatcher;

		private Curve _curve = new Curve();
		private readonly IInstrumentStatus _instrumentStatus;
		private readonly ICommandManagerInternals _commandManager;
		private readonly RackManager _rackManager;
		protected InjectionDataManager InjectionDataManager;
		/// <summary>
		/// Counts the points parsed over all AddCurveData calls and never resets. The x of an
		/// equidistant or sensorgram point is index * _xDeltaInstrument + _instrumentXOffset; for
		/// example, offset 2, delta 0.5 and index 4 give x = 4.
		/// </summary>
		private int _curvePointIndex;
		/// <summary>
		/// Keeps the begin packet's offset and delta, which the parsers use, even after the filter
		/// has changed XDelta and FiltrationXOffset to resampled values.
		/// </summary>
		private float _instrumentXOffset;
		private float _xDeltaInstrument = 1;
		private readonly ClientDataSlot _clientCurveDataSlot = new ClientDataSlot();

		private SensorgramFilterForCurve _sensorgramFilter;
		private ISensorgramTimeAlignerForCurve _sensorgramTimeAligner;
		/// <summary>
		/// Held back until the first data is added, so the client gets the start event just before
		/// the first data event.
		/// </summary>
		private CurveStartedEventArgs _pendingStartArgs;
		/// <summary>
		/// The last data event sent; new points are appended to it for as long as it accepts them,
		/// instead of firing a new event.
		/// </summary>
		private CurveDataAddedEventArgs _lastCurveDataAddedArgs;

		public ClientEventDelayBuffer ClientEventDelayBuffer;

		#endregion

		#region Properties

		public int CurveId => _curveId;

		public int FlowChannel => _curve.FlowChannel;

		public int FlowCell => _curve.Flowcell;

		public bool IsIfcDependent() => _curve.IsIfcDependent();

		public bool IsCurveFlowCellInUse { get; private set; } = false;

		public virtual bool IsInjectionDataDependent() => _curve.IsSensorgram && IsIfcDependent();

		public bool IsSensorgram => _curve.IsSensorgram;

		public int CurveCommandIndex { get; protected set; } = -1;

		public virtual bool IsReferenceCurve => false;

		public bool IsDipCurveCommand { get; private set; }

		public MethodRunWarnings Warnings { get; set; } = MethodRunWarnings.None;

		public Curve Curve
		{
			get => _curve;
			protected set => _curve = value;
		}

		internal ClientDataSlot ClientCurveDataSlot => _clientCurveDataSlot;

		/// <summary>
		/// Equals the begin packet offset, or the filter's offset in seconds when the filter is
		/// enabled.
		/// </summary>
		internal float FiltrationXOffset { get; private set; }

		/// <summary>
		/// Spacing in seconds that is reported to the client: the packet value, the filter's
		/// resampled spacing, or NaN for XY curves.
		/// </summary>
		internal float XDelta { get; private set; }

		public bool IsCurveHidden { get; private set; }

		public float CurrentTime
		{
			get => _currentTime;
			protected set => _currentTime = value;
		}

		#endregion

		internal CurveProcessor(
			int curveId,
			IClientEventDispatcher eventDispatcher,
			ICommandManagerInternals commandManager,
			RackManager rackManager,
			IInstrumentStatus instrumentStatus,
			ICycleProcessor cycleProcessor)
		{
			_logger = LogManager.GetLogger<CurveProcessor>(this);
			_curveId = curveId;
			_cycleProcessor = cycleProcessor;
			_rackManager = rackManager;
			_clientEventDispatcher = eventDispatcher;
			ClientEventDelayBuffer = new ClientEventDelayBuffer(eventDispatcher, true);
			_instrumentStatus = instrumentStatus;
			_commandManager = commandManager;
			// The temperature check is repeated in FinishWork, and a temperature-unstable cycle
			// event sets the same flag.
			if (!_instrumentStatus.IsTempOpticsStable)
			{
				Warnings |= MethodRunWarnings.UnstableTemp;
			}
			XDelta = 1.0f;
			IsCurveHidden = false;
		}

		/// <summary>
		/// Takes the dispatcher, command manager, rack manager and instrument status from the run
		/// manager.
		/// </summary>
		public CurveProcessor(
			int curveId,
			MethodRunManager runManager,
			ICycleProcessor cycleProcessor)
			: this(
			curveId,
			runManager,
			runManager.CommandManager,
			runManager.InternalRackManager,
			runManager.InstrumentStatus,
			cycleProcessor)
		{
		}

		#region Curve start handling
		internal event EventHandler<InternalRawDataAddedEventArgs> RawDataAdded;

		/// <summary>
		/// Resets the curve and copies the packet's spacing, offset, XY flag, command index and
		/// hidden flag before CurveProperties is read. Only curve metadata that passes
		/// IsIntendedForCurve goes into the start event.
		/// </summary>
		public void Initialize(CurveBeginPacket beginPacket, List<TaggedMetadata> unfilteredCurveMetaDataList)
		{
			_curve.ClearContent();
			_instrumentXOffset = beginPacket.XOffset;
			FiltrationXOffset = beginPacket.XOffset;
			XDelta = beginPacket.XDelta;
			_xDeltaInstrument = beginPacket.XDelta;
			_isXyCurve = beginPacket.IsXyCurve;
			CurveCommandIndex = beginPacket.CurveCommandIndex;
			IsCurveHidden = beginPacket.HideCurve;

			var curveProperties = new CurveProperties(_commandManager, beginPacket);

			IsDipCurveCommand = curveProperties.IsDipCurve;
			_curve.Name = curveProperties.Name;
			_curve.IsDipWarningsIncluded = beginPacket.IsDipWarningsIncluded;
			_curve.FlowChannel = curveProperties.Channel;
			_curve.Flowcell = curveProperties.FlowCell;
			_curve.DiodeRow = curveProperties.DiodeRow;
			if (curveProperties.CurveType == CurveType.Sensorgram)
			{
				_curve.IsSensorgram = true;
			}
			_curve.ClientCurveTag = _clientCurveDataSlot;

			CurveStartedEventArgs startArgs = new CurveStartedEventArgs(
				ClientCurveDataSlot,
				beginPacket,
				curveProperties,
				ExtractCurveRelatedMetaData(_curve, unfilteredCurveMetaDataList));

			FinishCurveInitialization(startArgs);
		}

		private void SetFlow(int timeForChangeMillis, float flowRate)
		{
			_curve.SetFlow(timeForChangeMillis, flowRate, 6f);
		}

		/// <summary>
		/// Order matters here: the filter is set up first, so the aligner is built with the x
		/// offset the filter produced. The XY NaN is applied after both, and the pending data is
		/// fetched only once the curve has started.
		/// </summary>
		protected void FinishCurveInitialization(CurveStartedEventArgs startArgs)
		{
			if (_curve.IsSensorgram)
			{
				_curve.InitializeTimeCorrection(_cycleProcessor.Ifc);
			}

			bool isDipwarningsIncluded = _curve.IsSensorgram && _curve.IsDipWarningsIncluded;

			_sensorgramFilter = _cycleProcessor.CreateSensorgramFilterForCurve(isDipwarningsIncluded, _curve.Name);

			// A negative instrument flow is clamped to zero before it becomes the curve's starting
			// flow at time 0.
			float flow = _instrumentStatus.Flow > 0.0f ? _instrumentStatus.Flow : 0.0f;
			SetFlow(0, flow);

			if (_sensorgramFilter.Enabled)
			{
				// The filter works in whole milliseconds, so a delta of 0.1 s becomes 100. A
				// resampled delta of 200 then comes back as 0.2 s.
				_sensorgramFilter.SetDataCollection((int)(XDelta * 1000.0f));

				XDelta = _sensorgramFilter.ResampledToDeltaX / 1000.0f;
				FiltrationXOffset = _sensorgramFilter.FiltrationXOffset / 1000.0f;
				startArgs.XOffset = FiltrationXOffset;
			}

			_sensorgramTimeAligner = _cycleProcessor.CreateSensorgramTimeAlignerForCurve(isDipwarningsIncluded, _curve, startArgs.XOffset, _xDeltaInstrument, _curve.Name);
			startArgs.IsTimeCorrected = _sensorgramTimeAligner.Enabled;

			if (startArgs.IsXYCurve)
			{
				// XY points have no fixed spacing, so any delta from the packet or the filter is
				// replaced.
				XDelta = float.NaN;
			}
			startArgs.XDelta = XDelta;
			_curve.DeltaX = XDelta;

			_pendingStartArgs = startArgs;

			// Started with the aligner's Enabled flag, so the curve knows whether time alignment
			// takes place.
			_curve.Start(_sensorgramTimeAligner.Enabled);


			// Runs last, so that report points, injection data and cycle events which arrived
			// before this curve began are applied to a started curve with its filter and aligner
			// already in place.
			FetchAllPendingCycleData();
		}

		#endregion

		private void FetchAllPendingCycleData()
		{
			FetchPendingReportPoints();
			FetchPendingInjectionData();
			FetchPendingCycleEvents();
		}

		private void FetchPendingReportPoints()
		{
			// Only points the cycle processor reports as valid for this curve's command index are
			// taken; each goes through AddReportPoint like a point that arrives later.
			foreach (PendingReportPoint rpoint in _cycleProcessor.GetValidReportPointsForCurve(CurveCommandIndex))
			{
				AddReportPoint(rpoint);
			}
		}

		private void FetchPendingCycleEvents()
		{
			if (!IsIfcDependent())
			{
				return;
			}

			foreach (CycleEvent evt in _cycleProcessor.GetPendingCycleEvents())
			{
				AddCycleEvent(evt);
			}
		}

		private void FetchPendingInjectionData()
		{
			if (!IsInjectionDataDependent())
			{
				return;
			}
			// The injection manager builds its own corrected curve only when the curve is not
			// time-corrected at root level. It is created only for curves that depend on injection
			// data, so it stays null for the rest.
			bool generateCorrectedCurve = !_curve.IsTimeCorrectedAtRootLevel;
			InjectionDataManager = new InjectionDataManager(
				generateCorrectedCurve,
				ClientEventDelayBuffer, 
				_rackManager, 
				ClientCurveDataSlot,
				_cycleProcessor.GetPendingInjectionDataForCurve(Curve),
				_cycleProcessor.GetRackPositionsData(),
				FlowChannel - 1);
		}

		#region Curve data

		/// <summary>
		/// Empty updates return early, so no empty data event reaches the client; this also covers
		/// an empty result from the final flush.
		/// </summary>
		public void AddDataToCurveAndInformClient(SensorgramUpdate update)
		{
			if (update.IsEmpty)
			{
				return;
			}

			AddDataToCurveAndInformClient(update.XValues, update.YValues, update.QValues);
		}

		/// <summary>
		/// The client is told first, then the points are appended, then report points are retried,
		/// because the curve's LastX has now moved on.
		/// </summary>
		protected void AddDataToCurveAndInformClient(IReadOnlyList<float> xValues, IReadOnlyList<double> yValues, IReadOnlyList<int> qValues = null)
		{
			OnCurveDataAdded(xValues, yValues, qValues);

			_curve.AddValues(xValues, yValues, qValues);
			CalculateAndRelayPendingReportPoints();
		}

		/// <summary>
		/// Tokens alternate x and y, so "1 10 2 20" gives x [1, 2] and y [10, 20]. An odd count
		/// throws before any token is parsed, and the points are added only after the whole line
		/// has parsed.
		/// </summary>
		private void DoAddXyCurveData(string[] values)
		{
			List<double> yValues = new List<double>();
			List<float> xValues = new List<float>();

			if (values.Length % 2 == 1)
			{
				throw new BadInstrumentDataException("Odd number of values received from XY curve");
			}

			// Step in steps of 2 since we have X and Y for each item in the array
			for (int valueIndex = 0; valueIndex < values.Length; valueIndex += 2)
			{
				float currentX = float.Parse(values[valueIndex], NumberStyles.Float, NumberFormatInfo.InvariantInfo);
				xValues.Add(currentX);
				_currentTime = Math.Max(_currentTime, currentX);
				double response = double.Parse(values[valueIndex + 1], NumberStyles.Float, NumberFormatInfo.InvariantInfo);
				yValues.Add(response);
				_curvePointIndex++;
			}

			AddDataToCurveAndInformClient(xValues, yValues);
		}
		
		/// <summary>
		/// Each token is "response,quality", split at the first comma; "12.5,3" gives response 12.5
		/// and quality 3. The quality is parsed as a byte, so a value above 255 throws
		/// OverflowException, which lands in AddCurveData's general catch and not its
		/// FormatException catch.
		/// </summary>
		private void DoAddSensorgramData(string[] values)
		{
			var responses = new List<double>();
			var times = new List<float>();
			var qualities = new List<int>();

			foreach (string value in values)
			{
				string[] valueAndQuality = value.Split(Common.CommaArray, 2);
				if (valueAndQuality.Length != 2) { throw new BadInstrumentDataException("Bad or missing quality data"); }

				double parsedResponse = double.Parse(valueAndQuality[0], NumberStyles.Float, NumberFormatInfo.InvariantInfo);
				responses.Add(parsedResponse);

				_currentTime = _curvePointIndex * _xDeltaInstrument + _instrumentXOffset;
				times.Add(_currentTime);

				byte quality = byte.Parse(valueAndQuality[1], NumberStyles.Integer, NumberFormatInfo.InvariantInfo);
				qualities.Add(quality);

				_curvePointIndex++;
			}

			SensorgramUpdate data = new SensorgramUpdate(times, responses, qualities);

			// Raw events go out before alignment and again after it, so raw listeners never see
			// filtered data.
			OnRawDataAdded(false , data);

			if (_sensorgramTimeAligner.Enabled)
			{
				data = _sensorgramTimeAligner.AddAndCalculateNewData(data);
				OnRawDataAdded(true, data);
			}

			if (_sensorgramFilter.Enabled)
			{
				data = _sensorgramFilter.Filter(data);
			}

			AddDataToCurveAndInformClient(data);
		}

		/// <summary>
		/// Each token is only a y value, and its x comes from the running point index.
		/// </summary>
		private void DoAddEquidistantCurveData(string[] values)
		{
			var yValues = new List<double>();
			var xValues = new List<float> ();

			foreach (string curvePoint in values)
			{
				double yValue = double.Parse(curvePoint, NumberStyles.Float, NumberFormatInfo.InvariantInfo);
				yValues.Add(yValue);

				_currentTime = _curvePointIndex * _xDeltaInstrument + _instrumentXOffset;
				xValues.Add(_currentTime);

				_curvePointIndex++;
			}

			AddDataToCurveAndInformClient(xValues, yValues);
		}

		[SuppressMessage("Microsoft.Usage", "CA2201:DoNotRaiseReservedExceptionTypes")]
		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Must never crash, the generic exception is logged")]
		internal void AddCurveData(string data)
		{
			try
			{
				string[] values = data.Split(Common.SpaceArray, StringSplitOptions.RemoveEmptyEntries);

				if (_isXyCurve)
				{
					DoAddXyCurveData(values);
				}
				else if (_curve.IsDipWarningsIncluded)
				{
					DoAddSensorgramData(values);
				}
				else
				{
					DoAddEquidistantCurveData(values);
				}
			}
			catch (FormatException ex)
			{
				_clientEventDispatcher.TerminateWithError(
					 MethodRunExitCode.BadNumbersInCurveData,
					 new BadInstrumentDataException("Bad values in: \"" + data + "\"", ex));
			}
			catch (BadInstrumentDataException ex)
			{
				_clientEventDispatcher.TerminateWithError(
					  MethodRunExitCode.CurveDataSyntaxError,
					  new BadInstrumentDataException(string.Format(CultureInfo.InvariantCulture, "Bad curve data: \"{0}\"", data), ex));
			}
			catch (Exception ex)
			{
				_clientEventDispatcher.TerminateWithError(
					 MethodRunExitCode.FailedToHandleCurveData,
					 new Exception(string.Format(CultureInfo.InvariantCulture, "Failed to process curve data: \"{0}\"", data), ex));
				// Only the general case is also logged here.
				_logger.Error(ex);
			}
		}

		#endregion

		#region Report points

		/// <summary>
		/// Dip-curve commands turn the copy into a report point that is not time-based. Each added
		/// copy increments the shared counter, and calculation is tried at once, since the data may
		/// already be there.
		/// </summary>
		private void AddAndAdjustPrivateCopyOfReportPoint(PendingReportPoint rpoint)
		{
			if (IsDipCurveCommand)
			{
				rpoint.ChangeReportPointToNonTimeBasedReportPoint();
			}
			_pendingReportPoints.Add(rpoint);
			_pendingReportPoints.Sort();

			rpoint.PendingRPointCounter.Increment();

			if (_logger.IsInfoEnabled)
			{
				_logger.Info(string.Format(CultureInfo.InvariantCulture,
                   "Incremented RefCnt: [{0}], Curve: {1}, RPoint: {2} Remaining: {3}",
                   rpoint.PendingRPointCounter,
                   _curve.Name.Replace(' ', '_'),
                   rpoint.Id,
                   _pendingReportPoints.Count));
			}
			CalculateAndRelayReportPointsIfPossible();
		}

		/// <summary>
		/// Only the first curve to see the original marks it as added, and only that call
		/// decrements the counter for it. A hidden curve keeps no copy and computes nothing for the
		/// point.
		/// </summary>
		internal void AddReportPoint(PendingReportPoint rpoint)
		{
			bool markAsAdded = false;
			if(!rpoint.IsAddedToCurve)
			{
				markAsAdded = true;
				rpoint.IsAddedToCurve = true;
			}

			if (!IsCurveHidden)
			{
				// A clone is used because calculation rewrites Time and counts retries on the
				// point, and those changes must stay with this curve.
				AddAndAdjustPrivateCopyOfReportPoint(rpoint.Clone());
			}

			if(markAsAdded)
			{
				rpoint.PendingRPointCounter.Decrement(false);

				if (_logger.IsInfoEnabled)
				{
					_logger.Info(string.Format(CultureInfo.InvariantCulture,
	                    "Decremented RefCnt: [{0}], Curve: N/A, RPoint: {1} Remaining: N/A",
						rpoint.PendingRPointCounter, 
						rpoint.Id));
				}
			}
		}
		#endregion

		#region Cycle events


		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Error reported, but we may never crash the run")]
		internal void AddCycleEvent(CycleEvent cycleEvent)
		{
			if (!IsIfcDependent())
			{
				return;
			}

			try
			{
				switch (cycleEvent.EventId)
				{
					case 27: // New channel path from Inlet manager
						HandleNewFlowPath(cycleEvent);
						break;
					case 28: // New flow from Inlet manager
						HandleNewFlow(cycleEvent);
						break;
					case 33: // Inject started on one of the paths
					case 131: // Autoinject started
					case 133: // Manual inject started
					case 135: // Prime started
					case 137: // CIP started
						HandleInjectStart(cycleEvent);
						break;
					case 34: // Inject successfully terminated on one of the paths
					case 35: // Inject nonsuccessfully terminated on one of the paths
					case 132: // Autoinject ended
					case 134: // Manual inject ended
					case 136: // Prime ended
					case 138: // CIP ended
						HandleInjectEnd(cycleEvent);
						break;
					case 37:
						HandleDissociationReady(cycleEvent);
						break;
					case 115: // Hardware shut down
					case 122: // Autoinject paused
					case 123: // Autoinject stopped
					case 127: // Autoinject resumed
						HandleInjectPauseStopResume(cycleEvent);
						break;
					case 17: // Temperature unstable
						HandleTempUnstable();
						break;
				}
			}
			catch (Exception ex)
			{
				_clientEventDispatcher.FireUnhandledException(ex);
				_logger.Error(ex);
			}
		}

			internal void AddPendingInjectionData(TaggedMetadata metadata)
		{
			InjectionDataManager.AddPendingMetaData(metadata);
		}

		#endregion

		/// <summary>
		/// Matching metadata is cloned and added with AddOrReplace, so a later entry can replace an
		/// earlier one in the collection.
		/// </summary>
		protected static MetadataCollection ExtractCurveRelatedMetaData(Curve curve, List<TaggedMetadata> unfilteredCurveMetaDataCollection)
		{
			MetadataCollection filteredCurveMetaDataCollection = new MetadataCollection();

			foreach (TaggedMetadata metaData in unfilteredCurveMetaDataCollection)
			{
				if (metaData.IsIntendedForCurve(curve))
				{
					filteredCurveMetaDataCollection.AddOrReplace(metaData.Clone());
				}
			}

			return filteredCurveMetaDataCollection;
		}

		/// <summary>
		/// Works through the sorted points from the front until one cannot be calculated yet. The
		/// curve's XY values are read at most once per call and reused for every point in it.
		/// </summary>
		private void CalculateAndRelayReportPointsIfPossible()
		{
			XyValues xyValues = null;

			while (_pendingReportPoints.Count > 0)
			{
				// Continue to calculate as long as there are pending rpoints and it is calculable to do so
				if (!_pendingReportPoints[0].IsTimeReadyForCalculations(_curve.LastX))
				{
					// It was the oldest rpoint that was not calculable, wait until later
					return;
				}

				// Do the actual calculations
				PendingReportPoint pendingReportPoint = _pendingReportPoints[0];

				if (xyValues == null)
				{
					xyValues = _curve.GetXyValues();
				}

				ReportPointLocation location = xyValues.CalculateReportPointLocationDuringDataCollection(
					pendingReportPoint.Time, pendingReportPoint.Window);

				if(location == null)
				{
					// A missing location is retried on later data. The 51st failure ends the run
					// with an error.
					pendingReportPoint.CalculationRetry++;
					if (pendingReportPoint.CalculationRetry > 50)
					{
						_clientEventDispatcher.TerminateWithError(
						   MethodRunExitCode.RPointLocationError,
						   new RuntimeException(string.Format(
								CultureInfo.InvariantCulture,
								"Failed to calculate RPoint location, curve='{0}', rpoint='{1}'",
								_curve.Name,
								pendingReportPoint)));
					}
					return; // Wait until we have more data
				}

				ReportPointValues reportPointValues = xyValues.CalculateReportPointValues(location);
				if (reportPointValues == null)
				{
					_clientEventDispatcher.TerminateWithError(
						MethodRunExitCode.RPointCalculationError,
						new RuntimeException(string.Format(
							CultureInfo.InvariantCulture,
							"Failed to calculate RPoint, curve='{0}', rpoint='{1}'",
							_curve.Name,
							pendingReportPoint)));
					return;
				}

				// The report point's time is moved to the center of the location that was actually
				// found.
				pendingReportPoint.Time = location.CenterPoint.X;

				// The first point calculated is measured against itself. With a response of 100
				// the baseline is 100; a later baseline point at 120 is reported against 100, and
				// the points after it against 120.
				if (_baselineResponse == null)
				{
					_baselineResponse = reportPointValues.AbsoluteResponse;
				}

				ReportPointAddedEventArgs rpArgs = new ReportPointAddedEventArgs(
						ClientCurveDataSlot,
						pendingReportPoint, _baselineResponse.Value,
						location, reportPointValues,
						_curve.Name);

				if (pendingReportPoint.IsBaseline)
				{
					_baselineResponse = reportPointValues.AbsoluteResponse;
				}

				// Notify the client
				_clientEventDispatcher.FireOrCacheEventFromCycle(rpArgs);

				// Clear memory
				_pendingReportPoints.RemoveAt(0);
				// The shared counter is decremented only after the event has been handed to the
				// dispatcher and the copy removed.
				pendingReportPoint.PendingRPointCounter.Decrement(true);

				if (_logger.IsInfoEnabled)
				{
					_logger.Info(string.Format(CultureInfo.InvariantCulture,
                       "Decremented RefCnt [{0}], Curve: {1}, RPoint: {2} Remaining: {3}",
                       pendingReportPoint.PendingRPointCounter,
                       _curve.Name.Replace(' ', '_'),
                       pendingReportPoint.Id,
                       _pendingReportPoints.Count));
				}
			} // while
		}

		protected void OnRawDataAdded(bool isEventAligned, SensorgramUpdate update)
		{
			if (update.IsEmpty)
			{
				return;
			}

			// Copied to a local so that a handler removed between the null check and the call
			// cannot cause a null dereference.
			EventHandler<InternalRawDataAddedEventArgs> handler = RawDataAdded;
			if (handler != null)
			{
				InternalRawDataAddedEventArgs rawArgs = new InternalRawDataAddedEventArgs(
					isEventAligned,
					update.XValues,
					update.YValues,
					update.QValues);

				handler(this, rawArgs);
			}
		}

		/// <summary>
		/// The first call fires the held start event and unfreezes cycle events in the delay
		/// buffer. After that, data is merged into the last data event when possible, and the
		/// dispatcher is only asked whether it is time to send.
		/// </summary>
		protected void OnCurveDataAdded(
			IReadOnlyList<float> xValues,
			IReadOnlyList<double> yValues,
			IReadOnlyList<int> qValues)
		{
			if (_pendingStartArgs != null)
			{
				_clientEventDispatcher.FireOrCacheEventFromCycle(_pendingStartArgs);
				_pendingStartArgs = null;

				ClientEventDelayBuffer.FreezeCycleEvents(false);
			}

			if (_lastCurveDataAddedArgs?.TryAppendData(xValues, yValues, qValues) != true)
			{
				_lastCurveDataAddedArgs = new CurveDataAddedEventArgs(ClientCurveDataSlot,
																		xValues,
																		yValues,
																		qValues,
																		_curve.Name);
				_clientEventDispatcher.FireOrCacheEventFromCycle(_lastCurveDataAddedArgs);
			}
			else
			{
				_clientEventDispatcher.CheckTimeToSend();
			}
		}

		public void CalculateAndRelayPendingReportPoints()
		{
			// Skips the work when no point is waiting.
			if (_pendingReportPoints.Count > 0) // if there are no pending rpoints it is no use to calculate anything
			{
				CalculateAndRelayReportPointsIfPossible();
			}
		}

		#region Handling of cycle events

		/// <summary>
		/// The flow path is a comma-separated list compared with the flow cell's invariant number,
		/// so "1,2" matches flow cell 2.
		/// </summary>
		private bool IsMyFlowCellIncludedInFlowPath(string flowPath)
		{
			string[] channelsInFlowPath = flowPath.Split(Common.CommaArray);

			string myFlowCell = _curve.Flowcell.ToString(NumberFormatInfo.InvariantInfo);
			foreach (string channel in channelsInFlowPath)
			{
				if (channel.Equals(myFlowCell, StringComparison.OrdinalIgnoreCase))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// An event that carries a 'c' parameter also updates the curve's flow path and the in-use
		/// flag. An event without one falls back to the flag from the last flow path.
		/// </summary>
		private bool IsCycleEventIntendedForMe(CycleEvent cycleEvent)
		{
			// Relevant only if flow cell is involved in injection
			if (!IsInjectionDataDependent())
			{
				return false;
			}

			if (cycleEvent.TryGetTaggedParameter('c', out string flowPath))
			{
				_curve.SetFlowPath(cycleEvent.TimeInMilliseconds, flowPath);
				IsCurveFlowCellInUse = IsMyFlowCellIncludedInFlowPath(flowPath);
			}

			// Finally: Is this cycle event intended for me?
			return IsCurveFlowCellInUse;
		}

		private void HandleNewFlowPath(CycleEvent cycleEvent)
		{
			string flowPath = cycleEvent.GetFlowCells();
			_curve.SetFlowPath(cycleEvent.TimeInMilliseconds, flowPath);
			IsCurveFlowCellInUse = IsMyFlowCellIncludedInFlowPath(flowPath);
		}

		protected virtual void HandleNewFlow(CycleEvent cycleEvent)
		{
			float flowRate = cycleEvent.GetFlow();
			SetFlow(cycleEvent.TimeInMilliseconds, flowRate);
		}


		/// <summary>
		/// Uses the IFC-corrected time when inject-aligned correction is in use or the curve is not
		/// time-corrected, and the raw event time otherwise.
		/// </summary>
		protected virtual void HandleInjectStart(CycleEvent cycleEvent)
		{
			if (!IsInjectionDataDependent()) { return; }

			float time;
			if (_curve.IsInjectAlignedTimeCorrectionUsed || !_curve.IsTimeCorrected)
			{
				time = Common.MillisToSeconds(_curve.GetIfcDependentCorrectedTimeMillis(cycleEvent.TimeInMilliseconds));
			}
			else
			{
				time = Common.MillisToSeconds(cycleEvent.TimeInMilliseconds);
			}

			bool cycleEventIsIntendedForMe = IsCycleEventIntendedForMe(cycleEvent);
			InjectionData injectionData = InjectionDataManager.HandleInjectStartCycleEvent(
				cycleEvent, time, _curve.FlowManager.GetFlowRateAtTime(cycleEvent.Time), cycleEventIsIntendedForMe);

			if(injectionData == null)
			{
				// The event was not handled in the injection data manager and it can carry on as well in the curve manager
				return;
			}

			if (!_instrumentStatus.IsTempOpticsStable)
			{
				injectionData.Warnings |= MethodRunWarnings.UnstableTemp;
			}
			// Reference curves record the injection but skip the start time correction.
			if (this is ReferenceCurveProcessor)
			{
				// No time correction done for the reference curve
				return;
			}

			HandleInjectionStartCorrection(injectionData, cycleEvent.Time, time);
		}

		/// <summary>
		/// The curve stores the shift as correctedTime - uncorrectedTime, so 10.0 s corrected to
		/// 10.4 s stores 0.4 s.
		/// </summary>
		internal void HandleInjectionStartCorrection(InjectionData injectionData, float uncorrectedTime, float correctedTime)
		{
			InjectionDataManager.HandleInjectionStartCorrection(injectionData, uncorrectedTime, correctedTime);
			_curve.AddNewInjectionStartTimeCorrection(uncorrectedTime, correctedTime - uncorrectedTime);

			_curve.OnInjectEventCorrected(uncorrectedTime, correctedTime);
		}

		/// <summary>
		/// Only events for this curve's flow cell are handled. A failure from the injection manager
		/// is reported to the dispatcher, but the run goes on.
		/// </summary>
		protected virtual void HandleInjectEnd(CycleEvent cycleEvent)
		{
			if (!IsCycleEventIntendedForMe(cycleEvent)) { return; }
			if (!InjectionDataManager.HandleInjectEndCycleEvent(cycleEvent, out string error))
			{
				_clientEventDispatcher.FireUnhandledException(
				   new RuntimeException(string.Format(
						CultureInfo.InvariantCulture,
						"{0}. Curve: \"{1}\", event: {2}", error, _curve.Name, cycleEvent)));
			}
		}

		private void HandleDissociationReady(CycleEvent cycleEvent)
		{
			if (!IsCycleEventIntendedForMe(cycleEvent)) { return; }
			if (!InjectionDataManager.HandleDissociationReadyCycleEvent(cycleEvent, out string error))
			{
				_clientEventDispatcher.FireUnhandledException(
				   new RuntimeException(string.Format(
						CultureInfo.InvariantCulture,
						"{0}. Curve: \"{1}\", event: {2}", error, _curve.Name, cycleEvent)));
			}
		}

		private void HandleInjectPauseStopResume(CycleEvent cycleEvent)
		{
			// Pause, stop and resume events are passed on without the flow-cell check used for
			// inject end.
			if (!IsInjectionDataDependent()) { return; }

			InjectionDataManager.HandlePauseResumeStoppedCycleEvent(cycleEvent);
		}

		/// <summary>
		/// The injection manager exists only for injection-dependent curves, so the warning reaches
		/// it only when it has been created.
		/// </summary>
		private void HandleTempUnstable()
		{
            Warnings |= MethodRunWarnings.UnstableTemp;
            if (InjectionDataManager != null)
            {
                InjectionDataManager.AddWarning(MethodRunWarnings.UnstableTemp);
            }
        }

		#endregion

		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
		private void FinishSensorgramPostProcessing()
		{
			try
			{
				SensorgramUpdate data = new SensorgramUpdate();

				if (_sensorgramTimeAligner.Enabled)
				{
					data = _sensorgramTimeAligner.Flush();
					OnRawDataAdded(true, data);
				}

				if (_sensorgramFilter.Enabled)
				{
					data = _sensorgramFilter.Filter(data);
					data.Append(_sensorgramFilter.Flush());
				}

				AddDataToCurveAndInformClient(data);
			}
			catch (Exception ex)
			{
				_clientEventDispatcher.FireUnhandledException(ex);
			}
		}

		/// <summary>
		/// Flushes the remaining sensorgram data before injection data is finished at CurrentTime.
		/// Time corrections are sent only for a curve that is not time-corrected, and the ready
		/// event, carrying the collected warnings, is always fired last.
		/// </summary>
		internal virtual void FinishWork()
		{
			FinishSensorgramPostProcessing();

			if (InjectionDataManager != null)
			{
				InjectionDataManager.FinishPendingInjectionData(CurrentTime);
			}

			if (IsReferenceCurve)
			{
				// Relies on the subclass having set Curve to a ReferenceSubtractedCurve whenever
				// IsReferenceCurve is true.
				ReferenceSubtractedCurve refCurve = (ReferenceSubtractedCurve)_curve;
				refCurve.DelayTime = 0;
				refCurve.Finish();
			}

			if (_curve.TryGetDipWarnings(out byte[] dipWarnings, out var dipWarningsXPointIds))
			{
				_clientEventDispatcher.FireOrCacheEventFromCycle(
					new CurveDipWarningsReadyEventArgs(ClientCurveDataSlot, dipWarnings, dipWarningsXPointIds));
			}

			if (!_curve.IsTimeCorrected && _curve.TryGetTimeCorrectionArrayForReferenceSubtraction(out TimeCorrection[] timeCorrectionsForReferenceSubtraction))
			{
				_clientEventDispatcher.FireOrCacheEventFromCycle(
					new CurveTimeCorrectionsReadyEventArgs(ClientCurveDataSlot, timeCorrectionsForReferenceSubtraction));
			}

			if (!_instrumentStatus.IsTempOpticsStable)
			{
				Warnings |= MethodRunWarnings.UnstableTemp;
			}

			CurveReadyEventArgs readyArgs = new CurveReadyEventArgs(
				ClientCurveDataSlot,
				_curve.Name,
				Warnings);

			// Notify the client that the curve is ready
			_clientEventDispatcher.FireOrCacheEventFromCycle(readyArgs);

		}
	}
}
