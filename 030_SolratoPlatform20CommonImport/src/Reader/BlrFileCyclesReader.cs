/*
 * Turns a BLR file's storage tree into Cycle entities, each holding its events, time corrections,
 * step details and sensorgram curves. Read walks "_Cycle 1", "_Cycle 2", and so on, and stops at
 * the first cycle storage that is missing or cannot be read. For each cycle the event log is read
 * first, because the flow changes it records are later attached to curves. Curves come from the
 * "_Curve N" children of the cycle's "_Window 1" storage. Each curve is kept only when its
 * UniqueId bytes name a supported layout and type, and its keywords link it to one of the given
 * spots.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Solrato.Platform20.Common.Import.Parsers;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Common.Import.Reader
{
	internal static class BlrFileCyclesReader
	{
		/// <summary>
		/// Numbering starts at 1 and must be consecutive. The first cycle that ReadCycle rejects is
		/// not added, and no later cycle is tried.
		/// </summary>
		public static void Read(IBlrFileStorage storage, ICollection<Cycle> cycles, List<Spot> spots)
		{
			short cycleNumber = 1;

			while (true)
			{
				var cycle = new Cycle { CycleNumber = cycleNumber };

				if (!ReadCycle(storage, cycle, spots))
				{
					break;
				}

				cycles.Add(cycle);
				cycleNumber++;
			}
		}

		private static bool ReadCycle(IBlrFileStorage storage, Cycle cycle, IReadOnlyCollection<Spot> spots)
		{
			var cycleStorage = storage.GetStorage(string.Format(CultureInfo.InvariantCulture, "_Cycle {0}", cycle.CycleNumber));

			if (cycleStorage == null)
			{
				return false;
			}

			var timeCorrectionEvents = new List<TimeCorrectionEvent>();

			// The event log must be read before the window storage, because the time correction
			// events it fills are handed to every curve in the window.
			if (!ReadEventLog(cycleStorage, cycle, timeCorrectionEvents))
			{
				return false;
			}

			if (!ReadWindow1Storage(cycleStorage, cycle, spots, timeCorrectionEvents))
			{
				return false;
			}

			// Title, StepPurpose and StepName are set only when both metadata values are present.
			// Otherwise the cycle is still accepted, with those properties left as created.
			var stepPurpose = cycle.SingleOrDefaultMetadataValue("AssayStepPurpose");
			var stepName = cycle.SingleOrDefaultMetadataValue("AssayStep");

			if (stepPurpose == null || stepName == null)
			{
				return true;
			}

			cycle.Title = stepPurpose;
			cycle.StepPurpose = BlrFileTypeConverter.GetStepPurposeType(cycle.Title);
			cycle.StepName = stepName;

			return true;
		}

		private static bool ReadEventLog(IBlrFileStorage cycleStorage, Cycle cycle, ICollection<TimeCorrectionEvent> timeCorrectionEvents)
		{
			var eventLogStream = cycleStorage.GetEventLogStream("EventLog");

			if (eventLogStream == null)
			{
				return false;
			}

			// Temperature comes from the 't' value of event 14. The null-conditional leaves it
			// null when the log has no such event.
			cycle.Temperature = eventLogStream.GetEventLogItem(14)?.GetFloatValue('t');

			CreateCycleEvents(eventLogStream, cycle);
			CreateTimeCorrections(eventLogStream, timeCorrectionEvents);

			return true;
		}

		private static void CreateCycleEvents(BlrFileEventLogCollection eventLogStream, Cycle cycle)
		{
			foreach (var eventLogItem in eventLogStream)
			{
				cycle.CycleEvents.Add(new CycleEvent
				{
					Cycle = cycle,
					EventId = eventLogItem.EventId,
					EventTime = eventLogItem.EventTime,
					EventParameters = eventLogItem.EventParameters
				});
			}
		}

		/// <summary>
		/// Keeps the latest flow path (event 27, value 'c') and flow (event 28, value 'f'), and
		/// emits a correction each time either changes. For example, a 28 with f=10 before any 27
		/// is skipped. A later 27 then emits (path, 10) at the 27's time. A 28 with f=0 emits
		/// nothing and replaces the earlier flow.
		/// </summary>
		private static void CreateTimeCorrections(BlrFileEventLogCollection eventLogStream, ICollection<TimeCorrectionEvent> timeCorrectionEvents)
		{
			string flowPath = null;
			float? flow = null;

			foreach (var eventLogItem in eventLogStream)
			{
				switch (eventLogItem.EventId)
				{
					case 27:
						flowPath = eventLogItem.GetValue('c');
						AddTimeCorrectionEvent(timeCorrectionEvents, flowPath, flow, eventLogItem);
						break;

					case 28:
						flow = eventLogItem.GetFloatValue('f');
						AddTimeCorrectionEvent(timeCorrectionEvents, flowPath, flow, eventLogItem);
						break;
				}
			}
		}

		private static void AddTimeCorrectionEvent(ICollection<TimeCorrectionEvent> timeCorrectionEvents,
			string flowPath, float? flow, BlrFileEventLogItem eventLogItem)
		{
			// Both values must be usable together. A missing path or a flow that is not positive
			// suppresses the event.
			if (string.IsNullOrEmpty(flowPath) || !flow.HasValue || flow.Value <= 0)
			{
				return;
			}

			timeCorrectionEvents.Add(new TimeCorrectionEvent(flowPath, flow.Value, eventLogItem.EventTime));
		}

		private static bool ReadWindow1Storage(IBlrFileStorage cycleStorage, Cycle cycle, IReadOnlyCollection<Spot> spots,
			IReadOnlyCollection<TimeCorrectionEvent> timeCorrectionEvents)
		{
			var window1Storage = cycleStorage.GetStorage("_Window 1");

			if (window1Storage == null)
			{
				return false;
			}

			ReadCurves(window1Storage, cycle, spots, timeCorrectionEvents);

			return true;
		}

		private static void ReadCurves(IBlrFileStorage windowStorage, Cycle cycle, IReadOnlyCollection<Spot> spots, IReadOnlyCollection<TimeCorrectionEvent> timeCorrectionEvents)
		{
			// Curves are numbered from 1 until a storage is missing. A rejected curve is skipped
			// but numbering continues, unlike the cycle loop, which stops.
			short curveNumber = 1;

			while (true)
			{
				var curveStorage = windowStorage.GetStorage(string.Format(CultureInfo.InvariantCulture, "_Curve {0}", curveNumber));
				if (curveStorage == null)
				{
					break;
				}

				var curve = new Curve();

				if (ReadCurve(curveStorage, curve, spots, timeCorrectionEvents))
				{
					cycle.Curves.Add(curve);
				}

				curveNumber++;
			}
		}

		private static bool ReadCurve(IBlrFileStorage curveStorage, Curve curve, IEnumerable<Spot> spots, IEnumerable<TimeCorrectionEvent> timeCorrectionEvents)
		{
			// The first four bytes of UniqueId select the data layout, and the next four select
			// the curve type. Only 1 and 1 are accepted.
			byte[] uniqueIdBytes = curveStorage.GetBytes("UniqueId");

			var implementation = GetCurveImplementation(uniqueIdBytes);

			if (implementation == CurveImplementation.NotSupported)
			{
				return false;
			}

			curve.CurveType = GetCurveType(uniqueIdBytes);

			if (curve.CurveType == CurveType.None)
			{
				return false;
			}

			curve.WarningType = WarningType.None;
			curve.IsUsed = true;
			curve.YType = typeof(float).FullName;

			if (!ReadKeywords(curveStorage, curve.CurveMetaDataCollection))
			{
				return false;
			}

			// Order matters. AssignSpot needs the keywords read above, and AssignTimeCorrections
			// needs the Spot that AssignSpot sets.
			AssignSpot(curve, spots);
			ReadAxisTypes(curveStorage, curve);
			ReadCurveData(curveStorage, implementation, curve);
			AssignTimeCorrections(curve, timeCorrectionEvents);

			return true;
		}

		/// <summary>
		/// A curve gets one correction per event whose FlowCells includes its spot's flow cell. The
		/// amount is computed for that flow cell from the event's path and flow. Curves without a
		/// spot get none.
		/// </summary>
		private static void AssignTimeCorrections(Curve curve, IEnumerable<TimeCorrectionEvent> timeCorrectionEvents)
		{
			if (curve.Spot == null)
			{
				return;
			}

			foreach (var timeCorrectionEvent in timeCorrectionEvents)
			{
				if (!timeCorrectionEvent.FlowCells.Contains(curve.Spot.FlowCell))
				{
					continue;
				}

				curve.TimeCorrections.Add(new TimeCorrection
				{
					FromTime = timeCorrectionEvent.EventTimeInSeconds,
					Correction = TimeCorrectionCalculator.GetCorrection(timeCorrectionEvent.FlowPath, timeCorrectionEvent.Flow, curve.Spot.FlowCell)
				});
			}
		}

		private static void ReadCurveData(IBlrFileStorage curveStorage, CurveImplementation curveImplementation, Curve curve)
		{
			if (curveImplementation == CurveImplementation.Segmented)
			{
				ReadSegmentedData(curveStorage, curve);
			}
		}

		/// <summary>
		/// Each segment has a 44-byte header: a double offset at byte 8, a double delta at byte 16
		/// and an int32 point count at byte 40. Four bytes per point follow. The points of all
		/// segments are appended into one YValues array.
		/// </summary>
		private static void ReadSegmentedData(IBlrFileStorage curveStorage, Curve curve)
		{
			var segmentNumber = 1;
			var yValues = new List<byte>();

			while (true)
			{
				var segmentBytes = curveStorage.GetBytes(string.Format(CultureInfo.InvariantCulture, "Segment {0}", segmentNumber));
				if (segmentBytes == null)
				{
					break;
				}

				if (segmentBytes.Length < 44)
				{
					throw new InvalidDataException(string.Format(CultureInfo.InvariantCulture, "Segment {0} header is truncated.", segmentNumber));
				}

				var offset = (decimal)BitConverter.ToDouble(segmentBytes, 8);
				var deltaValue = (decimal)BitConverter.ToDouble(segmentBytes, 16);
				var pointCount = BitConverter.ToInt32(segmentBytes, 40);

				// The count must fit in the bytes after the header. A 444-byte segment allows at
				// most (444-44)/4 = 100 points. Bytes past the counted points are ignored.
				if (pointCount < 0 || pointCount > (segmentBytes.Length - 44) / 4)
				{
					throw new InvalidDataException(string.Format(CultureInfo.InvariantCulture, "Segment {0} data point count is out of range.", segmentNumber));
				}

				var dataPointCount = 4 * pointCount;

				// Index is taken from the joined y bytes before this segment's bytes are added, so
				// it marks the point where the segment begins within the joined data.
				curve.XDeltaValues.Add(new XDeltaValue
				{
					Curve = curve,
					Index = yValues.Count / 4,
					DeltaValue = deltaValue,
					Offset = offset
				});

				var data = new byte[dataPointCount];
				Buffer.BlockCopy(segmentBytes, 44, data, 0, dataPointCount);

				yValues.AddRange(data);

				segmentNumber++;
			}

			// YValues holds raw four-byte values, matching the float YType set in ReadCurve.
			// Segment 1 with 100 points gets Index 0, and segment 2 starts at Index 100.
			curve.YValues = yValues.ToArray();
		}

		private static void AssignSpot(Curve curve, IEnumerable<Spot> spots)
		{
			// The "Fc" keyword, matched by exact case, names the spot number. Without it the curve
			// has no Spot and later gets no time corrections.
			var flowCellMetaData = curve.CurveMetaDataCollection.FirstOrDefault(m => string.Equals(m.Key, "Fc", StringComparison.Ordinal));

			if (flowCellMetaData == null)
			{
				return;
			}

			var flowCellValue = flowCellMetaData.Value;
			// A value that is not an integer in short range makes short.Parse throw, which aborts
			// the whole read.
			var spotNumber = short.Parse(flowCellValue, NumberStyles.Integer, CultureInfo.InvariantCulture);

			curve.Spot = spots.FirstOrDefault(s => s.SpotNumber == spotNumber);
			if (curve.Spot == null)
			{
				throw new BlrFileImportException(BlrFileImportError.ChipInformationMissing);
			}
		}

		private static void ReadAxisTypes(IBlrFileStorage curveStorage, Curve curve)
		{
			// Labels are read by position: curve name, X type, X unit, Y type, Y unit.
			var labels = curveStorage.GetLines("Labels");

			if (labels == null)
			{
				return;
			}

			curve.CurveName = labels[0];
			curve.AxisTypeX = new Axistype
			{
				Type = labels[1],
				Unit = labels[2]
			};
			curve.AxisTypeY = new Axistype
			{
				Type = labels[3],
				Unit = labels[4]
			};
		}

		private static bool ReadKeywords(IBlrFileStorage curveStorage, ICollection<CurveMetaData> curveMetaDataCollection)
		{
			var keyWords = curveStorage.GetKeyValueStream("\u0003Keywords");

			if (keyWords == null)
			{
				return false;
			}

			foreach (var keyWord in keyWords)
			{
				var curveMetaData = new CurveMetaData();
				// A trailing '#' on a key marks the value as numeric. The '#' is removed before
				// the key is stored.
				var isNumericValue = keyWord.Key.EndsWith("#", StringComparison.Ordinal);

				if (isNumericValue)
				{
					curveMetaData.ValueType = 1;
					// Keys are passed through TrimLength with 50 and values with 100. The numeric
					// check below runs on the trimmed value.
					curveMetaData.Key = (keyWord.Key.Substring(0, keyWord.Key.Length - 1)).TrimLength(50);
				}
				else
				{
					curveMetaData.ValueType = 0;
					curveMetaData.Key = keyWord.Key.TrimLength(50);
				}

				curveMetaData.Value = keyWord.Value.TrimLength(100);

				// A value marked numeric that does not parse falls back to text. For example,
				// "Conc#"="1.5e-9" is stored as key "Conc" with ValueType 1, while "Conc#"="n/a"
				// gets ValueType 0.
				if (isNumericValue && !IsValidNumericValue(curveMetaData.Value))
				{
					curveMetaData.ValueType = 0;
				}

				curveMetaDataCollection.Add(curveMetaData);
			}

			return true;
		}

		private static bool IsValidNumericValue(string value)
		{
			double number;
			// A null or empty value counts as valid, so such keywords keep ValueType 1.
			return string.IsNullOrEmpty(value) || double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out number);
		}

		private static CurveImplementation GetCurveImplementation(byte[] uniqueIdBytes)
		{
			var curveType = BitConverter.ToUInt32(uniqueIdBytes, 0);

			if (curveType == 1)
			{
				return CurveImplementation.Segmented;
			}

			return CurveImplementation.NotSupported;
		}

		private static CurveType GetCurveType(byte[] uniqueIdBytes)
		{
			var curveType = BitConverter.ToUInt32(uniqueIdBytes, 4);

			if (curveType == 1)
			{
				return CurveType.Sensorgram;
			}

			return CurveType.None;
		}

		/// <summary>
		/// Segmented is the only layout whose data is read.
		/// </summary>
		private enum CurveImplementation
		{
			NotSupported,
			Segmented
		}
	}
}
