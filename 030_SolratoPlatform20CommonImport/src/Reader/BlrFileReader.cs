/*
 * Builds a Run entity graph from a .blr compound file. It creates empty Chip, Version, Instrument,
 * Ifc, user and run-type objects, then fills them from the "Chip", "Environment" and "FileTag"
 * streams, the cycles data and the "Notebook" text. Order matters: the chip is read before the
 * cycles so its spots can be passed to the cycles reader, and the concentration unit is derived
 * only after the file-tag metadata exists. Import stops with a BlrFileImportException when the
 * chip stream is missing, no curves were read, or the processing unit matches no known instrument
 * type. The result pairs the run with application data from the "AppData" substorage.
 */
using Solrato.Platform20.Common.Import.Parsers;
using Solrato.Platform20.DAL.Entity.Models;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Version = Solrato.Platform20.DAL.Entity.Models.Version;

namespace Solrato.Platform20.Common.Import.Reader
{
    /// <summary>
    /// The BlrFileReader class is responsible for reading an input file with the extension ".blr". This file is typically exported from a SolraTo instrument.
    /// </summary>
    internal static class BlrFileReader
    {
        /// <summary>
        /// The using block disposes the storage, with all its streams and substorages, whether
        /// reading returns or throws.
        /// </summary>
        public static BlrFileReaderResults Read(string fileName)
        {
            using (var storage = BlrFileStorage.OpenBlrFile(fileName))
            {
                return Read(fileName, storage);
            }
        }

        private static BlrFileReaderResults Read(string fileName, IBlrFileStorage storage)
        {
            var run = new Run();

            Initialize(run, fileName);

            // ReadChip fills the chip and Ifc at once and returns false only when there is no
            // "Chip" stream; the flag is checked after the environment has been read.
            var chipExists = ReadChip(storage, run.Chip, run.Ifc);
            // Because the environment is read before the missing-chip check, an unrecognised
            // processing unit raises IncompatibleInstrument even when the chip stream is also
            // absent.
            ReadEnvironment(storage, run, run.RunType, run.Chip, run.Ifc);

            if (!chipExists)
            {
                throw new BlrFileImportException(BlrFileImportError.ChipInformationMissing);
            }

            // Each FileTag entry becomes one RunMetaData row; when the stream is absent the
            // collection stays empty.
            ReadFileTag(storage, run.RunMetaDataCollection);
            // Must run after the file tag is read, because the concentration unit comes from the
            // "ConcUnit" entry of the run metadata; when that entry is absent the unit is None.
            AssignConcentrationUnit(run);

            // One spot per chip spot, in the flow-cell-major order ReadChipSpots created them; the
            // cycles reader receives this list.
            var spots = run.Chip.ChipSpots.Select(c => c.Spot).ToList();
            BlrFileCyclesReader.Read(storage, run.Cycles, spots);

            // Curves are counted across all cycles, so a run whose cycles all lack curves is
            // rejected just like a run with no cycles.
            if (!run.Cycles.SelectMany(cy => cy.Curves).Any())
            {
                throw new BlrFileImportException(BlrFileImportError.NoSensorgrams);
            }

            ReadNotebook(storage, run);

            // Application data is read here, while the using block in the public Read still keeps
            // the storage open.
            return new BlrFileReaderResults(run, ReadApplicationData(storage));
        }

        private static void ReadNotebook(IBlrFileStorage storage, Run run)
        {
            // A missing "Notebook" stream leaves Description null; otherwise the text goes through
            // TrimLength(1000).
            run.Description = storage.GetText("Notebook")?.TrimLength(1000);
        }

        /// <summary>
        /// The chip and run are linked both ways: the run is added to chip.Runs. The run name is
        /// the file name without its extension, e.g. "Run 5.blr" gives "Run 5", passed through
        /// TrimLength(100).
        /// </summary>
        private static void Initialize(Run run, string fileName)
        {
            run.Chip = new Chip();
            run.Chip.Runs.Add(run);

            run.Version = new Version();
            run.Instrument = new Instrument();
            run.Ifc = new Ifc();

            run.CreatedBySolratoUser = new SolratoUser();
            run.ModifiedBySolratoUser = new SolratoUser();

            run.Name = Path.GetFileNameWithoutExtension(fileName).TrimLength(100);
            run.State = RunState.Ready;
            run.RunType = new RunType();
        }

        private static void AssignConcentrationUnit(Run run)
        {
            // The key match is ordinal and case-sensitive, so "concunit" does not count; with
            // duplicate keys the first entry wins.
            var concentrationUnit = run.RunMetaDataCollection.FirstOrDefault(r => string.Equals(r.Key, "ConcUnit", StringComparison.Ordinal));
            run.ConcentrationUnitType = concentrationUnit != null ? BlrFileTypeConverter.GetConcentrationUnitType(concentrationUnit.Value) : ConcentrationUnitType.None;
        }

        private static void ReadEnvironment(IBlrFileStorage storage, Run run, RunType runType, Chip chip, Ifc ifc)
        {
            var environmentStream = new BlrFileKeyValueCollection(storage.GetText("Environment"));

            ReadVersion(environmentStream, run.Version);
            // When no RunGUID value is returned, a new sequential GUID is generated so the run
            // still has an id.
            run.RunId = environmentStream.GetGuid("RunGUID") ?? SequentialGuidGenerator.NewSequentialGuid();
            // Missing timestamps become DateTimeOffset.MinValue instead of null; the same applies
            // to StopDate below.
            run.CreateDate = environmentStream.GetDateTimeOffsetValue("Timestamp") ?? DateTimeOffset.MinValue;
            // The modified date records the import time, not a value from the file.
            run.ModifiedDate = DateTimeOffset.Now;
            run.CreatedBySolratoUser.FullName = environmentStream.GetValue("UserName");
            // The identity name is a copy of the full name read from "UserName".
            run.CreatedBySolratoUser.IdentityName = run.CreatedBySolratoUser.FullName;
            run.StopDate = environmentStream.GetDateTimeOffsetValue("EndTime") ?? DateTimeOffset.MinValue;
            ReadMethodFileName(environmentStream, run);
            ReadRunType(environmentStream, runType);
            ReadInstrument(environmentStream, run.Instrument, chip, ifc);
            // BlrFileProcessor later parses this string with XElement.Parse and appends a
            // BlrImport element to it.
            run.EnvironmentKeyWord = environmentStream.GetXmlString("dictionary", "ResultFile");
        }

        /// <summary>
        /// The "AppData" substorage is optional; when it is absent, both the template and the
        /// method lines passed to ApplicationData are null.
        /// </summary>
        private static ApplicationData ReadApplicationData(IBlrFileStorage storage)
        {
            var appDataStorage = storage.GetStorage("AppData");
            // Only the string element whose key is "MethodRunFile" inside the
            // "ApplicationTemplate" stream is extracted, see BlrFileStorage.ParseXDocument.
            var applicationTemplate = appDataStorage?.GetXDocument("ApplicationTemplate", "MethodRunFile");
            var applicationMethod = appDataStorage?.GetLines("ApplicationMethod");

            return new ApplicationData(applicationTemplate, applicationMethod);
        }

        private static void ReadVersion(BlrFileKeyValueCollection environmentStream, Version version)
        {
            var application = environmentStream.GetValue("Application");
            var versionValue = environmentStream.GetValue("Version");

            // Removes the " Software" suffix, e.g. "Control Software" gives "Control".
            version.ProductName = application.Replace(" Software", String.Empty);

            // Only the first space-separated token is parsed, e.g. "3.1.2 beta" gives "3.1.2";
            // when it does not parse, the version fields keep their current values.
            if (!System.Version.TryParse(versionValue.Split(' ').FirstOrDefault() ?? string.Empty, out var version_))
            {
                return;
            }

            // System.Version reports -1 for parts that are absent, so they are clamped: "3.1"
            // gives 3, 1, 0, 0.
            version.Version1 = Math.Max(0, version_.Major);
            version.Version2 = Math.Max(0, version_.Minor);
            version.Version3 = Math.Max(0, version_.Build);
            version.Version4 = Math.Max(0, version_.Revision);
        }

        private static void ReadFileTag(IBlrFileStorage storage, ICollection<RunMetaData> runMetaDataCollection)
        {
            var environmentStream = storage.GetKeyValueStream("FileTag");

            if (environmentStream == null)
            {
                return;
            }

            foreach (var pair in environmentStream)
            {
                // Keys pass through TrimLength(50) and values through TrimLength(100); ValueType
                // is always 0 for imported tags.
                runMetaDataCollection.Add(new RunMetaData
                {
                    Key = pair.Key?.TrimLength(50),
                    Value = pair.Value?.TrimLength(100),
                    ValueType = 0
                });
            }
        }

        /// <summary>
        /// A method template is created only when "MethodFile" has a value, with its name taken
        /// from the file name without extension, an empty protocol and a minimal
        /// "&lt;d&gt;&lt;/d&gt;" definition.
        /// </summary>
        private static void ReadMethodFileName(BlrFileKeyValueCollection environmentStream, Run run)
        {
            var methodFileName = environmentStream.GetValue("MethodFile");

            if (string.IsNullOrEmpty(methodFileName))
            {
                return;
            }

            run.MethodTemplate = new MethodTemplate
            {
                Name = Path.GetFileNameWithoutExtension(methodFileName).TrimLength(100),
                RunProtocol = "",
                Definition = "<d></d>"
            };
        }

        private static void ReadRunType(BlrFileKeyValueCollection environmentStream, RunType runType)
        {
            // A missing RunTypeId becomes an empty string, so GetApplicationType never receives
            // null.
            runType.TypeOfRun = environmentStream.GetValue("RunTypeId") ?? string.Empty;
            runType.Description = environmentStream.GetValue("RunType");
            runType.ApplicationType = BlrFileTypeConverter.GetApplicationType(runType.TypeOfRun);
            runType.ServiceModeRequired = false;
        }

        private static void ReadInstrument(BlrFileKeyValueCollection environmentStream, Instrument instrument, Chip chip, Ifc ifc)
        {
            // A missing InstrumentId becomes 0, which also makes the instrument name "0" below.
            instrument.InstrumentId = environmentStream.GetIntegerValue("InstrumentId").GetValueOrDefault();
            instrument.Version = 0;
            instrument.ProcessingUnit = environmentStream.GetValue("ProcessingUnit");
            instrument.Type = GetInstrumentType(instrument);
            instrument.Name = instrument.InstrumentId.ToString(CultureInfo.InvariantCulture);
            instrument.Active = 0;
            instrument.Hotel = 0;
            instrument.Status = string.Empty;
            instrument.Description = string.Empty;
            instrument.Chip = chip;
            instrument.Ifc = ifc;
        }

        /// <summary>
        /// The processing unit is tested for T100, then T200, then S200; the first substring match
        /// wins, and no match aborts the import.
        /// </summary>
        private static InstrumentType GetInstrumentType(Instrument instrument)
        {
            if (instrument.ProcessingUnit.Contains("T100"))
            {
                return InstrumentType.SolratoT100;
            }

            if (instrument.ProcessingUnit.Contains("T200"))
            {
                return InstrumentType.SolratoT200;
            }

            if (instrument.ProcessingUnit.Contains("S200"))
            {
                return InstrumentType.SolratoS200;
            }

            throw new BlrFileImportException(BlrFileImportError.IncompatibleInstrument);
        }

        private static bool ReadChip(IBlrFileStorage storage, Chip chip, Ifc ifc)
        {
            var chipStream = storage.GetKeyValueStream("Chip");

            if (chipStream == null)
            {
                return false;
            }

            chip.ChipVersion = 0;
            chip.LotNumber = chipStream.GetValue("LotNo");
            // LastUseDate may stay null, while missing dock and modification dates fall back to
            // DateTimeOffset.MinValue.
            chip.FirstDockDate = chipStream.GetDateTimeOffsetValue("FirstDockDate") ?? DateTimeOffset.MinValue;
            chip.LastUseDate = chipStream.GetDateTimeOffsetValue("LastUseTime");
            chip.LastModDate = chipStream.GetDateTimeOffsetValue("LastModTime") ?? DateTimeOffset.MinValue;
            chip.Name = chipStream.GetValue("Id");
            chip.ChipType = chipStream.GetValue("DisplayName");
            chip.Comments = "Created from import";

            ReadIfc(chipStream, ifc);
            ReadChipSpots(chipStream, chip, ifc);

            return true;
        }

        private static void ReadChipSpots(BlrFileKeyValueCollection chipStream, Chip chip, Ifc ifc)
        {
            // Defaults are 4 flow cells and 1 spot each; e.g. NoFcs=2 and NoSpots=2 give four chip
            // spots keyed "1,1", "1,2", "2,1", "2,2" in that order.
            var flowCellCount = chipStream?.GetIntegerValue("NoFcs") ?? 4;
            var spotValueCount = chipStream?.GetIntegerValue("NoSpots") ?? 1;

            for (short flowCell = 1; flowCell <= flowCellCount; flowCell++)
            {
                for (short spotValue = 1; spotValue <= spotValueCount; spotValue++)
                {
                    var chipSpot = new ChipSpot
                    {
                        Chip = chip
                    };

                    ReadChipSpot(chipStream, flowCell, spotValue, chipSpot, ifc);

                    chip.ChipSpots.Add(chipSpot);
                }
            }
        }

        private static void ReadChipSpot(BlrFileKeyValueCollection chipStream, short flowCell, short spotValue, ChipSpot chipSpot, Ifc ifc)
        {
            // The key suffixes per-spot entries, e.g. flow cell 2 and spot 1 look up "Ligand2,1",
            // "Level2,1" and so on.
            var key = string.Format(CultureInfo.InvariantCulture, "{0},{1}", flowCell, spotValue);

            if (chipStream != null)
            {
                chipSpot.LigandName = chipStream.GetValue("Ligand" + key)?.TrimLength(100);

                // Level, date, comment, method and molecular weight are read only for spots that
                // have a ligand name.
                if (!string.IsNullOrEmpty(chipSpot.LigandName))
                {
                    chipSpot.ImmobilizationLevel = chipStream.GetDoubleValue("Level" + key);
                    chipSpot.ImmobilizationDate = chipStream.GetDateTimeOffsetValue("ImmobDate" + key);
                    chipSpot.Comments = chipStream.GetValue("Comment" + key)?.TrimLength(1000);
                    chipSpot.ImmobilizationMethod = Path.GetFileNameWithoutExtension(chipStream.GetValue("ImmobFile" + key))?.TrimLength(100);
                    ReadLigandMolecularWeight(chipSpot);
                }
            }

            ReadSpot(chipSpot, flowCell, ifc);
        }

        private static void ReadLigandMolecularWeight(ChipSpot chipSpot)
        {
            if (chipSpot.Comments == null)
            {
                return;
            }

            // The molecular weight is embedded in the comment, e.g. "note;LigandMW=150"; the text
            // after the semicolon, "LigandMW=150", is parsed as a key-value line and read as an
            // integer.
            var index = chipSpot.Comments.IndexOf(";LigandMW=", StringComparison.Ordinal);

            if (index < 0)
            {
                return;
            }

            var ligandComments = new BlrFileKeyValueCollection(new[] { chipSpot.Comments.Substring(1 + index) });

            chipSpot.MolecularWeight = ligandComments.GetIntegerValue("LigandMW");
        }

        private static void ReadIfc(BlrFileKeyValueCollection chipStream, Ifc ifc)
        {
            ifc.IfcType = chipStream.GetValue("IFCDesc");
            ifc.ManufactureCode = chipStream.GetValue("IFC");
        }

        private static void ReadSpot(ChipSpot chipSpot, short flowCell, Ifc ifc)
        {
            // Each chip spot gets its own new Spot with a fresh sequential GUID, linked back to
            // the chip spot.
            chipSpot.Spot = new Spot
            {
                SpotId = SequentialGuidGenerator.NewSequentialGuid()
            };

            chipSpot.Spot.ChipSpots.Add(chipSpot);

            ReadSpot(chipSpot.Spot, flowCell, ifc);
        }

        private static void ReadSpot(Spot spot, short flowCell, Ifc ifc)
        {
            // The spot number and flow cell both take the flow-cell number, and the channel is
            // fixed at 1, so flow cell 3 is named "Ch1 Fc3" for every spot value in that cell.
            spot.SpotNumber = flowCell;
            spot.FlowCell = flowCell;
            spot.FlowChannel = 1;
            spot.Name = string.Format(CultureInfo.InvariantCulture, "Ch{0} Fc{1}", spot.FlowChannel, spot.FlowCell);
            spot.Ifc = ifc;
        }
    }
}
