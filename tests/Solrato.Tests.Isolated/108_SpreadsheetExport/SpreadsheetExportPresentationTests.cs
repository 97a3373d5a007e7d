/*
 * Exercises the spreadsheet export end to end through the Open XML SDK. The first test writes only
 * the report point table for two curves to a temporary workbook. It then reads the workbook back
 * cell by cell, resolving shared strings and checking the number format of a time cell. The second
 * test runs the export view model with the audit trail still included and an audit trail creator
 * that always throws, and checks that the failure stays inside the export. Small private classes
 * answer each interface the export needs with fixed values, and image requests always throw.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using Solrato.Platform20.Common.CurveMath;
using Solrato.Platform20.Common.Services;
using Solrato.Platform20.Evaluation.EvaluationManagement.AuditTrail.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Export.DataModels.ReportPointTable;
using Solrato.Platform20.Evaluation.EvaluationManagement.Export.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.ExportImage;
using Solrato.Platform20.Evaluation.EvaluationManagement.Item;
using Solrato.Platform20.Evaluation.SpreadsheetExportBusiness.Models;
using Solrato.Platform20.Evaluation.SpreadsheetExportPresentation.Services;
using Solrato.Platform20.Evaluation.SpreadsheetExportPresentation.ViewModels;
using Xunit;

namespace Solrato.Tests.SpreadsheetExport
{
    public class SpreadsheetExportPresentationTests
    {
        /// <summary>
        /// With the audit trail and properties switched off and the report point table included, the
        /// workbook holds one sheet: its title, then (after a blank row) the table with empty columns
        /// dropped and one row per report point in run/cycle order, numbers written as numbers.
        /// </summary>
        [Fact]
        public void ExportEvaluation_ReportPointTableOnly_ReadsBackWithTheValuesGiven()
        {
            // The curve for cycle 2 is listed before cycle 1. The expected rows come out in cycle
            // order, so the export sorts them rather than keeping input order.
            var curves = new ICurveDataModel[]
            {
                new CurveData(2, Point("Binding late", 150, 5, 1234.5, 35.25)),
                new CurveData(1, Point("Binding late", 150, 5, 1200.0, 12.5))
            };
            // All three section models are added, then the audit trail and properties are switched
            // off. Only the report point table remains included.
            var exportModel = new EvaluationExportModel(EvaluationExportModel.CreateDefaultEntity());
            exportModel.AddAuditTrailModel();
            exportModel.AddPropertiesModel();
            exportModel.AddReportPointTableModel();
            exportModel.AuditTrailModel.IsIncluded = false;
            exportModel.PropertiesModel.IsIncluded = false;
            // `AuditTrailAvailable.Create` and every `NoImages` member throw. The test only passes
            // if the export requests neither an audit trail nor an image.
            var service = new EvaluationExportService(new NoImages(), null, new List<EvaluationItemViewModel>(), new AuditTrailAvailable(),
                null, new ReportPointTableFactory(curves), null, null);
            // A fresh file name in the temp folder keeps runs apart. The `finally` below deletes
            // it even when an assertion fails.
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xlsx");
            try
            {
                service.ExportEvaluation(path, exportModel, new ProgressService(), new EvaluationExportGxPMode(false), null);

                using (var document = SpreadsheetDocument.Open(path, false))
                {
                    var workbookPart = document.WorkbookPart;
                    var sheet = workbookPart.Workbook.Sheets.Elements<Sheet>().Single();
                    Assert.Equal("Report point table", sheet.Name.Value);
                    var strings = workbookPart.SharedStringTablePart.SharedStringTable.Elements<SharedStringItem>().Select(i => i.InnerText).ToList();
                    // Maps each cell reference, for example "A1", to its text. Cells without a
                    // value or with empty text are dropped. Shared-string cells are resolved by
                    // parsing their value as an index into the shared string list, and other cells
                    // keep their raw value text.
                    var cells = ((WorksheetPart)workbookPart.GetPartById(sheet.Id)).Worksheet.Descendants<Cell>()
                        .Where(c => c.CellValue != null && c.CellValue.Text != string.Empty)
                        .ToDictionary(c => c.CellReference.Value,
                            c => c.DataType != null && c.DataType.Value == CellValues.SharedString ? strings[int.Parse(c.CellValue.Text)] : c.CellValue.Text);

                    Assert.Equal("Report point table", cells["A1"]);
                    // Row 2 is the blank row between the title and the table. The check covers
                    // single-letter references only, such as "A2".
                    Assert.DoesNotContain(cells.Keys, k => k.EndsWith("2") && k.Length == 2);
                    var step = CycleDataModel.StepPurposeDataModelType.Analysis;
                    Assert.Equal(new[] { "Run", "Cycle", "Channel", "Flow cell", "Sensorgram type", "Name", "Time (s)", "Window (s)",
                            "Absolute response (RU)", "Relative response (RU)", "Baseline", "Step name", "Step purpose", "Temperature (°C)" },
                        Row(cells, 3, 14));
                    // Cycle 1's point: 1200.0 is written as "1200" and 12.5 as "12.5". Channel 3,
                    // flow cell Two, RefSub, step "Sample" and temperature 25 all come from
                    // `CurveData`.
                    Assert.Equal(new[] { "1", "1", "3", FlowCellType.Two.ToDisplayName(), SensorgramType.RefSub.ToDisplayName(), "Binding late",
                            "150", "5", "1200", "12.5", "No", "Sample", step.ToDisplayName(), "25" },
                        Row(cells, 4, 14));
                    Assert.Equal(new[] { "1", "2", "3", FlowCellType.Two.ToDisplayName(), SensorgramType.RefSub.ToDisplayName(), "Binding late",
                            "150", "5", "1234.5", "35.25", "No", "Sample", step.ToDisplayName(), "25" },
                        Row(cells, 5, 14));
                    // 43 cells: the title plus 14 columns in each of the header row and the two
                    // data rows. Any extra non-empty cell fails the test.
                    Assert.Equal(1 + 14 * 3, cells.Count);

                    // One-decimal columns (time, responses) carry the custom format "0.0".
                    var timeCell = ((WorksheetPart)workbookPart.GetPartById(sheet.Id)).Worksheet.Descendants<Cell>().Single(c => c.CellReference.Value == "G4");
                    var stylesheet = workbookPart.WorkbookStylesPart.Stylesheet;
                    // The cell's style index selects an entry in the cell formats. That entry's
                    // number format id is then looked up among the workbook's custom numbering
                    // formats.
                    var numberFormatId = stylesheet.CellFormats.Elements<CellFormat>().ElementAt((int)timeCell.StyleIndex.Value).NumberFormatId.Value;
                    Assert.Equal("0.0", stylesheet.NumberingFormats.Elements<NumberingFormat>().Single(f => f.NumberFormatId.Value == numberFormatId).FormatCode.Value);
                }
            }
            finally
            {
                File.Delete(path);
            }
        }

        /// <summary>
        /// An export that fails with something other than an IOException (here the included audit
        /// trail cannot be created) is reported, not thrown out of the progress command.
        /// </summary>
        [Fact]
        public void ExportToFile_FailureOtherThanIOException_IsCaught()
        {
            // Nothing is switched off here, so the audit trail stays included. Creating it throws
            // `NotSupportedException` from `AuditTrailAvailable`.
            var exportModel = new EvaluationExportModel(EvaluationExportModel.CreateDefaultEntity());
            exportModel.AddAuditTrailModel();
            exportModel.AddPropertiesModel();
            exportModel.AddReportPointTableModel();
            var viewModel = new EvaluationExportViewModel(exportModel, null, "Evaluation", new EvaluationExportGxPMode(false), new NoImages(), null,
                new List<EvaluationItemViewModel>(), null, new ReportPointTableFactory(new ICurveDataModel[0]), new AuditTrailAvailable(), null,
                new NoUnsavedChanges(), null, new ProgressService());
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xlsx");
            try
            {
                // `Record.Exception` returns null when the action completes without throwing. The
                // audit trail failure must therefore be caught inside `ExportToFile`.
                Assert.Null(Record.Exception(() => viewModel.ExportToFile(path, null)));
            }
            finally
            {
                File.Delete(path);
            }
        }

        /// <summary>
        /// Reports no pending result updates and no unsaved changes, and has no underlying checker.
        /// </summary>
        private sealed class NoUnsavedChanges : IEvaluationUnsavedChangesCheckerViewModel
        {
            public IEvaluationUnsavedChangesChecker Model => null;
            public bool HasPendingResultUpdatesCheckAndDisplayMessage() => false;
            public bool HasUnsavedChangesThatTheUserWantsToSave() => false;
        }

        /// <summary>
        /// Reads the given number of cells of one row, starting at column A. References are built
        /// from a single letter, so this only reaches columns A to Z. A missing cell yields null.
        /// </summary>
        private static string[] Row(Dictionary<string, string> cells, int row, int columns) =>
            Enumerable.Range(0, columns).Select(c => cells.TryGetValue((char)('A' + c) + row.ToString(), out var v) ? v : null).ToArray();

        /// <summary>
        /// Only the name, time, window and the two responses vary. Every other constructor argument
        /// is fixed for all points.
        /// </summary>
        private static ReportPointDataModel Point(string name, double time, int window, double absolute, double relative) =>
            new ReportPointDataModel(name, time, window, null, false, 0, 1, NamedSubInjectionType.None) { AbsoluteResponse = absolute, RelativeResponse = relative };

        /// <summary>Image export is switched off: the report point table needs no rendering.</summary>
        private sealed class NoImages : IEvaluationExportImageCreator
        {
            public IReadOnlyCollection<ThumbnailImageAndGroup> Create(IImageViewModelCollectionCreator viewModel, ThumbnailChartSize chartSize, bool isExcludedDataShown, IDictionary<string, int> groupKeyToNumberMap) => throw new NotSupportedException();
            public MemoryStream Create(IEvaluationExportImageCreatorChart imageCreatorChart, string key, ThumbnailChartSize chartSize) => throw new NotSupportedException();
            public MemoryStream RenderImage(object viewModel, int width, int height) => throw new NotSupportedException();
            public MemoryStream RenderImage(IImageViewModel viewModel) => throw new NotSupportedException();
            public List<MemoryStream> CreateImages(Func<ImageMemoryStreamCollection> batchFunction) => throw new NotSupportedException();
            public void Invoke(Action action) => throw new NotSupportedException();
        }

        /// <summary>An audit trail exists but is not included, so it must never be created.</summary>
        private sealed class AuditTrailAvailable : IEvaluationExportAuditTrailCreator
        {
            /// <summary>
            /// Reports an audit trail as available, while `Create` always throws.
            /// </summary>
            public bool IsAuditTrailAvailable => true;
            public IAuditTrailViewModel Create() => throw new NotSupportedException();
        }

        /// <summary>
        /// Every curve shares the same run, step "Sample", channel 3, flow cell Two, RefSub
        /// sensorgram, analysis purpose and a cycle temperature of 25. Only the cycle number, the
        /// key and the single report point differ between curves.
        /// </summary>
        private sealed class CurveData : ICurveDataModel
        {
            public CurveData(short cycle, ReportPointDataModel reportPoint)
            {
                var run = new RunDataModel(new SingleRun(), ConcentrationUnitDataModelType.nM, Guid.Empty, 0, Guid.Empty);
                var step = new StepDataModel(Guid.Empty, "Sample", StepPurpose);
                // The key includes the cycle number, so the two curves get distinct keys.
                CurveKey = new StringKey("Cycle " + cycle);
                CurveOrigin = new CurveOrigin(new CycleDataModel(run, step, cycle, 25f, false), step, 3, FlowCellType.Two, SensorgramType.RefSub);
                ReportPoints.Add(reportPoint);
            }

            public IKey CurveKey { get; }
            public CurveOrigin CurveOrigin { get; }
            public List<IInjectionModel> InjectionModels { get; } = new List<IInjectionModel>();
            public XyValues XyValues => null;
            public CycleModel Cycle => null;
            public Axis Axis => null;
            public Guid ChipId => Guid.Empty;
            public ImmobilizationDataModel ImmobilizationDataModel => null;
            public ICollection<ReportPointDataModel> ReportPoints { get; } = new List<ReportPointDataModel>();
            public string StepName => "Sample";
            public ConcentrationUnitDataModelType ConcentrationUnitDataModel => ConcentrationUnitDataModelType.nM;
            public CycleDataModel.StepPurposeDataModelType StepPurpose => CycleDataModel.StepPurposeDataModelType.Analysis;
        }

        /// <summary>
        /// Describes a single run whose cumulative start cycle number is 1 for every index. It
        /// returns any concentration unit unchanged.
        /// </summary>
        private sealed class SingleRun : IRunDataModelDataProvider
        {
            public bool IsSingleRun() => true;

            public int CumulativeStartCycleNumber(int runIndex) => 1;

            public ConcentrationUnitDataModelType ConcentrationUnit(Guid runId, ConcentrationUnitDataModelType orginalValue) => orginalValue;
        }
    }
}
