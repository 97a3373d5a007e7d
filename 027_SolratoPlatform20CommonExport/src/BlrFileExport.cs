/*
 * Writes a run, with its cycles, curves, report points, injections and cycle events, into a
 * compound file laid out as a BLR file. CreateBlrFile drives the export in a fixed order: file
 * information, an Environment stream of key=value lines, a FileTag stream, a run-wide RPoint
 * Table, then one storage per cycle. Each cycle storage holds a keyword index, an event log and a
 * window storage with one sub-storage per curve. Text streams hold newline-separated key/value
 * lines or tab-separated rows, while curve data, quality and id streams are little-endian binary
 * built with BinaryWriter. The report point table header and body share two metadata dictionaries:
 * their key order defines the extra columns, and their values are reset for each row.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using Solrato.CompoundFile.IO;
using Solrato.Platform20.Common.CurveMath;
using Solrato.Platform20.DAL.Entity.DataGenerators;
using Solrato.Platform20.DAL.Entity.Models;
using System.Xml.Linq;
using Solrato.Platform20.Common.Enumerations;


namespace Solrato.Platform20.Common.Export
{
    /// <summary>
    /// A class with methods used for exporting Run information to Solrato file format (BLR).
    /// </summary>
    public static class BlrFileExport
    {
        /// <summary>
        /// The number format used for times and flows.
        /// </summary>
        private const string TimeFormat = "0.###";

        /// <summary>
        /// The map containing the mappings between the StepPurposeTypes of the Data central Database and the Solrato Types.
        /// If one adds a StepPurposeType one most add the corresponding mapping here.
        /// </summary>
        private static readonly IReadOnlyDictionary<StepPurposeType, string> StepPurposeTypeMap =
            new Dictionary<StepPurposeType, string>
            {
                { StepPurposeType.None, "Undefined" },
                { StepPurposeType.Startup, "Startup" },
                { StepPurposeType.Analysis, "Sample" },
                { StepPurposeType.SolventCorrection, "SolventCorrection" },
                { StepPurposeType.RmaxControl, "Undefined" },
                { StepPurposeType.ChannelNormalization, "Undefined" },
                { StepPurposeType.Conditioning, "Conditioning" },
                { StepPurposeType.General, "Other" },
                { StepPurposeType.Immobilization, "Undefined" },
                { StepPurposeType.Calibration, "Calibration" }
            };

        /// <summary>
        /// Uses a Run as argument and uses information from a Run object to export the run to Solrato file format (aka Blr).
        /// </summary>
        /// <param name="run">The Run object, assumed to be a "loaded" Run object, meaning that all dependent objects should be available; Cycles, Curves etc..</param>
        /// <param name="fileName">The full path of the file to be created.</param>
        /// <param name="includeInjectionDataToKeywords">if set to <c>true</c> [include injection data to keywords].</param>
        /// <param name="useT200Export"></param>
        /// <exception cref="System.ArgumentNullException">run</exception>
        public static void CreateBlrFile(Run run, string fileName, bool includeInjectionDataToKeywords, bool useT200Export)
        {
            // The file is created at fileName first, and the using block disposes it after every
            // storage below has been written, also when a builder throws part way through. Each
            // builder receives the root so that its storages and streams nest directly under it.
            using (var compoundFile = CompoundFile.IO.CompoundFile.CreateCompoundFile(fileName))
            {
                compoundFile.SaveSolratoFileInformation(SolratoFileInformationLevel.FileHandlerAndApplicationInfo);
                var environment = new StringBuilder();

                // EnvironmentBuilder throws ArgumentNullException for a null run, so that check
                // happens here, after the file has been created but before any stream is written.
                // Each pair becomes one "key=value" line ending in "\n", for example "Temp=25.0".
                foreach (var section in EnvironmentBuilder(run, useT200Export))
                {
                    environment.Append(section.Key + "=" + section.Value + "\n");
                }

                compoundFile.SaveStream("Environment", environment.ToString());

                // The FileTag stream, the report point table and the cycle storages are built
                // independently of one another; only the cycle builder uses the two flags.
                BuildFiletagStoragesBlr(run, compoundFile);

                BuildReportPointTableBlr(run, compoundFile);

                // Both flags are passed down to every curve: includeInjectionDataToKeywords adds
                // per-injection keywords, and useT200Export adds a rounded Temp keyword. In
                // EnvironmentBuilder, the same flag also fixes the ProcessingUnit value.
                BuildCycleStoragesBlr(run, compoundFile, includeInjectionDataToKeywords, useT200Export);
            }
        }

        /// <summary>
        /// Builds the Dictionary of the environment Storage.
        /// </summary>
        /// <param name="run">The Run used to build the dictionary.</param>
        /// <param name="useT200ExportValues">Decides which values are to be exported.</param>
        /// <returns>The Dictionary of the environment Storage.</returns>
        /// <exception cref="ArgumentNullException">run</exception>
        public static Dictionary<string, string> EnvironmentBuilder(Run run, bool useT200ExportValues)
        {
            if (run == null)
            {
                throw new ArgumentNullException("run");
            }

            // FileTitle and FileName both take run.Name. Every later key is added with Add, so
            // each key may appear only once, and a repeated key throws ArgumentException.
            var returnValue = new Dictionary<string, string>
            {
                { "Application", "Solrato 8K Control Software" },
                { "FileTitle", run.Name },
                { "FileName", run.Name }
            };

            // A missing Version still produces a "Version=" line with an empty value, so the set
            // of keys stays the same.
            if (run.Version != null)
            {
                returnValue.Add("Version", run.Version.SoftwareVersion);
            }
            else
            {
                returnValue.Add("Version", "");
            }

            
            // FileVersion is read from the file version resource of the assembly that contains
            // this class, not from the run.
            returnValue.Add("FileVersion", FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileVersion);
            
            // With the flag set, a constant processing unit is written and
            // run.Instrument.ProcessingUnit is not read. run.Instrument is still read below for
            // InstrumentId in both cases, so it must be non-null.
            if (useT200ExportValues)
            {
                returnValue.Add("ProcessingUnit", "SolratoT200");
            }
            else
            {
                returnValue.Add("ProcessingUnit", run.Instrument.ProcessingUnit);
            }

            // Timestamp is the creation date as an OLE Automation date, a double counting days
            // with the time of day as its fraction. It is written with invariant formatting, so
            // the decimal separator is always a dot. No time zone conversion is done here.
            var timeStamp = run.CreateDate.DateTime.ToOADate().ToString(NumberFormatInfo.InvariantInfo);
            returnValue.Add("Timestamp", timeStamp);
            // RunDate is parsed back from the Timestamp string rather than taken from CreateDate,
            // so both keys describe the same value. The day-month-year pattern with invariant
            // culture gives English month abbreviations.
            returnValue.Add("RunDate", DateTime.FromOADate(double.Parse(timeStamp, NumberFormatInfo.InvariantInfo))
                .ToString("dd-MMM-yyyy", NumberFormatInfo.InvariantInfo));
            returnValue.Add("InstrumentId", run.Instrument.InstrumentId.ToString(CultureInfo.InvariantCulture));
            // IfcType requires run.Ifc to be non-null.
            returnValue.Add("IFCType", run.Ifc.IfcType);
            // Temp is the unrounded temperature from the first cycle whose event parameters
            // contain a temperature token, or an empty string otherwise, so this key is always
            // present.
            returnValue.Add("Temp", GetFirstCycleTemperature(run));

            // EnvironmentKeyWord is optional XML. When present it must parse, otherwise
            // XElement.Parse throws XmlException and no Environment stream is written.
            if (!string.IsNullOrEmpty(run.EnvironmentKeyWord))
            {
                // Only two levels below the root are read: each child of the root is a section,
                // and each child of a section becomes one entry keyed "[section]name", with the
                // element text as its value. For example, <Root><Chip><Lot>7</Lot></Chip></Root>
                // yields key "[Chip]Lot" with value "7". Deeper elements flatten into their
                // parent's Value text, and text placed directly under a section is dropped.
                var additionalHeaders = XElement.Parse(run.EnvironmentKeyWord).Elements().
                    SelectMany(firstHeader => firstHeader.Elements(),
                        (firstHeader, header) => new { HeaderKey = "[" + firstHeader.Name + "]" + header.Name, HeaderValue = header.Value }).ToList();

                foreach (var header in additionalHeaders)
                {
                    // A header that repeats a fixed key, or a section/name pair that appears
                    // twice, makes Add throw ArgumentException.
                    returnValue.Add(header.HeaderKey, header.HeaderValue);
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Gets a human readable ConcentrationUnitType string for the output document.
        /// </summary>
        /// <param name="concentrationUnitType">The UnitType to be converted.</param>
        /// <returns>The human readable ConcentrationUnitType string.</returns>
        public static string GetConcentrationUnitAsString(ConcentrationUnitType concentrationUnitType)
        {
            // The enum member name is passed as text together with the enum type, and
            // EnumFormatter produces the display string from that pair.
            return EnumFormatter.TypeToString(typeof(ConcentrationUnitType), concentrationUnitType.ToString());
        }

        /// <summary>
        /// Builds the file tag streams
        /// </summary>
        /// <param name="run">The Run with FileTags collection..</param>
        /// <param name="rootStorage">The RootStorage in which to place the File Tag(s).</param>
        private static void BuildFiletagStoragesBlr(Run run, CompoundFile.IO.CompoundFile rootStorage)
        {
            var fileTags = new StringBuilder();

            // ConcUnit is always the first line; RunningBuffer follows only when it is set.
            fileTags.Append("ConcUnit=" + GetConcentrationUnitAsString(run.ConcentrationUnitType) + "\n");

            if (run.RunningBuffer != null)
            {
                fileTags.Append("RunningBuffer=" + run.RunningBuffer + "\n");
            }

            foreach (var runMetaData in run.RunMetaDataCollection)
            {
                // Metadata with the keys ConcUnit or RunningBuffer is skipped, so each of those
                // keys appears once, taken from the run's properties rather than from the
                // metadata. The comparison is case-sensitive, so a key spelled "concunit" would
                // still be written.
                if (runMetaData.Key != "ConcUnit" && runMetaData.Key != "RunningBuffer")
                {
                    fileTags.Append(runMetaData.Key + "=" + runMetaData.Value + "\n");
                }
            }

            // The stream is one block of "key=value\n" lines, in the order built above.
            rootStorage.SaveStream("FileTag", fileTags.ToString());
        }

        /// <summary>
        /// Builds the cycle storages and add the stream needed for this cycle.
        /// </summary>
        /// <param name="run">The run containing the cycles.</param>
        /// <param name="rootStorage">The RootStorage in which the cycle(s) should be placed.</param>
        /// <param name="includeInjectionDataToKeywords">if set to <c>true</c> [include injection data to keywords].</param>
        /// <param name="useT200Export"></param>
        private static void BuildCycleStoragesBlr(Run run, CompoundFile.IO.CompoundFile rootStorage, bool includeInjectionDataToKeywords, bool useT200Export)
        {
            // one cycle storage per cycle.
            foreach (var cycle in run.Cycles)
            {
                // The step name is kept so it can become the curve APROG keyword. It may be null,
                // in which case BuildCycleKeywordData uses a fallback value.
                var aprogCycleMetadata = cycle.StepName;

                // Storage names follow cycle numbers, for example "_Cycle 3". Cycles are taken in
                // collection order here, while the report point table sorts them by number.
                var cycleStorage = rootStorage.CreateSubStorage("_Cycle " + cycle.CycleNumber);

                // The finally block disposes the cycle storage even when a stream below throws, so
                // each sub-storage is closed before the next cycle's storage is created.
                try
                {
                    var keywordBuilder = new StringBuilder();

                    // The keyword index starts with a "1" line, followed by tab-separated
                    // key/value lines.
                    keywordBuilder.Append("1\n");

                    if (cycle.StepName != null)
                    {
                        keywordBuilder.Append("AssayStep\t" + cycle.StepName + "\n");
                    }

                    // The purpose is always written, translated through StepPurposeTypeMap. An
                    // enum value missing from the map throws KeyNotFoundException here. Several
                    // purposes, such as RmaxControl and Immobilization, map to the same
                    // "Undefined" text.
                    keywordBuilder.Append("AssayStepPurpose" + "\t" + StepPurposeTypeMap[cycle.StepPurpose] + "\n");

                    // Temp here is the cycle's own Temperature property written with its default
                    // string conversion. The environment and the T200 curve keywords instead parse
                    // temperatures from the event parameters.
                    if (cycle.Temperature != null)
                    {
                        keywordBuilder.Append("Temp" + "\t" + cycle.Temperature + "\n");
                    }

                    foreach (var cycleMetaData in cycle.CycleMetaDataCollection)
                    {
                        // Metadata repeating AssayStep, AssayStepPurpose or Temp is skipped, so
                        // the property values above win and those keys are never listed twice. All
                        // other keys are written exactly as they appear in the collection.
                        if (cycleMetaData.Key != "AssayStep" && cycleMetaData.Key != "AssayStepPurpose" && cycleMetaData.Key != "Temp")
                        {
                            keywordBuilder.Append(cycleMetaData.Key + "\t" + cycleMetaData.Value + "\n");
                        }
                    }
                    cycleStorage.SaveStream("Keyword Index", keywordBuilder.ToString());

                    // The event log is written before the window storage; both are children of the
                    // same cycle storage.
                    BuildCycleEventStorageBlr(cycle, cycleStorage);

                    BuildCurvesStorageBlr(cycle, cycleStorage, aprogCycleMetadata, includeInjectionDataToKeywords, useT200Export);
                }
                finally
                {
                    if (cycleStorage != null)
                    {
                        cycleStorage.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// Gets the first cycle temperature.
        /// </summary>
        /// <param name="run"></param>
        /// <returns></returns>
        private static string GetFirstCycleTemperature(Run run)
        {
            // Cycles are scanned in collection order, not by cycle number, and the first non-empty
            // unrounded value wins. A run without any temperature token yields an empty string.
            foreach (var cycle in run.Cycles)
            {
                var temperature = GetCycleTemperature(cycle, false);

                if (!string.IsNullOrEmpty(temperature))
                {
                    return temperature;
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Gets the cycle temperature.
        /// </summary>
        /// <param name="cycle">The cycle.</param>
        /// <param name="roundToInteger">if set to <c>true</c> [round to integer].</param>
        /// <returns></returns>
        private static string GetCycleTemperature(Cycle cycle, bool roundToInteger)
        {
            // Events are checked in collection order, not by time, and the first event whose
            // parameters match decides the result. A cycle with no events, or with no match,
            // returns null.
            if (cycle.CycleEvents != null && cycle.CycleEvents.Count > 0)
            {
                foreach (var cycleEvent in cycle.CycleEvents)
                {
                    // The pattern looks for a "t" followed by digits and optional further groups,
                    // and captures everything after the "t" as temp. For parameters containing
                    // "t25.0", the capture is "25.0". The pattern is not anchored, so the first
                    // "t" followed by a digit anywhere in the text matches.
                    var tempMatch = Regex.Match(cycleEvent.EventParameters, "t(?<temp>[0-9]+(.[0-9]+)*)", RegexOptions.Compiled);

                    if (tempMatch.Success)
                    {
                        if (!roundToInteger)
                        {
                            return tempMatch.Groups["temp"].Value;
                        }

                        // Rounding parses the capture with invariant culture and uses Math.Round's
                        // default round-half-to-even mode: "24.5" gives 24, "25.5" gives 26 and
                        // "25.4" gives 25. A capture that double.Parse cannot read throws
                        // FormatException.
                        var convertedValue = (int)Math.Round(double.Parse(tempMatch.Groups["temp"].Value, NumberStyles.Float, CultureInfo.InvariantCulture));

                        return convertedValue.ToString(CultureInfo.InvariantCulture);
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Builds the Curve stream(s) and a single window stream containing the two curves.
        /// </summary>
        /// <param name="cycle">The current Cycle.</param>
        /// <param name="cycleStorage">The cycle storage where the curve storages should be placed.</param>
        /// <param name="aprogCycleMetadata">The step name.</param>
        /// <param name="includeInjectionDataToKeywords">Should the data include datails about injections.</param>
        /// <param name="useT200Export">Should data be exported as T200 values.</param>
        private static void BuildCurvesStorageBlr(Cycle cycle, CompoundFileStorage cycleStorage, string aprogCycleMetadata, bool includeInjectionDataToKeywords = true, bool useT200Export = true)
        {
            // only one winStorage regardless of the number of curves.
            using (var winStorage = cycleStorage.CreateSubStorage("_Window 1"))
            {
                // Exactly one window storage per cycle holds all of that cycle's curves, and its
                // Properties stream is fixed text.
                winStorage.SaveStream("Properties", "Caption=Sample\nTitle=Sensorgram\n");

                var curveOrderNumber = 0;

                // add all curvestorages to this window.
                // Sort by curve type, then by curve name
                var curveList = cycle.Curves.OrderBy(c => c.CurveType).ThenBy(c => c.CurveName);

                // Curves are ordered by curve type, then by name with the default string comparer,
                // and numbered from 1, so their sub-storages become "_Curve 1", "_Curve 2" and so
                // on. These numbers depend only on this ordering, not on any curve id.
                foreach (var curve in curveList)
                {
                    curveOrderNumber++;

                    BuildSpecificCurveStorageBlr(cycle, aprogCycleMetadata, includeInjectionDataToKeywords, winStorage, curveOrderNumber, curve, useT200Export);
                }
            }
        }

        /// <summary>
        /// Builds the specific curve storage Blr.
        /// </summary>
        /// <param name="cycle">The cycle.</param>
        /// <param name="aprogCycleMetadata">The aprog cycle metadata.</param>
        /// <param name="includeInjectionDataToKeywords">if set to <c>true</c> [include injection data to keywords].</param>
        /// <param name="windowStorage">The window storage.</param>
        /// <param name="curveNumber">The curve number.</param>
        /// <param name="curve">The curve.</param>
        /// <param name="useT200Values"></param>
        [SuppressMessage("Microsoft.Usage", "CA2202:Do not dispose objects multiple times")]
        private static void BuildSpecificCurveStorageBlr(Cycle cycle, string aprogCycleMetadata, bool includeInjectionDataToKeywords, CompoundFileStorage windowStorage, int curveNumber, Curve curve, bool useT200Values)
        {
            // 0x3, this is substituted for the xppath at the beginning of the byte array which defines the type of stream. 
            var startOfDataStreamType = Convert.ToChar(3);

            // Four stream names below carry a leading character with code 3 (U+0003) before the
            // visible name: APoints, RPoints, Keywords and Attributes. Labels, XYData, Segment 1,
            // Quality and UniqueId have no prefix.
            using (var curveStorage = windowStorage.CreateSubStorage("_Curve " + curveNumber))
            {
                curveStorage.SaveStream(startOfDataStreamType + "APoints", "1\n");

                // Only sensorgram curve types are renamed. That path reads curve.Spot.FlowChannel,
                // so such curves need a Spot; all other curves keep their stored name.
                var curveName = curve.CurveType == CurveType.Sensorgram || curve.CurveType == CurveType.SensorgramReferenceSubtracted
                    ? ParseCurveName(curve.CurveName, curve.Spot.FlowChannel)
                    : curve.CurveName;

                // Labels holds five lines in fixed order: curve name, X axis type, X axis unit, Y
                // axis type and Y axis unit, each ending with a newline.
                curveStorage.SaveStream("Labels", curveName + "\n" + curve.AxisTypeX.Type + "\n" + curve.AxisTypeX.Unit + "\n" + curve.AxisTypeY.Type + "\n" + curve.AxisTypeY.Unit + "\n");

                var rPointBuilder = new StringBuilder();
                rPointBuilder.Append("1\n");

                // Report points are sorted by the centre of their window, Time plus half of
                // Window. For example, a point at Time 10 with Window 4 sorts at 12, and one at
                // Time 11 with Window 0 sorts at 11, so the second is listed first. Each row holds
                // time, window, baseline flag and name, separated by tabs.
                foreach (var reportPoint in curve.ReportPoints.OrderBy(x => x.Time + (x.Window / 2d)))
                {
                    // Time uses TimeFormat, so at most three decimals are kept and trailing zeros
                    // are dropped: 12.3456 becomes "12.346" and 12.5 stays "12.5". Window uses its
                    // default string conversion.
                    rPointBuilder.Append(reportPoint.Time.ToString(TimeFormat, CultureInfo.InvariantCulture) + "\t");
                    rPointBuilder.Append(reportPoint.Window + "\t");

                    // Baseline points are flagged -1; all other points are flagged 0.
                    if (reportPoint.BaseLine)
                    {
                        rPointBuilder.Append("-1\t");
                    }
                    else
                    {
                        rPointBuilder.Append("0\t");
                    }

                    rPointBuilder.Append(reportPoint.Name + "\n");
                }

                curveStorage.SaveStream(startOfDataStreamType + "RPoints", rPointBuilder.ToString());

                // The keyword text is built per curve but merges in cycle data, so curves of the
                // same cycle share cycle-level keywords unless their own metadata overrides them.
                var keyWordNames = BuildCycleKeywordData(cycle, aprogCycleMetadata, includeInjectionDataToKeywords, curve, useT200Values);

                curveStorage.SaveStream(startOfDataStreamType + "Keywords", keyWordNames);

                // file check on solrato file analyser. 
                curveStorage.SaveStream(startOfDataStreamType + "Attributes", "Color=FF\nLine=0\nMarker=0\nMarkerSize=0\nOverlay=0\n");

                // The XY values are created once and then used by whichever of the two layouts
                // below applies.
                var converter = curve.CreateXyValues();

                // Delta curves are written as a Segment 1 stream plus a Quality stream; all other
                // curves as a single XYData stream. The UniqueId stream further down is written in
                // both cases.
                if (!curve.IsDeltaCurve())
                {
                    var xyCurveData = BuildXyCurveData(converter);

                    using (var xyDataStream = curveStorage.CreateStream("XYData"))
                    {
                        xyDataStream.WriteAll(xyCurveData);
                    }
                }
                else
                {
                    var segmentedCurveYData = BuildSegmentedCurveYData(curve, converter);

                    using (var segmentStream = curveStorage.CreateStream("Segment 1"))
                    {
                        segmentStream.WriteAll(segmentedCurveYData);
                    }

                    // Quality is four 4-byte little-endian values: int 1, int 1, float 0 and int
                    // 1, 16 bytes in total. The int literals select the int overload of Write, so
                    // each takes four bytes.
                    using (var memoryStream = new MemoryStream())
                    using (var binaryWriter = new BinaryWriter(memoryStream))
                    {
                        binaryWriter.Write(1);
                        binaryWriter.Write(1);
                        binaryWriter.Write(0.0f);
                        binaryWriter.Write(1);

                        using (var qualityStream = curveStorage.CreateStream("Quality"))
                        {
                            qualityStream.WriteAll(memoryStream.ToArray());
                        }
                    }
                }

                // UniqueId is also 16 bytes: a uint that is 1 for delta curves and 6 otherwise,
                // the curve type as a uint, the int 1000000 and the uint 1. The curve type is cast
                // directly from the enum, so its numeric value ends up in the file.
                using (var memoryStream = new MemoryStream())
                using (var binaryWriter = new BinaryWriter(memoryStream))
                {
                    if (curve.IsDeltaCurve())
                    {
                        binaryWriter.Write(1U);
                    }
                    else
                    {
                        binaryWriter.Write(6U);
                    }

                    binaryWriter.Write((uint)curve.CurveType);
                    binaryWriter.Write(1000000);
                    binaryWriter.Write(1U);

                    using (var uniqueIdStream = curveStorage.CreateStream("UniqueId"))
                    {
                        uniqueIdStream.WriteAll(memoryStream.ToArray());
                    }
                }
            }
        }

        /// <summary>
        /// Builds the segmented curve y data.
        /// </summary>
        /// <param name="curve">The curve.</param>
        /// <param name="convertedCurve">The converted curve.</param>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Usage", "CA2202:Do not dispose objects multiple times")]
        private static byte[] BuildSegmentedCurveYData(Curve curve, XyValues convertedCurve)
        {
            // The segment layout is: int 1, int 1, double X offset, double X delta, double 0,
            // double 1, int point count, then one float per Y value. The header is 4+4+8+8+8+8+4 =
            // 44 bytes, so 100 points give 44 + 400 = 444 bytes.
            using (var byteBuffer = new MemoryStream())
            using (var writer = new BinaryWriter(byteBuffer))
            {
                var yData = convertedCurve.YValues;

                // write dataAreaType
                writer.Write(1);

                // write index type
                writer.Write(1);

                // Only the first XDeltaValues entry is used. An empty collection makes First throw
                // InvalidOperationException.
                var xValue = curve.XDeltaValues.First();

                // The offset double is always written, as 0 when no offset is present.
                if (xValue.Offset != null)
                {
                    // write xOffset
                    writer.Write((double)xValue.Offset.Value);
                }
                else
                {
                    writer.Write(0d);
                }

                // write xDelta
                writer.Write((double)xValue.DeltaValue);

                // write X position (this is y after rotate, and "Resonace delta" is x), allways write 0.00
                writer.Write(0d);

                // write Y Scaling, allways 1
                writer.Write(1d);

                // write data points
                writer.Write(convertedCurve.Length);

                // The count written above is convertedCurve.Length, while this loop writes every Y
                // value, so readers rely on the two being equal. Each value is narrowed to float,
                // which keeps only about seven significant digits.
                foreach (var t in yData)
                {
                    writer.Write((float)t);
                }

                return byteBuffer.ToArray();
            }
        }

        /// <summary>
        /// Builds the Xy curve data.
        /// </summary>
        /// <param name="convertedCurve">The converted curve.</param>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Usage", "CA2202:Do not dispose objects multiple times")]
        private static byte[] BuildXyCurveData(XyValues convertedCurve)
        {
            // The XY layout is: int 1, int 1, int point count, then all X values, then all Y
            // values as floats. X values go through the Write overload for their own element type,
            // whereas Y values are always narrowed to float. The header is 12 bytes.
            using (var byteBuffer = new MemoryStream())
            using (var writer = new BinaryWriter(byteBuffer))
            {
                var xData = convertedCurve.XValues;
                var yData = convertedCurve.YValues;

                // write dataAreaType
                writer.Write(1);

                // write index type
                writer.Write(1);

                // write data points
                writer.Write(convertedCurve.Length);

                foreach (var t in xData)
                {
                    writer.Write(t);
                }

                foreach (var t in yData)
                {
                    writer.Write((float)t);
                }

                return byteBuffer.ToArray();
            }
        }

        /// <summary>
        /// Builds the curve keyword data.
        /// </summary>
        /// <param name="cycle">The cycle.</param>
        /// <param name="aprogCycleMetadata">The aprog cycle metadata.</param>
        /// <param name="includeInjectionDataToKeywords">if set to <c>true</c> [include injection data to keywords].</param>
        /// <param name="curve">The curve.</param>
        /// <param name="useT200Values"></param>
        /// <returns></returns>
        private static string BuildCycleKeywordData(Cycle cycle, string aprogCycleMetadata, bool includeInjectionDataToKeywords, Curve curve, bool useT200Values)
        {
            // Curve metadata goes in first, so it takes priority over every default and cycle
            // value added later, because each later Add is guarded by ContainsKey. Duplicate keys
            // within the curve metadata itself make Add throw ArgumentException.
            var keywordDict = new Dictionary<string, string>();

            foreach (var curveMetaData in curve.CurveMetaDataCollection)
            {
                keywordDict.Add(curveMetaData.Key, curveMetaData.Value);
            }

            // APROG falls back to the cycle step name, and then to the fixed text "DontKnow".
            if (!keywordDict.ContainsKey("APROG"))
            {
                if (aprogCycleMetadata != null)
                {
                    keywordDict.Add("APROG", aprogCycleMetadata);
                }
                else
                {
                    keywordDict.Add("APROG", "DontKnow");
                }
            }

            // The key, spelled "DiodRow", gets the curve's DiodeRow, or "0" when the curve has
            // none.
            if (!keywordDict.ContainsKey("DiodRow"))
            {
                if (curve.DiodeRow != null)
                {
                    keywordDict.Add("DiodRow", curve.DiodeRow.ToString());
                }
                else
                {
                    keywordDict.Add("DiodRow", "0");
                }
            }

            // Fc and Channel use the spot's flow cell and flow channel with invariant formatting,
            // or "0" when the curve has no Spot. For example, curve metadata Fc=3 keeps "3" even
            // if the spot's flow cell is 1.
            if (!keywordDict.ContainsKey("Fc"))
            {
                if (curve.Spot != null)
                {
                    keywordDict.Add("Fc", curve.Spot.FlowCell.ToString(CultureInfo.InvariantCulture));
                }
                else
                {
                    keywordDict.Add("Fc", "0");
                }
            }

            // Curve metadata named "Channel" stops the default Channel from being added.
            if (!keywordDict.ContainsKey("Channel"))
            {
                if (curve.Spot != null)
                {
                    keywordDict.Add("Channel", curve.Spot.FlowChannel.ToString(CultureInfo.InvariantCulture));
                }
                else
                {
                    keywordDict.Add("Channel", "0");
                }
            }

            if (!keywordDict.ContainsKey("Warning"))
            {
                keywordDict.Add("Warning", curve.WarningType.ToString());
            }

            // In the keyword index, AssayStepPurpose is always taken from the map; here, curve
            // metadata with the same key can override the mapped value.
            if (!keywordDict.ContainsKey("AssayStepPurpose"))
            {
                keywordDict.Add("AssayStepPurpose", StepPurposeTypeMap[cycle.StepPurpose]);
            }

            // The rounded temperature is added only for T200 export, and only when a temperature
            // token is found in the events. Otherwise, Temp may still come from cycle metadata in
            // the next loop, or be absent.
            if (!keywordDict.ContainsKey("Temp") & useT200Values)
            {
                var cycleTemperature = GetCycleTemperature(cycle, true);

                if (cycleTemperature != null)
                {
                    keywordDict.Add("Temp", cycleTemperature);
                }
            }

            // Cycle metadata fills only keys that are still missing, so it ranks below both the
            // curve metadata and the defaults above.
            foreach (var cycleMetaData in cycle.CycleMetaDataCollection)
            {
                if (!keywordDict.ContainsKey(cycleMetaData.Key))
                {
                    keywordDict.Add(cycleMetaData.Key, cycleMetaData.Value);
                }
            }

            // Injection keywords come last and are guarded the same way, so they cannot replace
            // anything already present.
            if (includeInjectionDataToKeywords)
            {
                GenerateInjectionDataKeywords(curve, keywordDict);
            }

            var dictString = new StringBuilder();

            // The text starts with "Version=1" and then has one "key=value" line for each entry,
            // in the dictionary's enumeration order.
            dictString.Append("Version=1\n");

            foreach (var key in keywordDict.Keys)
            {
                dictString.Append(key + "=" + keywordDict[key] + "\n");
            }

            return dictString.ToString();
        }

        /// <summary>
        /// Generates the injection data keywords.
        /// </summary>
        /// <param name="curve"></param>
        /// <param name="keywordDict">The keyword dict.</param>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Added to ARCH backlog.")]
        private static void GenerateInjectionDataKeywords(Curve curve, Dictionary<string, string> keywordDict)
        {
            // analyteInjectNumber counts only SingleCycleKinetics injections, in Index order,
            // giving keys Sample_1_Conc_#1, Sample_1_Conc_#2 and so on. An injection without a
            // concentration still advances the counter, which leaves a gap in the key numbers.
            var analyteInjectNumber = 0;

            // First loop is to fetch first sample injection (Not only "Analyte")
            foreach (var injectData in curve.InjectDataCollection.OrderBy(x => x.Index))
            {
                if (injectData.InjectType == InjectionType.SingleCycleKinetics)
                {
                    analyteInjectNumber++;

                    if (!keywordDict.ContainsKey("Sample_1_Conc_#" + analyteInjectNumber))
                    {
                        if (injectData.Concentration != null)
                        {
                            keywordDict.Add("Sample_1_Conc_#" + analyteInjectNumber, ((float)injectData.Concentration).ToString(CultureInfo.InvariantCulture));
                        }
                    }

                    // Molecular weight and sample name are taken only from the first
                    // SingleCycleKinetics injection. The MW guard also treats an existing
                    // "Sample_1_MW" key from metadata as present, which stops "Sample_1_MW#" from
                    // being written.
                    if (analyteInjectNumber == 1)
                    {
                        if (!keywordDict.ContainsKey("Sample_1_MW") && !keywordDict.ContainsKey("Sample_1_MW#"))
                        {
                            if (injectData.MolecularWeight != null)
                            {
                                keywordDict.Add("Sample_1_MW#", ((float)injectData.MolecularWeight).ToString(CultureInfo.InvariantCulture));
                            }
                        }

                        if (!keywordDict.ContainsKey("Sample_1_Sample") && injectData.Solution != null)
                        {
                            keywordDict.Add("Sample_1_Sample", injectData.Solution);
                        }
                    }
                }

                // For Analyte and Dual, the first injection with a value wins for each key,
                // because every Add is guarded by ContainsKey.
                if (injectData.InjectType == InjectionType.Analyte || injectData.InjectType == InjectionType.Dual)
                {
                    // Sample_1_Conc# carries no injection number, unlike the single-cycle keys
                    // above, so at most one concentration is written for all Analyte and Dual
                    // injections together.
                    if (!keywordDict.ContainsKey("Sample_1_Conc#"))
                    {
                        if (injectData.Concentration != null)
                        {
                            keywordDict.Add("Sample_1_Conc#", ((float)injectData.Concentration).ToString(CultureInfo.InvariantCulture));
                        }
                    }

                    if (!keywordDict.ContainsKey("Sample_1_MW") && !keywordDict.ContainsKey("Sample_1_MW#"))
                    {
                        if (injectData.MolecularWeight != null)
                        {
                            keywordDict.Add("Sample_1_MW#", ((float)injectData.MolecularWeight).ToString(CultureInfo.InvariantCulture));
                        }
                    }

                    if (!keywordDict.ContainsKey("Sample_1_Sample") && injectData.Solution != null)
                    {
                        keywordDict.Add("Sample_1_Sample", injectData.Solution);
                    }

                    if (!keywordDict.ContainsKey("Sample_1_Blank"))
                    {
                        // Blank is found by a case-insensitive key match. A missing entry or an
                        // empty value adds nothing, so a later injection can still supply it.
                        var blankMetaData = injectData.InjectMetaDataCollection.FirstOrDefault(i => string.Equals(i.Key, "Blank", StringComparison.OrdinalIgnoreCase));

                        if (!string.IsNullOrEmpty(blankMetaData?.Value))
                        {
                            keywordDict.Add("Sample_1_Blank", blankMetaData.Value);
                        }
                    }

                    if (!keywordDict.ContainsKey("Sample_1_D#"))
                    {
                        // The D value is looked up first by a case-insensitive exact key "D", then
                        // by the first key starting with "Diffu", compared case-sensitively. For
                        // example, metadata {Diffusion: 1e-10} with no "D" key gives
                        // Sample_1_D#=1e-10.
                        var dMetaData = injectData.InjectMetaDataCollection.FirstOrDefault(i => string.Equals(i.Key, "D", StringComparison.OrdinalIgnoreCase)) ??
                            injectData.InjectMetaDataCollection.FirstOrDefault(i => i.Key.StartsWith("Diffu", StringComparison.Ordinal));

                        if (!string.IsNullOrEmpty(dMetaData?.Value))
                        {
                            keywordDict.Add("Sample_1_D#", dMetaData.Value);
                        }
                    }

                    if (!keywordDict.ContainsKey("Sample_1_Dilution#"))
                    {
                        // Dilution uses the same two-step search: an exact case-insensitive
                        // "Dilution" key first, then any key starting with "Dilution" compared
                        // case-sensitively, such as "DilutionFactor".
                        var dMetaData = injectData.InjectMetaDataCollection.FirstOrDefault(i => string.Equals(i.Key, "Dilution", StringComparison.OrdinalIgnoreCase)) ??
                            injectData.InjectMetaDataCollection.FirstOrDefault(i => i.Key.StartsWith("Dilution", StringComparison.Ordinal));

                        if (!string.IsNullOrEmpty(dMetaData?.Value))
                        {
                            keywordDict.Add("Sample_1_Dilution#", dMetaData.Value);
                        }
                    }
                }
            }

            // The second pass numbers injections from 1 in collection order, without the sort by
            // Index used in the first pass, so the N_ prefixes follow the stored order.
            var injectCounter = 0;

            // Second loop is to fetch general inject info 
            foreach (var injectData in curve.InjectDataCollection)
            {
                injectCounter++;
                // Each injection gets its own block of keys, such as "2_StartTime" and "2_Flow"
                // for the second injection.
                AddKeywordsForInjection(keywordDict, injectCounter, injectData);
            }
        }

        /// <summary>
        /// Adds all keywords for classic atrax compatibility for an inject action.
        /// </summary>
        /// <param name="keywordDict">The keyword dict.</param>
        /// <param name="injectCounter">The inject counter.</param>
        /// <param name="inject">The inject data.</param>
        private static void AddKeywordsForInjection(Dictionary<string, string> keywordDict, int injectCounter, InjectData inject)
        {
            // Every key is prefixed with the injection counter and added only when missing, so
            // metadata that already holds a key such as "1_Flow" wins.
            if (!keywordDict.ContainsKey(injectCounter + "_InjectId"))
            {
                keywordDict.Add(injectCounter + "_InjectId", inject.InjectType.ToString());
            }

            if (!keywordDict.ContainsKey(injectCounter + "_StartTime"))
            {
                // Times and flow use TimeFormat with invariant culture: 30 becomes "30" and
                // 30.12345 becomes "30.123".
                keywordDict.Add(injectCounter + "_StartTime", inject.StartTime.ToString(TimeFormat, CultureInfo.InvariantCulture));
            }

            if (!keywordDict.ContainsKey(injectCounter + "_StopTime"))
            {
                // A missing StopTime gives the literal "0.0", which differs from the "0" that
                // TimeFormat produces for zero.
                if (inject.StopTime != null)
                {
                    keywordDict.Add(injectCounter + "_StopTime", ((double)inject.StopTime).ToString(TimeFormat, CultureInfo.InvariantCulture));
                }
                else
                {
                    keywordDict.Add(injectCounter + "_StopTime", "0.0");
                }
            }

            // Position is added as it is, even when null, which writes the key with an empty
            // value.
            if (!keywordDict.ContainsKey(injectCounter + "_Position"))
            {
                keywordDict.Add(injectCounter + "_Position", inject.Position);
            }

            if (!keywordDict.ContainsKey(injectCounter + "_Flow"))
            {
                keywordDict.Add(injectCounter + "_Flow", inject.Flow.ToString(TimeFormat, CultureInfo.InvariantCulture));
            }

            if (!keywordDict.ContainsKey(injectCounter + "_DissStartTime"))
            {
                // _DissStartTime is filled from StopTime, the same value used for _StopTime, so
                // the two keys always agree.
                if (inject.StopTime != null)
                {
                    keywordDict.Add(injectCounter + "_DissStartTime", ((double)inject.StopTime).ToString(TimeFormat, CultureInfo.InvariantCulture));
                }
                else
                {
                    keywordDict.Add(injectCounter + "_DissStartTime", "0.0");
                }
            }

            // _DissStopTime comes from DissociationEndTime, or "0.0" when that is not set.
            if (!keywordDict.ContainsKey(injectCounter + "_DissStopTime"))
            {
                if (inject.DissociationEndTime != null)
                {
                    keywordDict.Add(injectCounter + "_DissStopTime", ((double)inject.DissociationEndTime).ToString(TimeFormat, CultureInfo.InvariantCulture));
                }
                else
                {
                    keywordDict.Add(injectCounter + "_DissStopTime", "0.0");
                }
            }

            if (!keywordDict.ContainsKey(injectCounter + "_Warning"))
            {
                // The injection's WarningType is written only when StopTime is set; injections
                // without a StopTime report WarningType.None.
                if (inject.StopTime != null)
                {
                    keywordDict.Add(injectCounter + "_Warning", inject.WarningType.ToString());
                }
                else
                {
                    keywordDict.Add(injectCounter + "_Warning", WarningType.None.ToString());
                }
            }

            // Solution, PlateIdentity, Conc and MW are left out entirely when null, rather than
            // written with a default.
            if (!keywordDict.ContainsKey(injectCounter + "_Solution"))
            {
                if (inject.Solution != null)
                {
                    keywordDict.Add(injectCounter + "_Solution", inject.Solution);
                }
            }

            if (!keywordDict.ContainsKey(injectCounter + "_PlateIdentity"))
            {
                if (inject.PlateIdentity != null)
                {
                    keywordDict.Add(injectCounter + "_PlateIdentity", inject.PlateIdentity);
                }
            }

            if (!keywordDict.ContainsKey(injectCounter + "_Purpose"))
            {
                keywordDict.Add(injectCounter + "_Purpose", inject.ControlType.ToString());
            }

            if (!keywordDict.ContainsKey(injectCounter + "_Conc"))
            {
                if (inject.Concentration != null)
                {
                    // Concentration and molecular weight are narrowed to float before invariant
                    // formatting, so only about seven significant digits survive.
                    keywordDict.Add(injectCounter + "_Conc", ((float)inject.Concentration).ToString(CultureInfo.InvariantCulture));
                }
            }

            if (!keywordDict.ContainsKey(injectCounter + "_MW"))
            {
                if (inject.MolecularWeight != null)
                {
                    keywordDict.Add(injectCounter + "_MW", ((float)inject.MolecularWeight).ToString(CultureInfo.InvariantCulture));
                }
            }

            // Every injection metadata entry is copied under "N_X_key", for example "1_X_Buffer"
            // for key Buffer on the first injection.
            foreach (var injectMetaData in inject.InjectMetaDataCollection)
            {
                if (!keywordDict.ContainsKey(injectCounter + "_X_" + injectMetaData.Key))
                {
                    keywordDict.Add(injectCounter + "_X_" + injectMetaData.Key, injectMetaData.Value);
                }
            }
        }

        /// <summary>
        /// Parses the name of the curve.
        /// </summary>
        /// <param name="curveName">Name of the curve.</param>
        /// <param name="channel">The FlowChannel of the Spot.</param>
        /// <returns>The parsed curve name</returns>
        private static string ParseCurveName(string curveName, short channel)
        {
            // Names without "Fc=" (ordinal, case-sensitive) are returned unchanged.
            if (!curveName.Contains("Fc="))
            {
                return curveName;
            }

            // Everything after the first "Fc=" becomes the Spot part, while the Fc number is taken
            // from the channel argument. For example, "Sensorgram Fc=2" with channel 4 returns
            // "Sensorgram Fc=4 Spot=2".
            var spotNumberIndex = curveName.IndexOf("Fc=", StringComparison.Ordinal) + 3;

            var spot = curveName.Substring(spotNumberIndex);

            return "Sensorgram Fc=" + channel + " Spot=" + spot;
        }

        /// <summary>
        /// Builds the ReportPoints Table Stream
        /// </summary>
        /// <param name="run">The Run object..</param>
        /// <param name="rootStorage">The RootStorage of the Blr File.</param>
        private static void BuildReportPointTableBlr(Run run, CompoundFile.IO.CompoundFile rootStorage)
        {
            // The header must be built first, because it collects the metadata keys and returns
            // the dictionaries that the body fills, which keeps header columns and row values
            // aligned. A single newline separates the header from the body, and each body row ends
            // with its own newline.
            var headerResult = BuildReportPointTableHeader(run);

            var rPointTable = headerResult.ReportPointTable;

            rPointTable.Append("\n");

            var rPointTableBody = BuildReportPointTableBody(run, headerResult.CycleMetadataKeys, headerResult.CurveMetadataKeys);

            rPointTable.Append(rPointTableBody);

            rootStorage.SaveStream("RPoint Table", rPointTable.ToString());
        }

        /// <summary>
        /// Builds the report point table body. Public to enable in-class testing.
        /// </summary>
        /// <param name="run">The run.</param>
        /// <param name="cycleMetadataKeys">The cycle metadata keys.</param>
        /// <param name="curveMetadataKeys">The curve metadata keys.</param>
        /// <returns></returns>
        /// <exception cref="System.ArgumentNullException">run</exception>
        public static StringBuilder BuildReportPointTableBody(Run run, Dictionary<string, string> cycleMetadataKeys,
            Dictionary<string, string> curveMetadataKeys)
        {
            // The method is public, so it checks run itself; the dictionaries are expected to come
            // from BuildReportPointTableHeader for the same run.
            if (run == null)
            {
                throw new ArgumentNullException("run");
            }

            var rPointTable = new StringBuilder();

            // Cycles are sorted by number and, within each cycle, curves by flow channel and then
            // flow cell, with curves lacking a Spot sorted as 0. These orders match the ones used
            // when the header keys were collected.
            var cycles = run.Cycles.OrderBy(x => x.CycleNumber);

            foreach (var cycle in cycles)
            {
                // The shared dictionaries act as per-row value slots. Clearing them first stops a
                // value from one cycle leaking into a later cycle that lacks that key. Only keys
                // already in the header are filled; any others are ignored.
                ClearValues(cycleMetadataKeys);

                foreach (var cycleMetaData in cycle.CycleMetaDataCollection)
                {
                    if (cycleMetadataKeys.ContainsKey(cycleMetaData.Key))
                    {
                        cycleMetadataKeys[cycleMetaData.Key] = cycleMetaData.Value;
                    }
                }

                var curves = cycle.Curves.OrderBy(x => x.Spot == null ? 0 : x.Spot.FlowChannel).ThenBy(y => y.Spot == null ? 0 : y.Spot.FlowCell);

                foreach (var curve in curves)
                {
                    // Curve slots are cleared for every curve, for the same reason as the cycle
                    // slots.
                    ClearValues(curveMetadataKeys);

                    foreach (var curveMetaData in curve.CurveMetaDataCollection)
                    {
                        if (curveMetadataKeys.ContainsKey(curveMetaData.Key))
                        {
                            curveMetadataKeys[curveMetaData.Key] = curveMetaData.Value;
                        }
                    }

                    // Report points use the same window-centre ordering as the per-curve RPoints
                    // streams.
                    foreach (var reportPoint in curve.ReportPoints.OrderBy(x => x.Time + (x.Window / 2d)))
                    {
                        AppendReportPointData(rPointTable, cycleMetadataKeys, curveMetadataKeys, cycle, curve, reportPoint);
                    }
                }
            }

            return rPointTable;
        }

        /// <summary>
        /// Appends the report point data.
        /// </summary>
        /// <param name="rpointTableBuilder">The rpoint table builder.</param>
        /// <param name="cycleMetadataKeys">The cycle metadata keys.</param>
        /// <param name="curveMetadataKeys">The curve metadata keys.</param>
        /// <param name="cycle">The cycle.</param>
        /// <param name="curve">The curve.</param>
        /// <param name="reportPoint">The report point.</param>
        private static void AppendReportPointData(
            StringBuilder rpointTableBuilder,
            Dictionary<string, string> cycleMetadataKeys,
            Dictionary<string, string> curveMetadataKeys,
            Cycle cycle,
            Curve curve,
            ReportPoint reportPoint)
        {
            // Values are collected in the same order as the 19 fixed header columns, followed by
            // one value per cycle metadata key and one per curve metadata key, and are then joined
            // with tabs.
            var returnList = new List<string>();

            returnList.Add(cycle.CycleNumber.ToString(NumberFormatInfo.InvariantInfo));

            if (curve.Spot != null)
            {
                returnList.Add(curve.Spot.FlowChannel.ToString(NumberFormatInfo.InvariantInfo));
                // Fc comes from the curve name text, not from Spot.FlowCell, while Channel uses
                // the spot's flow channel. A curve without a Spot gets "NA" in both columns.
                returnList.Add(GetFlowcellFromCurveName(curve.CurveName));
            }
            else
            {
                returnList.Add("NA");
                returnList.Add("NA");
            }

            string cycleName;

            // The AProg column holds the CycleName metadata. TryGetValue fails only when no cycle
            // in the run has CycleName, which gives "NA". A cycle without it, while other cycles
            // have it, shows an empty value, because its slot was cleared.
            if (cycleMetadataKeys.TryGetValue("CycleName", out cycleName))
            {
                returnList.Add(cycleName);
            }
            else
            {
                returnList.Add("NA");
            }

            // A missing DiodeRow shows "NA" here, whereas the curve keywords use "0".
            returnList.Add(curve.DiodeRow?.ToString(NumberFormatInfo.InvariantInfo) ?? "NA");
            // Time here uses the default invariant format with full precision, not TimeFormat.
            returnList.Add(reportPoint.Time.ToString(CultureInfo.InvariantCulture));
            returnList.Add(reportPoint.Window.ToString(NumberFormatInfo.InvariantInfo));

            // Missing numeric results are written as "0", so an absent value looks the same as a
            // real zero.
            if (reportPoint.AbsoluteResponse != null)
            {
                returnList.Add(((double)reportPoint.AbsoluteResponse).ToString(CultureInfo.InvariantCulture));
            }
            else
            {
                returnList.Add("0");
            }

            if (reportPoint.SD != null)
            {
                returnList.Add(((double)reportPoint.SD).ToString(CultureInfo.InvariantCulture));
            }
            else
            {
                returnList.Add("0");
            }

            if (reportPoint.Slope != null)
            {
                returnList.Add(((double)reportPoint.Slope).ToString(CultureInfo.InvariantCulture));
            }
            else
            {
                returnList.Add("0");
            }

            if (reportPoint.Lrsd != null)
            {
                returnList.Add(((double)reportPoint.Lrsd).ToString(CultureInfo.InvariantCulture));
            }
            else
            {
                returnList.Add("0");
            }

            // The Quality column is always "Ok", and Baseline is written as "True" or "False".
            returnList.Add("Ok");
            returnList.Add(reportPoint.BaseLine ? "True" : "False");

            if (reportPoint.RelativeResponse != null)
            {
                returnList.Add(((double)reportPoint.RelativeResponse).ToString(CultureInfo.InvariantCulture));
            }
            else
            {
                returnList.Add("0");
            }

            returnList.Add(reportPoint.Name);

            if (reportPoint.MinValue != null)
            {
                returnList.Add(((double)reportPoint.MinValue).ToString(CultureInfo.InvariantCulture));
            }
            else
            {
                returnList.Add("0");
            }

            if (reportPoint.MaxValue != null)
            {
                returnList.Add(((double)reportPoint.MaxValue).ToString(CultureInfo.InvariantCulture));
            }
            else
            {
                returnList.Add("0");
            }

            if (!string.IsNullOrEmpty(cycle.StepName))
            {
                returnList.Add(cycle.StepName);
            }
            else
            {
                returnList.Add("NA");
            }

            // StepPurpose is the enum member name, not the StepPurposeTypeMap text used in the
            // keyword streams.
            returnList.Add(cycle.StepPurpose.ToString());

            // Dictionary values are read in the header's key order. The indexer assignments above
            // only overwrote existing keys, so the number of columns matches the header.
            foreach (var entry in cycleMetadataKeys)
            {
                returnList.Add(entry.Value);
            }

            foreach (var entry in curveMetadataKeys)
            {
                returnList.Add(entry.Value);
            }

            rpointTableBuilder.Append(string.Join("\t", returnList));
            rpointTableBuilder.Append("\n");
        }

        /// <summary>
        /// Gets the name of the flowcell from curve.
        /// </summary>
        /// <param name="curveName">Name of the curve.</param>
        /// <returns></returns>
        private static string GetFlowcellFromCurveName(string curveName)
        {
            // The pattern matches a case-insensitive "Fc=" followed by the run of non-whitespace
            // characters after it. For example, "Sensorgram Fc=2-1 Spot=3" gives "2-1", and a name
            // without "Fc=" gives "#na".
            var match = Regex.Match(curveName, @"Fc=(\S+)", RegexOptions.IgnoreCase);

            if (!match.Success)
            {
                return "#na";
            }

            return match.Groups[1].Value;
        }

        /// <summary>
        /// Builds the report point table header.
        /// </summary>
        /// <param name="run"></param>
        /// <returns></returns>
        /// <exception cref="System.ArgumentNullException">run</exception>
        public static ReportPointTableHeaderResult BuildReportPointTableHeader(Run run)
        {
            if (run == null)
            {
                throw new ArgumentNullException("run");
            }

            var rPointTableHeader = new StringBuilder();

            // There are 19 fixed columns, in the order in which AppendReportPointData writes its
            // values.
            rPointTableHeader.Append("Cycle" + "\t" + "Channel" + "\t" + "Fc" + "\t" + "AProg" + "\t" + "DiodRow" + "\t" + "Time" + "\t" + "Window" + "\t" + "AbsResp" + "\t" + "SD" + "\t" +
                "Slope" + "\t" + "LRSD" + "\t" + "Quality" + "\t" + "Baseline" + "\t" + "RelResp" + "\t" + "Id" + "\t" + "Min" + "\t" + "Max" + "\t" + "StepName" + "\t" + "StepPurpose");

            // Keys are collected from all cycles and curves in first-seen order, each with an
            // empty value. A key used by both a cycle and a curve gets two columns, one from each
            // dictionary.
            var cycleMetadataKeys = new Dictionary<string, string>();
            var curveMetadataKeys = new Dictionary<string, string>();

            var cycles = run.Cycles.OrderBy(x => x.CycleNumber);

            // Fetch all metadata keys
            foreach (var cycle in cycles)
            {
                foreach (var cycleMetaData in cycle.CycleMetaDataCollection)
                {
                    if (!cycleMetadataKeys.ContainsKey(cycleMetaData.Key))
                    {
                        cycleMetadataKeys.Add(cycleMetaData.Key, "");
                    }
                }

                var curves = cycle.Curves.OrderBy(x => x.Spot == null ? 0 : x.Spot.FlowChannel).ThenBy(y => y.Spot == null ? 0 : y.Spot.FlowCell);

                foreach (var curve in curves)
                {
                    foreach (var curveMetaData in curve.CurveMetaDataCollection)
                    {
                        if (!curveMetadataKeys.ContainsKey(curveMetaData.Key))
                        {
                            curveMetadataKeys.Add(curveMetaData.Key, "");
                        }
                    }
                }
            }

            // Columns are appended in dictionary enumeration order, which is also the order in
            // which the body reads the values.
            foreach (var key in cycleMetadataKeys)
            {
                rPointTableHeader.Append("\t" + key.Key);
            }

            foreach (var key in curveMetadataKeys)
            {
                rPointTableHeader.Append("\t" + key.Key);
            }

            // The same dictionary instances are handed back and reused by the body, so their keys
            // must not change between building the header and building the body.
            return new ReportPointTableHeaderResult(rPointTableHeader, cycleMetadataKeys, curveMetadataKeys);
        }

        /// <summary>
        /// Clears the values in the metaData dictionary.
        /// </summary>
        /// <param name="metaData">The dictionary containing metaData.</param>
        private static void ClearValues(Dictionary<string, string> metaData)
        {
            // The loop works over a copied key list, so it never enumerates the dictionary it
            // writes to. Keys stay in place; values become empty strings.
            var keys = metaData.Keys.ToList();

            foreach (var key in keys)
            {
                metaData[key] = "";
            }
        }

        /// <summary>
        /// Builds the cycle event Blr.
        /// </summary>
        /// <param name="cycle">The cycle.</param>
        /// <param name="cycleStorage">The cycle storage.</param>
        private static void BuildCycleEventStorageBlr(Cycle cycle, CompoundFileStorage cycleStorage)
        {
            // The event log text comes from the public builder, which rewrites event parameters on
            // copies rather than on the stored events.
            var eventLogData = CycleEventLogDataBuilder(cycle);

            cycleStorage.SaveStream("EventLog", eventLogData);
        }

        /// <summary>
        /// Returns copies of the cycle events, sorted by EventTime, with their parameters
        /// renumbered; the stored events are left untouched. Three counters carry state from one
        /// event to the next: injectIndex numbers injections across the whole cycle, internalIndex
        /// numbers injections inside a single-cycle-kinetics or dual group, and firstInject marks
        /// whether the next StartInject opens a new group. cycle.CycleEvents must be non-null here.
        /// </summary>
        private static List<CycleEvent> PreHandlingOfCycleEvents(Cycle cycle)
        {
            var newCycleEventList = new List<CycleEvent>();

            var injectIndex = 0;
            var internalIndex = 0;
            var firstInject = true;

            foreach (var cycleEvent in cycle.CycleEvents.OrderBy(r => r.EventTime))
            {
                // Only the id, event id, parameters and time are copied; any other CycleEvent
                // members keep their default values in the copy.
                var newCycleEvent = new CycleEvent
                {
                    CycleEventId = cycleEvent.CycleEventId,
                    EventId = cycleEvent.EventId,
                    EventParameters = cycleEvent.EventParameters,
                    EventTime = cycleEvent.EventTime
                };

                // This is a special case where we need to rename AddInjectToGroupPeak and StopInjectTogroupPeak to classic event log
                if (!string.IsNullOrEmpty(cycleEvent.EventParameters) && cycleEvent.EventParameters.EndsWith("iSingleCycleKinetics", StringComparison.Ordinal))
                {
                    // Matching is ordinal on the parameter suffix. The injection list comes from
                    // the cycle's first curve, so a cycle with such events needs at least one
                    // curve, otherwise First throws.
                    HandleSingleCycleKineticsOrDualCycleEvent(ref injectIndex, newCycleEvent, cycle.Curves.First().InjectDataCollection.ToList(), ref firstInject, ref internalIndex);

                    newCycleEventList.Add(newCycleEvent);

                    continue;
                }

                if (!string.IsNullOrEmpty(cycleEvent.EventParameters) && cycleEvent.EventParameters.EndsWith("iDUAL", StringComparison.Ordinal))
                {
                    // Dual events take the same path and share the same counters as
                    // single-cycle-kinetics events.
                    HandleSingleCycleKineticsOrDualCycleEvent(ref injectIndex, newCycleEvent, cycle.Curves.First().InjectDataCollection.ToList(), ref firstInject, ref internalIndex);

                    newCycleEventList.Add(newCycleEvent);

                    continue;
                }

                // This is a special case where we need to rename AddInjectToGroupPeak and StopInjectTogroupPeak to classic event log
                if (!string.IsNullOrEmpty(cycleEvent.EventParameters) && cycleEvent.EventParameters.EndsWith("iABA", StringComparison.Ordinal))
                {
                    // ABA events use their own grouping, but share injectIndex and firstInject
                    // with the other paths.
                    HandleAbaCycleEvent(ref injectIndex, newCycleEvent, ref firstInject);

                    newCycleEventList.Add(newCycleEvent);

                    continue;
                }

                // For plain events, each StartInject advances injectIndex, and that index is
                // applied to the StartInject, StartDissociate, StartWash and Inject events that
                // follow, up to the next StartInject. Their parameters must be non-null, because
                // UpdateEventParameters reads them.
                if (cycleEvent.EventId == (short)BlrApiCommandRepetoire.StartInject)
                {
                    injectIndex++;
                }

                if (cycleEvent.EventId == (short)BlrApiCommandRepetoire.StartInject
                    || cycleEvent.EventId == (short)BlrApiCommandRepetoire.StartDissociate
                    || cycleEvent.EventId == (short)BlrApiCommandRepetoire.StartWash
                    || cycleEvent.EventId == (short)BlrApiCommandRepetoire.Inject)
                {
                    UpdateEventParameters(newCycleEvent, injectIndex);
                }

                newCycleEventList.Add(newCycleEvent);
            }

            return newCycleEventList;
        }

        /// <summary>
        /// For ABA events, only the first StartInject of a group advances injectIndex and has its
        /// event id replaced by 113; later StartInjects in the group keep their id. Every ABA
        /// event, whatever its id, then gets the index through UpdateEventParameters, and a
        /// StartWash closes the group. Example: StartInject, StartInject, StartWash, StartInject
        /// get indexes 1, 1, 1, 2, and only the first and fourth have their id replaced.
        /// </summary>
        private static void HandleAbaCycleEvent(ref int injectIndex, CycleEvent newCycleEvent, ref bool firstInject)
        {
            if (newCycleEvent.EventId == (short)BlrApiCommandRepetoire.StartInject)
            {
                if (firstInject)
                {
                    firstInject = false;
                    injectIndex++;

                    newCycleEvent.EventId = 113;
                }
            }

            UpdateEventParameters(newCycleEvent, injectIndex);

            if (newCycleEvent.EventId == (short)BlrApiCommandRepetoire.StartWash)
            {
                firstInject = true;
            }
        }

        /// <summary>
        /// Every StartInject raises internalIndex, and the first one of a group also raises
        /// injectIndex. For StartInject, StartDissociate, StartWash and Inject events, the
        /// injection list is filtered by Index equal to injectIndex, and the suffix is rewritten
        /// only when more than one injection matches, using the type of the first match. Example:
        /// with injectIndex 1, the second StartInject of the group turns "...iSingleCycleKinetics"
        /// into "...iSample 1 #2". A StartWash then resets firstInject and internalIndex.
        /// </summary>
        private static void HandleSingleCycleKineticsOrDualCycleEvent(ref int injectIndex, CycleEvent newCycleEvent, List<InjectData> injectDataList, ref bool firstInject, ref int internalIndex)
        {
            if (newCycleEvent.EventId == (short)BlrApiCommandRepetoire.StartInject)
            {
                internalIndex++;

                if (firstInject)
                {
                    firstInject = false;
                    injectIndex++;
                }
            }

            // A local copy is needed because ref parameters cannot be captured by the lambda
            // below.
            var localInjectIndex = injectIndex;

            if (newCycleEvent.EventId == (short)BlrApiCommandRepetoire.StartInject
                || newCycleEvent.EventId == (short)BlrApiCommandRepetoire.StartDissociate
                || newCycleEvent.EventId == (short)BlrApiCommandRepetoire.StartWash
                || newCycleEvent.EventId == (short)BlrApiCommandRepetoire.Inject)
            {
                var injectDataList2 = injectDataList.Where(x => x.Index == localInjectIndex).ToList();

                // With one or zero matching injections, the parameters stay unchanged, and no
                // index is appended on this path.
                if (injectDataList2.Count > 1)
                {
                    // Triple inject analyte is not possible
                    if (injectDataList2.First().InjectType == InjectionType.SingleCycleKinetics)
                    {
                        newCycleEvent.EventParameters = newCycleEvent.EventParameters.Replace("iSingleCycleKinetics", "iSample " + injectIndex + " #" + internalIndex);
                    }

                    if (injectDataList2.First().InjectType == InjectionType.Dual)
                    {
                        newCycleEvent.EventParameters = newCycleEvent.EventParameters.Replace("iDUAL", "iGeneral " + injectIndex + ":Dual " + internalIndex);
                    }
                }
            }

            if (newCycleEvent.EventId == (short)BlrApiCommandRepetoire.StartWash)
            {
                firstInject = true;
                internalIndex = 0;
            }
        }

        /// <summary>
        /// Updates the event parameters with analyte #.
        /// </summary>
        /// <param name="newCycleEvent">The new cycle event.</param>
        /// <param name="injectIndex">The inject index.</param>
        private static void UpdateEventParameters(CycleEvent newCycleEvent, int injectIndex)
        {
            // An "iAnalyte" token becomes "iSample N", and any other text gets " N" appended.
            // Example with index 2: "p iAnalyte" becomes "p iSample 2" and "p iBuffer" becomes "p
            // iBuffer 2". Replace changes every occurrence in the text.
            if (newCycleEvent.EventParameters.Contains("iAnalyte"))
            {
                newCycleEvent.EventParameters = newCycleEvent.EventParameters.Replace("iAnalyte", "iSample " + injectIndex);
            }
            else
            {
                newCycleEvent.EventParameters = newCycleEvent.EventParameters + " " + injectIndex;
            }
        }

        /// <summary>
        /// Builds the cycle event log data.
        /// </summary>
        /// <param name="cycle">The cycle.</param>
        /// <returns></returns>
        /// <exception cref="System.ArgumentNullException">cycle</exception>
        public static string CycleEventLogDataBuilder(Cycle cycle)
        {
            if (cycle == null)
            {
                throw new ArgumentNullException("cycle");
            }

            var eventLogBuilder = new StringBuilder();

            // always 2, not much explanation regarding this field.
            eventLogBuilder.Append("2\n");

            var newCycleEventList = PreHandlingOfCycleEvents(cycle);

            foreach (var cycleEvent in newCycleEventList)
            {
                // Each line is "F", the event time, ";", the event id, ";" and then the
                // parameters, so an event without parameters ends with ";". The time and id use
                // their default string conversion.
                eventLogBuilder.Append("F" + cycleEvent.EventTime + ";" + cycleEvent.EventId + ";");

                if (cycleEvent.EventParameters != null && cycleEvent.EventParameters.Length > 0)
                {
                    string eventParameters = cycleEvent.EventParameters;

                    eventLogBuilder.Append(eventParameters);
                }

                eventLogBuilder.Append("\n");
            }

            // The final pass drops the fractional part after any f, F, v or V followed by digits,
            // both in the time prefix and inside parameters: "F12.75;3;v30.5" becomes "F12;3;v30".
            // Only the first fraction after such a token is removed, and a "t" temperature token
            // such as "t25.0" is left as it is.
            var regex = new Regex(@"([fFvV]\d+)(\.\d+)", RegexOptions.Multiline | RegexOptions.Compiled);

            return regex.Replace(eventLogBuilder.ToString(), "$1");
        }
    }
}
