/*
 * Exercises the result-file import end to end and its rules piece by piece. A fixture writes a
 * small result file as a folder tree under a unique temp directory. FolderBlrFileStorage serves
 * that tree to the reader through IBlrFileStorage, with files as streams and subfolders as
 * storages. Import calls the non-public static BlrFileReader.Read by reflection, then
 * BlrFileProcessor.Process with a fallback provider chosen from the run's application type. Each
 * test makes a fresh fixture, may overwrite or delete streams before Import, and disposes the
 * fixture to delete the tree; the parser rule tests call converters, parsers and correctors
 * directly without a file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Solrato.CompoundFile.IO;
using Solrato.Platform20.Common.Import;
using Solrato.Platform20.Common.Import.Parsers;
using Solrato.Platform20.Common.Import.Processor;
using Solrato.Platform20.Common.Import.Reader;
using Solrato.Platform20.Common.Import.TimeCorrections;
using Solrato.Platform20.DAL.Entity.Models;
using Xunit;

namespace Solrato.Tests.Import
{
    /// <summary>
    /// Test stand-in for the compound-file storage of a result file (ole32 structured storage does
    /// not exist under Mono): streams are files, sub-storages are folders.
    /// </summary>
    internal sealed class FolderBlrFileStorage : IBlrFileStorage
    {
        /// <summary>
        /// Folder that stands for this storage; every stream or sub-storage name is resolved
        /// relative to it.
        /// </summary>
        private readonly string _folder;

        public FolderBlrFileStorage(string folder) => _folder = folder;

        /// <summary>
        /// Gives null when no file of that name exists, so each stream getter below returns null
        /// for a missing stream instead of throwing; a folder with that name does not count as a
        /// stream.
        /// </summary>
        private string PathOf(string name) => File.Exists(Path.Combine(_folder, name)) ? Path.Combine(_folder, name) : null;

        public BlrFileKeyValueCollection GetKeyValueStream(string name) => PathOf(name) == null ? null : new BlrFileKeyValueCollection(GetLines(name));
        public BlrFileEventLogCollection GetEventLogStream(string name) => PathOf(name) == null ? null : new BlrFileEventLogCollection(GetLines(name));
        public byte[] GetBytes(string name) => PathOf(name) == null ? null : File.ReadAllBytes(PathOf(name));
        public string[] GetLines(string name) => PathOf(name) == null ? null : File.ReadAllLines(PathOf(name));
        public string GetText(string name) => PathOf(name) == null ? null : File.ReadAllText(PathOf(name));
        /// <summary>
        /// The key argument is not used; the text is wrapped in an x root element, so a stream
        /// holding one or several top-level elements parses as one document.
        /// </summary>
        public XDocument GetXDocument(string name, string key) => PathOf(name) == null ? null : XDocument.Parse("<x>" + GetText(name) + "</x>");
        /// <summary>
        /// Returns a storage rooted at the subfolder, or null if there is none, so nested names
        /// such as "_Cycle 1" then "_Window 1" are reached by chaining calls.
        /// </summary>
        public IBlrFileStorage GetStorage(string name) => Directory.Exists(Path.Combine(_folder, name)) ? new FolderBlrFileStorage(Path.Combine(_folder, name)) : null;
    }

    /// <summary>
    /// Writes a small result file (one cycle, one sample injection, a curve on flow cell 1 in two
    /// segments and one on flow cell 2) and runs the import steps of BlrFileImport.Import on it.
    /// </summary>
    public sealed class BlrImportFixture : IDisposable
    {
        /// <summary>
        /// A new GUID per fixture keeps concurrently running tests apart; Dispose removes this
        /// folder and everything under it.
        /// </summary>
        public string Root { get; } = Path.Combine(Path.GetTempPath(), "blrimport-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// The first test expects the run name "Kinetics 01", taken from this folder name without
        /// its extension.
        /// </summary>
        public string RunFolder => Path.Combine(Root, "Kinetics 01.blr");

        public BlrImportFixture()
        {
            // The first test expects Timestamp as an OLE automation date (45000.5) and RunTypeId
            // "kinetics" as the Mdl application type, which selects MdlFallbackProvider. It also
            // expects the product name "Solrato T200 Control" and version parts 3, 2, 1, 0 from
            // these lines.
            Write("Environment",
                "Application=Solrato T200 Control Software", "Version=3.2.1 (build 7)", "RunGUID=6f1c2a44-0b53-4b8e-9d55-1f6b8f0a1c01",
                "Timestamp=45000.5", "EndTime=45000.75", "UserName=Ann", "MethodFile=C:/methods/Kinetics.blm", "RunTypeId=kinetics",
                "RunType=Kinetics/Affinity", "InstrumentId=1234", "ProcessingUnit=T200 PU");
            // NoFcs=2 gives the two chip spots on flow cells 1 and 2. Entries keyed "1,1" carry
            // the ligand data, and the test expects the LigandMW value after the semicolon in the
            // comment as the molecular weight 15000.
            Write("Chip", "LotNo=L77", "Id=Chip-9", "DisplayName=Series S CM5", "FirstDockDate=45000", "IFCDesc=IFC T200", "IFC=M1",
                "NoFcs=2", "NoSpots=1", "Ligand1,1=Anti-X", "Level1,1=1500.5", "Comment1,1=fresh;LigandMW=15000");
            Write("FileTag", "ConcUnit=nM");
            Write("Notebook", "Run notes");
            // PARAM declares one cycle parameter, %c1Inj_diss, and the cycle line gives it 120 for
            // cycle 1; the test expects this as the dissociation time 120. DETECTION is copied to
            // the Detection keyword as "2-1".
            Write("AppData/ApplicationMethod", "DETECTION 2-1", "DEFINE APROG cyc1", "PARAM %c1Inj_diss", "END", "APROG cyc1 120");
            // Command c1 has a constant c1Inj_cont_time of 60, which becomes the contact time. Its
            // c1Inj_diss is marked variable, so its value comes from the cycle line of the
            // application method instead.
            var method = new XElement("method",
                new XElement("blocks", new XElement("block", new XAttribute("name", "Sample"), new XElement("cycleId", "cyc1"))),
                new XElement("cycles", new XElement("cycle", new XAttribute("cycleid", "cyc1"), new XElement("commandSequence",
                    new XElement("command", new XAttribute("id", "c1"), new XAttribute("name", "Sample"), new XAttribute("nameIdentifier", "1"),
                        new XElement("purpose", "Sample"),
                        new XElement("internalData",
                            new XElement("dataItem", new XAttribute("id", "c1Inj_cont_time"), new XElement("isVariable", "False"), new XElement("valueItem", new XElement("value", "60"))),
                            new XElement("dataItem", new XAttribute("id", "c1Inj_diss"), new XElement("isVariable", "True"))))))));
            // The method XML is kept serialized inside the value attribute of a string element
            // keyed MethodRunFile; EditMethod below unwraps and rewrites it the same way.
            Write("AppData/ApplicationTemplate", new XElement("string", new XAttribute("key", "MethodRunFile"), new XAttribute("value", method.ToString(SaveOptions.DisableFormatting))).ToString());
            // Times are in milliseconds: T10000 is read as 10 s, as the parser test shows with
            // T1500 as 1.5 s. The test expects start, stop and ready times of 10, 70 and 190 s
            // from the three "Sample 1" events. It also expects flow 30, position R1A1,
            // temperature 25 and the flow path "1,2" covering both flow cells.
            WriteEventLog("T0;27;c1,2", "T0;28;f30", "T0;14;t25", "T10000;33;iSample 1;f30;c1,2;pR1A1;v50", "T70000;34;iSample 1", "T190000;37;iSample 1");
            // The first segment has offset 0, step 0.5 and times 0, 0.5, 1; the second has offset
            // 1.5, step 1 and times 1.5, 2.5. The test expects one five-point curve with delta
            // entries starting at indexes 0 and 3.
            WriteCurve(1, 1, Segment(0, 0.5, 1, 2, 3), Segment(1.5, 1, 4, 5));
            // Four points at 0, 1, 2, 3 s. After the 0.16 s shift, the value read at 0.16 s is 1.6
            // and the value at 2.16 s is 21.6, and the test expects one point fewer.
            WriteCurve(2, 2, Segment(0, 1, 0, 10, 20, 30));
        }

        /// <summary>
        /// Creates parent folders as needed and overwrites any existing stream, which the spoil
        /// actions rely on. Lines are joined with "\n" and no trailing newline is added.
        /// </summary>
        public void Write(string name, params string[] lines)
        {
            var path = Path.Combine(RunFolder, name);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, string.Join("\n", lines));
        }

        /// <summary>
        /// Replaces the whole cycle 1 event log each time; the header line is always written first.
        /// </summary>
        public void WriteEventLog(params string[] lines) => Write("_Cycle 1/EventLog", new[] { "Time;Id;Parameters" }.Concat(lines).ToArray());

        /// <summary>
        /// Keys prefixed "Sample_1_" belong to the injection "Sample 1". Conc# and MW# become its
        /// concentration and molecular weight, and the unrecognised key "Extra" is expected as its
        /// only metadata entry.
        /// </summary>
        public void WriteCurve(int number, int flowCell, params byte[][] segments)
        {
            var curve = $"_Cycle 1/_Window 1/_Curve {number}";
            Write(curve + "/\u0003Keywords", $"Fc={flowCell}", "AssayStep=Sample", "AssayStepPurpose=Sample", "Sample_1_Sample=Analyte X",
                "Sample_1_Conc#=100", "Sample_1_MW#=150000", "Sample_1_Extra=foo");
            Write(curve + "/Labels", $"Fc {flowCell}", "Time", "s", "Response", "RU");
            // Two little-endian uint32 values. The "no supported curve kind" row turns the second
            // one into 2 and expects NoSensorgrams, so the import reads the second value as the
            // curve kind.
            WriteBytes(curve + "/UniqueId", BitConverter.GetBytes(1u).Concat(BitConverter.GetBytes(1u)).ToArray());
            for (var i = 0; i < segments.Length; i++)
            {
                // Segment streams are numbered from 1 in the order given.
                WriteBytes($"{curve}/Segment {i + 1}", segments[i]);
            }
        }

        public void WriteBytes(string name, byte[] bytes) => File.WriteAllBytes(Path.Combine(RunFolder, name), bytes);

        /// <summary>
        /// Layout: a 44-byte header with the offset as a double at byte 8, the step as a double at
        /// byte 16 and the point count as an int32 at byte 40, then one float32 per point from byte
        /// 44; all other header bytes stay zero. For example, Segment(0, 0.5, 1, 2, 3) is 44 + 12 =
        /// 56 bytes.
        /// </summary>
        public static byte[] Segment(double offset, double delta, params float[] yValues)
        {
            var bytes = new byte[44 + 4 * yValues.Length];
            BitConverter.GetBytes(offset).CopyTo(bytes, 8);
            BitConverter.GetBytes(delta).CopyTo(bytes, 16);
            BitConverter.GetBytes(yValues.Length).CopyTo(bytes, 40);
            for (var i = 0; i < yValues.Length; i++)
            {
                BitConverter.GetBytes(yValues[i]).CopyTo(bytes, 44 + 4 * i);
            }
            return bytes;
        }

        /// <summary>
        /// The steps of BlrFileImport.Import after the compound file is opened.
        /// </summary>
        public Run Import()
        {
            // Read takes the run path and a storage, so handing it a FolderBlrFileStorage skips
            // opening a compound file.
            var read = typeof(BlrFileReader).GetMethod("Read", BindingFlags.NonPublic | BindingFlags.Static, null, new[] { typeof(string), typeof(IBlrFileStorage) }, null);
            try
            {
                var results = (BlrFileReaderResults)read.Invoke(null, new object[] { RunFolder, new FolderBlrFileStorage(RunFolder) });
                // Process uses the application data read alongside the run and fills gaps through
                // the fallback provider; for the fixture's "kinetics" run type this is
                // MdlFallbackProvider.
                BlrFileProcessor.Process(results.Run, results.ApplicationData, FallbackProviderFactory.Create(results.Run.RunType.ApplicationType));
                return results.Run;
            }
            catch (TargetInvocationException e)
            {
                // Invoke wraps whatever Read throws in TargetInvocationException. Rethrowing the
                // inner exception lets the tests assert BlrFileImportException and parser
                // exception types directly.
                throw e.InnerException;
            }
        }

        public void Dispose()
        {
            Directory.Delete(Root, true);
        }
    }

    public class BlrFileImportTests
    {
        /// <summary>
        /// Reinterprets a curve's bytes as consecutive float32 values, four bytes each; any
        /// trailing partial group is ignored.
        /// </summary>
        private static float[] Floats(byte[] bytes) => Enumerable.Range(0, bytes.Length / 4).Select(i => BitConverter.ToSingle(bytes, 4 * i)).ToArray();

        [Fact]
        public void Import_ReadsRunChipCyclesCurvesAndInjectionsFromTheFile()
        {
            using (var file = new BlrImportFixture())
            {
                var run = file.Import();

                Assert.Equal("Kinetics 01", run.Name);
                Assert.Equal(RunState.Ready, run.State);
                Assert.Equal(new Guid("6f1c2a44-0b53-4b8e-9d55-1f6b8f0a1c01"), run.RunId);
                Assert.Equal(DateTime.FromOADate(45000.5), run.CreateDate.DateTime);
                Assert.Equal("Solrato T200 Control", run.Version.ProductName);
                Assert.Equal(new[] { 3, 2, 1, 0 }, new[] { run.Version.Version1, run.Version.Version2, run.Version.Version3, run.Version.Version4 });
                Assert.Equal(InstrumentType.SolratoT200, run.Instrument.Type);
                Assert.Equal(RunTypeEnumeration.Mdl, run.RunType.ApplicationType);
                Assert.Equal("Kinetics", run.MethodTemplate.Name);
                Assert.Equal(ConcentrationUnitType.nM, run.ConcentrationUnitType);
                Assert.Equal("Run notes", run.Description);
                Assert.Equal(new short[] { 1, 2 }, run.Chip.ChipSpots.Select(c => c.Spot.FlowCell).ToArray());
                var ligandSpot = run.Chip.ChipSpots.First();
                Assert.Equal("Anti-X", ligandSpot.LigandName);
                Assert.Equal(15000, ligandSpot.MolecularWeight);

                var keywords = XElement.Parse(run.EnvironmentKeyWord);
                Assert.Equal("4", keywords.Element("BlrImport").Element("Version").Value);
                Assert.Equal("2-1", keywords.Element("BlrImport").Element("Detection").Value);
                Assert.Equal("Ann", keywords.Element("ResultFile").Element("UserName").Value);

                var cycle = Assert.Single(run.Cycles);
                Assert.Equal("Cycle 1", cycle.Title);
                Assert.Equal(StepPurposeType.Analysis, cycle.StepPurpose);
                Assert.Equal(25f, cycle.Temperature);
                Assert.Equal(2, cycle.Curves.Count);

                // Flow cell 1: two segments joined, the second starting at point 3; no time correction.
                var fc1 = cycle.Curves.Single(c => c.Spot.FlowCell == 1);
                Assert.Equal(CurveType.Sensorgram, fc1.CurveType);
                Assert.Equal("RU", fc1.AxisTypeY.Unit);
                Assert.Equal(new[] { 1f, 2f, 3f, 4f, 5f }, Floats(fc1.YValues));
                Assert.Equal(new[] { 0, 3 }, fc1.XDeltaValues.Select(d => d.Index).ToArray());
                // The corrector expands the delta entries into one x value per point: 0, 0.5 and 1
                // from the first segment, then 1.5 and 2.5 from the second.
                Assert.Equal(new[] { 0f, 0.5f, 1f, 1.5f, 2.5f }, fc1.ToCorrector().XDeltaValues.ToSingleArray(5));

                // Flow cell 2 opens 0.08 s later at 30 ul/min, so it is shifted by 0.16 s and resampled.
                var fc2 = cycle.Curves.Single(c => c.Spot.FlowCell == 2);
                // No corrections are left on flow cell 2 because they were applied to its values,
                // as TimeCorrector_ShiftsLateFlowCellEarlierAndResamples also expects.
                Assert.Empty(fc2.TimeCorrections);
                var corrected = Floats(fc2.YValues);
                Assert.Equal(3, corrected.Length);
                // The calculator test gives 0.08 s for path "1,2" at 60 for flow cell 2; at the
                // fixture's flow of 30 this doubles to 0.16 s. Values at 0 and 10 interpolated at
                // 0.16 s give 1.6.
                Assert.Equal(1.6f, corrected[0], 3);
                Assert.Equal(21.6f, corrected[2], 3);

                // The flow path "1,2" covers both curves, so each carries the same single
                // injection.
                foreach (var curve in cycle.Curves)
                {
                    var inject = Assert.Single(curve.InjectDataCollection);
                    Assert.Equal(InjectionType.Analyte, inject.InjectType);
                    Assert.Equal(ControlType.None, inject.ControlType);
                    Assert.Equal(1, inject.Index);
                    Assert.Equal(10.0, inject.StartTime);
                    Assert.Equal(70.0, inject.StopTime);
                    Assert.Equal(190.0, inject.ReadyTime);
                    Assert.Equal((short)60, inject.ContactTime);
                    Assert.Equal((short)120, inject.DissociationTime);
                    Assert.Equal("R1A1", inject.Position);
                    Assert.Equal(30.0, inject.Flow);
                    Assert.Equal("Analyte X", inject.Solution);
                    Assert.Equal(100f, inject.Concentration);
                    Assert.Equal(150000f, inject.MolecularWeight);
                    // Keys the import recognises are consumed, so only "Extra" remains as
                    // metadata.
                    Assert.Equal("Extra", Assert.Single(inject.InjectMetaDataCollection).Key);
                }
            }
        }

        /// <summary>
        /// Each row holds a reason, an action that spoils a fresh fixture and the import error code
        /// expected. The Environment row drops RunGUID and other keys, yet the unknown processing
        /// unit is what the test expects to be reported. The flow-path row uses "1,3", for which
        /// the calculator has no entry.
        /// </summary>
        public static IEnumerable<object[]> RejectedFiles => new[]
        {
            new object[] { "no chip stream", (Action<BlrImportFixture>)(f => File.Delete(Path.Combine(f.RunFolder, "Chip"))), BlrFileImportError.ChipInformationMissing },
            new object[] { "curve on a flow cell the chip lacks", (Action<BlrImportFixture>)(f => f.WriteCurve(1, 7, BlrImportFixture.Segment(0, 1, 1))), BlrFileImportError.ChipInformationMissing },
            new object[] { "unknown processing unit", (Action<BlrImportFixture>)(f => f.Write("Environment", "Application=A", "Version=1.0", "ProcessingUnit=X100")), BlrFileImportError.IncompatibleInstrument },
            new object[] { "no supported curve kind", (Action<BlrImportFixture>)(f =>
            {
                f.WriteBytes("_Cycle 1/_Window 1/_Curve 1/UniqueId", BitConverter.GetBytes(1u).Concat(BitConverter.GetBytes(2u)).ToArray());
                f.WriteBytes("_Cycle 1/_Window 1/_Curve 2/UniqueId", BitConverter.GetBytes(1u).Concat(BitConverter.GetBytes(2u)).ToArray());
            }), BlrFileImportError.NoSensorgrams },
            new object[] { "stop event of another injection", (Action<BlrImportFixture>)(f => f.WriteEventLog("T10000;33;iSample 1;f30", "T70000;34;iSample 2")), BlrFileImportError.InvalidEventLog },
            new object[] { "flow path without a time correction", (Action<BlrImportFixture>)(f => f.WriteEventLog("T0;27;c1,3", "T0;28;f30")), BlrFileImportError.InvalidEventLog },
        };

        [Theory]
        [MemberData(nameof(RejectedFiles))]
        public void Import_RejectsFileWithImportError(string because, Action<BlrImportFixture> spoil, BlrFileImportError expected)
        {
            using (var file = new BlrImportFixture())
            {
                spoil(file);

                var error = Assert.Throws<BlrFileImportException>(() => file.Import());

                // The reason is the assertion message, so a failing row names its case.
                Assert.True(expected == error.BlrFileImportError, because);
            }
        }

        /// <summary>
        /// Each row spoils the file so the reader throws a plain exception rather than
        /// BlrFileImportException. The rows are a segment shorter than its header, a header
        /// promising one point with no data, a RunGUID that is no GUID, a non-numeric event time,
        /// an unknown concentration unit and a duplicate Chip key.
        /// </summary>
        public static IEnumerable<object[]> MalformedFiles => new[]
        {
            new object[] { (Action<BlrImportFixture>)(f => f.WriteBytes("_Cycle 1/_Window 1/_Curve 1/Segment 1", new byte[20])), typeof(InvalidDataException) },
            new object[] { (Action<BlrImportFixture>)(f => f.WriteBytes("_Cycle 1/_Window 1/_Curve 1/Segment 1", BlrImportFixture.Segment(0, 1, 1).Take(44).ToArray())), typeof(InvalidDataException) },
            new object[] { (Action<BlrImportFixture>)(f => f.Write("Environment", "Application=A", "Version=1.0", "ProcessingUnit=T100", "RunGUID=not-a-guid")), typeof(FormatException) },
            new object[] { (Action<BlrImportFixture>)(f => f.WriteEventLog("Tx;33;iSample 1")), typeof(FormatException) },
            new object[] { (Action<BlrImportFixture>)(f => f.Write("FileTag", "ConcUnit=furlongs")), typeof(KeyNotFoundException) },
            new object[] { (Action<BlrImportFixture>)(f => f.Write("Chip", "NoFcs=2", "NoFcs=3")), typeof(ArgumentException) },
        };

        [Theory]
        [MemberData(nameof(MalformedFiles))]
        public void Import_StopsOnMalformedContent(Action<BlrImportFixture> spoil, Type expected)
        {
            using (var file = new BlrImportFixture())
            {
                spoil(file);

                // IsType needs the exact type, not a subclass; if Import throws nothing,
                // Record.Exception gives null and the assertion fails.
                Assert.IsType(expected, Record.Exception(() => file.Import()));
            }
        }

        /// <summary>
        /// Unwraps the method XML from the template's value attribute, lets the caller edit it,
        /// then stores it back on one line, as the fixture first wrote it.
        /// </summary>
        private static void EditMethod(BlrImportFixture file, Action<XElement> edit)
        {
            var path = Path.Combine(file.RunFolder, "AppData/ApplicationTemplate");
            var template = XElement.Parse(File.ReadAllText(path));
            var method = XElement.Parse(template.Attribute("value").Value);
            edit(method);
            template.SetAttributeValue("value", method.ToString(SaveOptions.DisableFormatting));
            File.WriteAllText(path, template.ToString());
        }

        /// <summary>
        /// Unlike the fixture's c1, commands built here have no purpose element.
        /// </summary>
        private static XElement Command(string id, string name, params XElement[] dataItems) =>
            new XElement("command", new XAttribute("id", id), new XAttribute("name", name), new XAttribute("nameIdentifier", "1"), new XElement("internalData", dataItems));

        private static XElement ConstantItem(string id, string value) =>
            new XElement("dataItem", new XAttribute("id", id), new XElement("isVariable", "False"), new XElement("valueItem", new XElement("value", value)));

        [Fact]
        public void Import_BufferItemsOfTwoCommandsEachBelongToTheirOwnCommand()
        {
            using (var file = new BlrImportFixture())
            {
                // Adds two more commands, each with a constant buffer item. Both curves are still
                // expected to hold exactly one injection, so neither buffer item adds or merges
                // into c1's injection.
                EditMethod(file, method => method.Descendants("commandSequence").Single().Add(
                    Command("c2", "Wash", ConstantItem("c2Buffer", "HBS-EP")), Command("c3", "Rinse", ConstantItem("c3Buffer", "PBS"))));

                var run = file.Import();

                Assert.Equal(2, run.Cycles.Single().Curves.Count(c => c.InjectDataCollection.Count == 1));
            }
        }

        [Fact]
        public void Import_CycleLineWithoutTheLastArgumentGivesNoValueForIt()
        {
            using (var file = new BlrImportFixture())
            {
                // PARAM now names two parameters but the cycle line still gives one value. The
                // second parameter is expected to get no value, giving a null MixFraction, while
                // the first keeps 120.
                file.Write("AppData/ApplicationMethod", "DETECTION 2-1", "DEFINE APROG cyc1", "PARAM %c1Inj_diss %c1Inj_mixWi_fraction", "END", "APROG cyc1 120");
                EditMethod(file, method => method.Descendants("internalData").First().Add(
                    new XElement("dataItem", new XAttribute("id", "c1Inj_mixWi_fraction"), new XElement("isVariable", "True"))));

                var run = file.Import();

                var inject = run.Cycles.Single().Curves.First().InjectDataCollection.Single();
                Assert.Equal((short)120, inject.DissociationTime);
                Assert.Null(inject.MixFraction);
            }
        }

        [Fact]
        public void Import_DualInjectionOpeningTheCycleGivesEachHalfItsFlowCells()
        {
            using (var file = new BlrImportFixture())
            {
                // Two start events for the halves "Dual 1" and "Dual 2" run on flow cell 1 only,
                // with a single stop event for "Dual 2". Flow cell 1 is expected to hold two Dual
                // injections and flow cell 2 none.
                file.WriteEventLog("T0;27;c1,2", "T0;28;f30", "T10000;33;iGeneral 1:Dual 1;f30;c1", "T40000;33;iGeneral 1:Dual 2;f30;c1", "T70000;34;iGeneral 1:Dual 2");

                var run = file.Import();

                var fc1 = run.Cycles.Single().Curves.Single(c => c.Spot.FlowCell == 1);
                Assert.Equal(new[] { InjectionType.Dual, InjectionType.Dual }, fc1.InjectDataCollection.Select(i => i.InjectType).ToArray());
                Assert.Empty(run.Cycles.Single().Curves.Single(c => c.Spot.FlowCell == 2).InjectDataCollection);
            }
        }

        [Fact]
        public void Import_CurveWithoutFlowCellKeywordIsReadWithoutSpot()
        {
            using (var file = new BlrImportFixture())
            {
                // Curve 2's keywords lose their Fc entry, so the curve is expected to have no spot
                // and no time corrections.
                file.Write("_Cycle 1/_Window 1/_Curve 2/\u0003Keywords", "AssayStep=Sample", "AssayStepPurpose=Sample", "Sample_1_Sample=Analyte X");

                var run = file.Import();

                var curve = run.Cycles.Single().Curves.Single(c => c.Spot == null);
                Assert.Empty(curve.TimeCorrections);
            }
        }

        [Fact]
        public void Import_SolutionAlsoInjectedAsControlKeepsTheControlType()
        {
            using (var file = new BlrImportFixture())
            {
                // Two cycle lines make the method cover two cycles. The loop below copies every
                // cycle 1 stream into a new cycle 2, and cycle 2's curves are then relabelled as
                // control samples.
                file.Write("AppData/ApplicationMethod", "DETECTION 2-1", "DEFINE APROG cyc1", "PARAM %c1Inj_diss", "END", "APROG cyc1 120", "APROG cyc1 120");
                foreach (var source in Directory.GetFiles(Path.Combine(file.RunFolder, "_Cycle 1"), "*", SearchOption.AllDirectories))
                {
                    var target = source.Replace("_Cycle 1", "_Cycle 2");
                    Directory.CreateDirectory(Path.GetDirectoryName(target));
                    File.Copy(source, target);
                }

                foreach (var curve in new[] { 1, 2 })
                {
                    var keywords = Path.Combine(file.RunFolder, $"_Cycle 2/_Window 1/_Curve {curve}/\u0003Keywords");
                    File.WriteAllText(keywords, File.ReadAllText(keywords).Replace("AssayStepPurpose=Sample", "AssayStepPurpose=Control sample"));
                }

                var run = file.Import();

                // The same solution, "Analyte X", is injected in both cycles. Every injection,
                // including cycle 1's, is expected to carry PositiveControl.
                Assert.All(run.Cycles.SelectMany(c => c.Curves).SelectMany(c => c.InjectDataCollection), i => Assert.Equal(ControlType.PositiveControl, i.ControlType));
            }
        }
    }

    public class BlrFileParserRuleTests
    {
        [Theory]
        [InlineData("Sample", StepPurposeType.Analysis)]
        [InlineData("control SAMPLE", StepPurposeType.Analysis)]
        [InlineData("Startup", StepPurposeType.Startup)]
        [InlineData("Conditioning", StepPurposeType.Conditioning)]
        [InlineData("Calibration", StepPurposeType.Calibration)]
        [InlineData("Other", StepPurposeType.General)]
        [InlineData("Something new", StepPurposeType.None)]
        [InlineData(" ", StepPurposeType.None)]
        public void StepPurpose_IsLookedUpIgnoringCase(string text, StepPurposeType expected)
        {
            // Matching ignores case: "control SAMPLE" counts as Analysis, and unknown or blank
            // text gives None.
            Assert.Equal(expected, BlrFileTypeConverter.GetStepPurposeType(text));
        }

        [Theory]
        [InlineData("Sample 1", "Sample 1", "Sample_1_", "", InjectionType.Analyte, false)]
        [InlineData("Carry-over control 2:Dual 2", "Carry-over control 2", "Carry-over_control_2_", "", InjectionType.CarryOverControl, true)]
        [InlineData("Sample 3 #2", "Sample 3", "Sample_3_", "_#2", InjectionType.SingleCycleKinetics, false)]
        [InlineData("Solvent correction 4", "Solvent correction 4", "Solvent_correction_4_", "", InjectionType.SolventCorrectionClassic, false)]
        [InlineData("General 1", "General 1", "General_1_", "", InjectionType.General, false)]
        [InlineData("sample 1", "sample 1", "sample_1_", "", InjectionType.None, false)]
        public void InjectionArgument_SplitsNameTypeAndCycleSuffix(string text, string name, string prefix, string suffix, InjectionType type, bool isDualB)
        {
            // The name is the text before ":Dual n" or " #n", and the prefix is the name with
            // spaces turned into underscores plus a trailing underscore. " #2" becomes the suffix
            // "_#2" and marks single-cycle kinetics, and "Dual 2" sets IsDualB. Lowercase "sample
            // 1" gives None, so the injection type match is case-sensitive.
            var argument = new InjectionArgument(text);

            Assert.Equal(name, argument.Name);
            Assert.Equal(prefix, argument.Prefix);
            Assert.Equal(suffix, argument.Suffix);
            Assert.Equal(type, argument.InjectionType);
            Assert.Equal(isDualB, argument.IsDualB);
        }

        [Theory]
        [InlineData("", ConcentrationUnitType.None)]
        [InlineData("µM", ConcentrationUnitType.uM)]
        [InlineData("ug/ml", ConcentrationUnitType.ug_per_ml)]
        [InlineData("M", ConcentrationUnitType.M)]
        [InlineData("%", ConcentrationUnitType.Percent)]
        public void ConcentrationUnit_IsMatchedExactly(string text, ConcentrationUnitType expected)
        {
            Assert.Equal(expected, BlrFileTypeConverter.GetConcentrationUnitType(text));
            // Appending "x" to any accepted text throws KeyNotFoundException, so units must match
            // exactly; the empty string is accepted as None.
            Assert.Throws<KeyNotFoundException>(() => BlrFileTypeConverter.GetConcentrationUnitType(text + "x"));
        }

        [Theory]
        [InlineData("", RunTypeEnumeration.NotDefined, typeof(NoFallbackProvider))]
        [InlineData("immobilizationWizard", RunTypeEnumeration.Immobilization, typeof(NoFallbackProvider))]
        [InlineData("kinetics", RunTypeEnumeration.Mdl, typeof(MdlFallbackProvider))]
        public void RunTypeId_ChoosesApplicationTypeAndFallback(string runTypeId, RunTypeEnumeration expected, Type fallback)
        {
            var type = BlrFileTypeConverter.GetApplicationType(runTypeId);

            Assert.Equal(expected, type);
            // Only the Mdl type gets MdlFallbackProvider; the other rows get NoFallbackProvider.
            Assert.IsType(fallback, FallbackProviderFactory.Create(type));
        }

        [Fact]
        public void KeyValueStream_SplitsAtFirstEqualsAndDropsOtherLines()
        {
            // "A=1=2" keeps "1=2", so each line is split at its first equals sign. The line
            // without one is dropped, leaving three entries, and a repeated key throws
            // ArgumentException.
            var values = new BlrFileKeyValueCollection("A=1=2\nno pair here\nFirstDockDate=45000.25\nId=7");

            Assert.Equal("1=2", values.GetValue("A"));
            Assert.Equal(3, values.Count());
            Assert.Null(values.GetValue("no pair here"));
            Assert.Equal(7, values.GetIntegerValue("Id"));
            Assert.Equal(DateTime.FromOADate(45000.25), values.GetDateTimeOffsetValue("FirstDockDate").Value.DateTime);
            Assert.Throws<ArgumentException>(() => new BlrFileKeyValueCollection("A=1\nA=2"));
        }

        [Fact]
        public void EventLogItems_OrderByTimeThenDualNumber()
        {
            // Two events share the time 2000 ms and are ordered by their Dual number. The 1500 ms
            // event comes first and reads as 1.5 s. A letter given twice makes GetValue throw.
            var items = new[] { "T2000;33;iS 1:Dual 2", "T2000;33;iS 1:Dual 1", "T1500;34;iS 0;f12.5" }.Select(t => new BlrFileEventLogItem(t)).OrderBy(i => i).ToList();

            Assert.Equal(new[] { "iS 0;f12.5", "iS 1:Dual 1", "iS 1:Dual 2" }, items.Select(i => i.EventParameters).ToArray());
            Assert.Equal(1.5, items[0].EventTimeInSeconds);
            Assert.Equal(12.5f, items[0].GetFloatValue('f'));
            Assert.Throws<InvalidOperationException>(() => new BlrFileEventLogItem("T1;33;a1;a2").GetValue('a'));
        }

        [Fact]
        public void ApplicationMethod_JoinsContinuationLinesAndMapsCycleParameters()
        {
            // Lines starting with "..." continue the previous line, so cycle 1 maps conc, time and
            // name to 5, 60 and buffer A. The "^time$" match shows names are compared without the
            // percent sign, and the quoted value keeps its space without the quotes. "2-1,4-3 "
            // yields used flow cells 2 and 4 despite the trailing space.
            var method = new Solrato.Platform20.Common.Import.Parsers.ApplicationMethod(new[] { "DEFINE APROG kin", "PARAM %conc", "... %time %name", "END", "APROG kin 5", "... 60 \"buffer A\"", "DETECTION 2-1,4-3 " });

            Assert.Equal("buffer A", method.GetParameterValue(1, new Regex("name")));
            Assert.Equal("60", method.GetParameterValue(1, new Regex("^time$")));
            Assert.Null(method.GetParameterValue(1, new Regex("volume")));
            Assert.Equal(new[] { 2, 4 }, DetectionParser.Parse(method.Detection).Select(m => (int)m.UsedFlowCell).ToArray());
        }

        [Theory]
        [InlineData("1,2,3,4", 30, 4, 1.08)]
        [InlineData("1,2", 60, 2, 0.08)]
        [InlineData("1", 30, 1, 0)]
        public void TimeCorrection_ScalesTableDelayByFlow(string flowPath, double flow, int flowCell, double expected)
        {
            // Rounded to six decimals. Path "1,2" at 60 gives 0.08 for flow cell 2, so halving the
            // flow doubles the delay. Flow cell 1 is the start of its path and needs no
            // correction.
            Assert.Equal((decimal)expected, decimal.Round(TimeCorrectionCalculator.GetCorrection(flowPath, flow, flowCell), 6));
        }

        [Fact]
        public void TimeCorrection_UnknownFlowPathOrCellIsAnInvalidEventLog()
        {
            // Flow cell 3 is not on path "1,2", and path "2,3" has no table entry; both are
            // reported as an invalid event log.
            Assert.Equal(BlrFileImportError.InvalidEventLog, Assert.Throws<BlrFileImportException>(() => TimeCorrectionCalculator.GetCorrection("1,2", 30, 3)).BlrFileImportError);
            Assert.Equal(BlrFileImportError.InvalidEventLog, Assert.Throws<BlrFileImportException>(() => TimeCorrectionCalculator.GetCorrection("2,3", 30, 2)).BlrFileImportError);
        }

        [Theory]
        [InlineData(HRESULT.STG_E_FILENOTFOUND, BlrFileImportError.FileNotFound)]
        [InlineData(HRESULT.STG_E_INVALIDFLAG, BlrFileImportError.InvalidParameterValue)]
        [InlineData(HRESULT.STG_E_SHAREREQUIRED, BlrFileImportError.ShareRequired)]
        [InlineData(HRESULT.S_OK, BlrFileImportError.Unknown)]
        public void StorageErrorCodes_MapToImportErrors(HRESULT code, BlrFileImportError expected)
        {
            // Unlisted codes, S_OK among them, map to Unknown.
            Assert.Equal(expected, code.ToError());
        }

        [Theory]
        [InlineData(50f, 30.0, null, (short)100)]
        [InlineData(50f, 30.0, (short)60, (short)60)]
        [InlineData(50f, 0.0, null, null)]
        [InlineData(null, 30.0, null, null)]
        public void MdlFallback_ContactTimeFromVolumeAndFlow(float? volume, double flow, short? given, short? expected)
        {
            var inject = new InjectData { Flow = flow, ContactTime = given };

            // A volume of 50 at a flow of 30 per minute lasts 50 / 30 × 60 = 100 s. A contact time
            // already set is kept, and zero flow or no volume leaves it null.
            new MdlFallbackProvider().UpdateCurrentContactTimeFallback(inject, volume);

            Assert.Equal(expected, inject.ContactTime);
        }

        [Theory]
        [InlineData(new[] { 10.0, 11.0, 12.0 }, (short)11)]
        [InlineData(new[] { 10.0, 10.0, 20.0 }, null)]
        public void MdlFallback_DissociationTimeIsSharedOnlyWhenCyclesAgree(double[] dissociationTimes, short? expected)
        {
            // Each cycle's dissociation time is DissociationEndTime minus StopTime. Times 10, 11
            // and 12 are expected to share 11; times 10, 10 and 20 are expected to give no shared
            // value.
            var cycles = dissociationTimes.Select(t =>
            {
                var curve = new Curve();
                curve.InjectDataCollection.Add(new InjectData { Index = 1, StopTime = 100, DissociationEndTime = 100 + t });
                var cycle = new Cycle { StepName = "Sample", StepPurpose = StepPurposeType.Analysis };
                cycle.Curves.Add(curve);
                return cycle;
            }).ToList();

            new MdlFallbackProvider().AssignFallbackDissociationTimesUsingAverageEventTimes(cycles);

            Assert.All(cycles.SelectMany(c => c.Curves).SelectMany(c => c.InjectDataCollection), i => Assert.Equal(expected, i.DissociationTime));
        }

        [Fact]
        public void TimeCorrector_ShiftsLateFlowCellEarlierAndResamples()
        {
            // X values 0 to 3 in steps of 1, with a 0.5 s correction at index 0 and none at index
            // 2. The early points are expected to be resampled later in time, and points from
            // index 2 on are expected unchanged.
            var curve = new TimeCorrectorCurve(new[] { new TimeCorrectorXDeltaValue(0, 1, 0) }, new[] { 0f, 10f, 20f, 30f },
                new[] { new TimeCorrectorTimeCorrection(0, 0.5m), new TimeCorrectorTimeCorrection(2, 0m) });

            var corrected = TimeCorrector.PerformCorrection(curve);

            Assert.Equal(new[] { 5.0, 13.333, 20.0, 30.0 }, corrected.YValues.Select(y => Math.Round(y, 3)).ToArray());
            Assert.Empty(corrected.TimeCorrections);
            // Negative corrections are refused when constructed.
            Assert.Throws<ArgumentException>(() => new TimeCorrectorTimeCorrection(0, -0.1m));
        }
    }
}
