// Compiled once part 083 (Evaluation.EvaluationManagement) is referenced by the test project;
// remove this guard together with adding that ProjectReference.
using System;
using System.Collections.Generic;
using Color = System.Drawing.Color;
using System.IO;
using System.Linq;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using Solrato.Platform20.Common.CurveMath;
using Solrato.Platform20.Common.FeatureManagement;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveGrouping;
using Solrato.Platform20.Evaluation.EvaluationManagement.BlankSubtraction.BlankDefinitionFinding;
using Solrato.Platform20.Evaluation.EvaluationManagement.ColumnCalculator.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models.Choices;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePointSource;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveRelationships;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationMethods;
using Solrato.Platform20.Evaluation.EvaluationManagement.Expressions;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.ExportPresentation;
using Solrato.Platform20.Evaluation.EvaluationManagement.ExportPresentation.OpenXmlImplementation;
using Solrato.Platform20.Evaluation.EvaluationManagement.ExportSpreadsheet;
using Solrato.Platform20.Evaluation.EvaluationManagement.ExportSpreadsheet.Table;
using Solrato.Platform20.Evaluation.EvaluationManagement.Item;
using Solrato.Platform20.Evaluation.EvaluationManagement.Item.DataProviders;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.MarkerAssignment;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.MarkerDefinitions;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Model;
using Solrato.Platform20.Evaluation.EvaluationManagement.UpdateHandling;
using Xunit;
using DrawingRectangle = System.Drawing.Rectangle;
using SheetCell = DocumentFormat.OpenXml.Spreadsheet.Cell;
using SheetColumn = DocumentFormat.OpenXml.Spreadsheet.Column;
using ScatterChartSeries = DocumentFormat.OpenXml.Drawing.Charts.ScatterChartSeries;

namespace Solrato.Tests.EvaluationManagement
{
    /// <summary>
    /// Tests for blank definition lookup, curve grouping and curve sets, formula variables,
    /// hierarchical update handling, spreadsheet and presentation export, group template
    /// comparison, item loading, despiking, marker synchronization and the linear regression fit.
    /// </summary>
    public class EvaluationManagementTests
    {
        // ---- jobs ----

        [Fact]
        public void BlankSubtraction_FindsNearestBlankCycleOfTheChannel()
        {
            // Negative-control blanks exist at cycles 2 and 7, both with 1 and 1 as their first
            // two arguments.
            var finder = FinderWithNegativeControlsAtCycles(2, 7);

            var result = finder.FindBlankDefinition(1, 1, 5, NegativeControlKey, BlankDefinitionSearchDimension.WithinChannel, BlankDefinitionSearchScope.Nearest);

            // Cycle 5 is 3 cycles from the blank at 2 and 2 cycles from the blank at 7, so Nearest
            // picks 7.
            Assert.Equal(7, result.BlankDefinition.Cycle);
        }

        [Fact]
        public void Grouping_GroupsCurvesByChannelAndSortsThem()
        {
            var choice = new ChannelGroupingChoiceModel(ChannelGroupingChoiceModel.CreateDefaultEntity(), null);
            var curves = new[] { Curve("a", channel: 2), Curve("b", channel: 1), Curve("c", channel: 2) };

            // Group keys are text built from the channel number, such as "Ch 2"; the two channel-2
            // curves count as 2.
            var groups = curves.GroupBy(choice.GetGroupingKey).ToDictionary(g => g.Key, g => g.Count());
            // CompareForSort is wrapped as a comparer. The channel-1 curve "b" sorts ahead of the
            // channel-2 curves.
            var sorted = curves.OrderBy(c => c, Comparer<ICurveModel>.Create(choice.CompareForSort)).Select(c => c.CurveKey.AsString());

            Assert.Equal(GroupingChoiceType.ChannelGroupingChoice, choice.ChoiceType);
            // Assert.Equal compares the two dictionaries by their keys and counts.
            Assert.Equal(new Dictionary<string, int> { { "Ch 2", 2 }, { "Ch 1", 1 } }, groups);
            Assert.Equal("b", sorted.First());
        }

        [Fact]
        public void CurveSet_SelectionChangeReportsNewAndOldSet()
        {
            var curves = new SelectableCurves();
            var a = Curve("a");
            var b = Curve("b");
            curves.SetValues(new[] { a, b });
            CurveSetChangedEventArgs change = null;
            // The handler is attached after SetValues, so only the selection change below is
            // recorded.
            curves.SelectionChanged += (s, e) => change = e;

            // Going from no selection to b gives b as NewSet and an empty OldSet.
            curves.SetSelected(new[] { b });

            Assert.Equal(new ICurveModel[] { b }, change.NewSet);
            Assert.Empty(change.OldSet);
        }

        [Fact]
        public void Variables_FormulaIsEvaluatedFromCurveVariables()
        {
            // The formula uses two variables: t is read from the curve's temperature and c from
            // its cycle id.
            var calculator = new FormulaCalculator("t*2+c", new Dictionary<string, ICurvePointSource>
            {
                { "t", new GeneralVariableSource(GeneralVariableType.Temperature) },
                { "c", new GeneralVariableSource(GeneralVariableType.CycleId) },
            });

            // With temperature 25 and cycle 3, the formula gives 25 * 2 + 3 = 53.
            Assert.Equal(53.0, calculator.ValueFor(Curve("a", cycle: 3, temperature: 25f)));
        }

        [Fact]
        public void UpdateHandling_TriggerRunsDependentUpdatesInDependencyOrder()
        {
            var calls = new List<string>();
            var module = new HierarchicalUpdateModule("Chart.");
            var child = module.CreateChild("Axis.");
            // The child's updater runs on "scaled", a trigger that the parent's updater lists as a
            // triggered update. Firing "data" therefore runs scale first and then axis.
            child.RegisterUpdateDependency(new[] { new Trigger("scaled") }, () => calls.Add("axis"), new Trigger[0]);
            module.RegisterUpdateDependency(new[] { new Trigger("data") }, () => calls.Add("scale"), new[] { new Trigger("scaled") });
            // The list is cleared after registering, so only the calls caused by the trigger below
            // are counted.
            calls.Clear();

            module.Trigger(new Trigger("data"));

            Assert.Equal(new[] { "scale", "axis" }, calls);
        }

        [Fact]
        public void SpreadsheetExport_WritesTableWithHeadersAndValues()
        {
            var stream = new MemoryStream();
            // Disposing the workbook completes the package in the stream before it is read back
            // below.
            using (var workbook = new SpreadsheetWorkbook(stream))
            {
                var table = new SpreadsheetDataTable();
                table.AddColumn(new SpreadsheetDataColumn(SpreadsheetDataColumnType.String, "Curve", 0));
                table.AddColumn(new SpreadsheetDataColumn(SpreadsheetDataColumnType.Number, "Response", 0));
                table.AddRow(new object[] { "Fc 2-1", 12.5 });
                // The worksheet is named "Report points", and the table is placed at offset 0, 0.
                workbook.AddWorksheet("Report points").AppendTable(0, 0, table);
            }

            // The document is opened read-only on a copy of the written bytes.
            using (var document = SpreadsheetDocument.Open(new MemoryStream(stream.ToArray()), false))
            {
                var cells = Cells(document);
                Assert.Equal("Report points", document.WorkbookPart.Workbook.Descendants<Sheet>().Single().Name.Value);
                // Text cells are resolved through the shared string table by Cells, while the
                // number is compared as its stored text "12.5".
                Assert.Equal(new[] { "Curve", "Response", "Fc 2-1", "12.5" }, cells.Values);
            }
        }

        [Fact]
        public void PresentationExport_WritesSlidesWithShapes()
        {
            var stream = new MemoryStream();
            using (var document = new OpenXmlPresentationFactory().Create(stream))
            {
                // The first slide gets a white background and a light grey rectangle. The second
                // slide is added with no arguments and gets no shape.
                var slide = document.AddSlide(Color.White);
                // The rectangle starts 24 in from the left and top, and its width is the slide
                // width minus 48, leaving 24 on each side.
                slide.Append(new RectangularShape(new DrawingRectangle(24, 24, document.SlideExtent.Width - 48, 100)).WithFillColor(Color.LightGray));
                document.AddSlide();
            }

            using (var presentation = PresentationDocument.Open(new MemoryStream(stream.ToArray()), false))
            {
                var slides = presentation.PresentationPart.SlideParts.ToList();
                Assert.Equal(2, slides.Count);
                // Two slides but only one shape in total, because only the first slide was given
                // the rectangle.
                Assert.Single(slides.SelectMany(s => s.Slide.Descendants<DocumentFormat.OpenXml.Presentation.Shape>()));
                // SlideSize.Cx holds the slide width in EMUs, the unit Open XML uses for slide
                // sizes.
                Assert.Equal(12192000, presentation.PresentationPart.Presentation.SlideSize.Cx.Value);
            }
        }

        [Fact]
        public void EvaluationMethods_GroupTemplatesDifferingOnlyInGroupIdCountAsOne()
        {
            var templates = new[]
            {
                new GroupTemplate { GroupId = "1", Solution = "Buffer", Concentrations = new List<double> { 1, 2 } },
                new GroupTemplate { GroupId = "2", Solution = "Buffer", Concentrations = new List<double> { 1, 2 } },
                new GroupTemplate { GroupId = "3", Solution = "Buffer", Concentrations = new List<double> { 1, 3 } },
            };

            // The comparer ignores GroupId. Templates 1 and 2 match on solution and
            // concentrations, so Distinct keeps only the first of them, "1"; template 3 differs in
            // one concentration and is kept.
            var distinct = templates.Distinct(new GroupTemplateModelComparer<GroupTemplate>()).Select(t => t.GroupId);

            Assert.Equal(new[] { "1", "3" }, distinct);
        }

        // ---- rules and error paths ----

        [Theory]
        [InlineData(BlankDefinitionSearchScope.Preceding, 5, 2)]
        [InlineData(BlankDefinitionSearchScope.Following, 5, 7)]
        [InlineData(BlankDefinitionSearchScope.Following, 8, 7)]
        [InlineData(BlankDefinitionSearchScope.Preceding, 1, 2)]
        [InlineData(BlankDefinitionSearchScope.Nearest, 4, 2)]
        [InlineData(BlankDefinitionSearchScope.Nearest, 7, 7)]
        public void BlankSubtraction_SearchScopePicksBlankCycle(BlankDefinitionSearchScope scope, int cycle, int expectedBlankCycle)
        {
            // With blanks at cycles 2 and 7: Preceding from 5 gives 2 and Following from 5 gives
            // 7. Following from 8 has no later blank and yields 7, and Preceding from 1 has no
            // earlier blank and yields 2. Nearest from 4 gives 2 (distance 2 against 3), and
            // Nearest from 7 gives 7.
            var result = FinderWithNegativeControlsAtCycles(2, 7).FindBlankDefinition(1, 1, cycle, NegativeControlKey, BlankDefinitionSearchDimension.WithinChannel, scope);

            Assert.Equal(expectedBlankCycle, result.BlankDefinition.Cycle);
        }

        [Fact]
        public void BlankSubtraction_AverageOfNearestUsesBlanksOnBothSides()
        {
            // Cycle 5 lies between the blanks at 2 and 7, so both are returned: the earlier one as
            // BlankDefinition and the later one as SecondBlankDefinition.
            var result = FinderWithNegativeControlsAtCycles(2, 7).FindBlankDefinition(1, 1, 5, NegativeControlKey, BlankDefinitionSearchDimension.WithinChannel, BlankDefinitionSearchScope.AverageOfNearest);

            Assert.Equal(new[] { 2, 7 }, new[] { result.BlankDefinition.Cycle, result.SecondBlankDefinition.Cycle });
        }

        [Fact]
        public void BlankSubtraction_OtherRunOrKeyFindsNoBlank_AndChannelZeroIsRejected()
        {
            var finder = FinderWithNegativeControlsAtCycles(2, 7);
            // A blank-control key whose arguments otherwise match the negative-control key,
            // without its trailing number.
            var otherKey = BlankDefinitionKey.CreateBlankControlKey(CycleDataModel.StepPurposeDataModelType.Analysis, SensorgramType.RefSub, FlowCellType.Two, "Buffer");

            // With 2 as the first argument (the run, by the test's name), nothing matches; a
            // result still comes back, but its BlankDefinition is null rather than an exception
            // being thrown.
            Assert.Null(finder.FindBlankDefinition(2, 1, 5, NegativeControlKey, BlankDefinitionSearchDimension.WithinChannel, BlankDefinitionSearchScope.Nearest).BlankDefinition);
            Assert.Null(finder.FindBlankDefinition(1, 1, 5, otherKey, BlankDefinitionSearchDimension.WithinChannel, BlankDefinitionSearchScope.Nearest).BlankDefinition);
            // A 0 as the second argument, the channel by the test's name, throws instead of
            // returning an empty result.
            Assert.Throws<ArgumentOutOfRangeException>(() => finder.FindBlankDefinition(1, 0, 5, NegativeControlKey, BlankDefinitionSearchDimension.WithinChannel, BlankDefinitionSearchScope.Nearest));
        }

        [Fact]
        public void CurveSet_ReloadedCurvesKeepTheirSelectionByKey()
        {
            var curves = new SelectableCurves();
            curves.SetValues(new[] { Curve("a"), Curve("b") });
            curves.SetSelected(curves.Values.Where(c => c.CurveKey.AsString() == "b"));
            var reloaded = new[] { Curve("a"), Curve("b") };

            // The reloaded curves are new instances with the same keys. The selection is carried
            // over by key, so it now points at the new instance of b.
            curves.SetValues(reloaded);

            Assert.Same(reloaded[1], curves.Selected.Single());
        }

        [Fact]
        public void CurveSet_NewCurvesWithClearedSelectionAreAnnounced()
        {
            var curves = new SelectableCurves();
            curves.SetValues(new[] { Curve("a") });
            var announced = 0;
            // The counter is attached after the first SetValues, so only the replacement below is
            // counted.
            curves.ValuesChanged += (s, e) => announced++;

            // Replacing the values and clearing the selection together raises ValuesChanged
            // exactly once.
            curves.SetValuesAndClearSelection(new[] { Curve("b") });

            Assert.Equal(1, announced);
            Assert.Equal("b", curves.Values.Single().CurveKey.AsString());
        }

        [Fact]
        public void Grouping_CurvesWithoutTemperatureSortAsEqual()
        {
            var choice = new TemperatureGroupingChoiceModel(TemperatureGroupingChoiceModel.CreateDefaultEntity(), null);

            // Two curves without a temperature compare as equal, and a curve without a temperature
            // sorts before one that has a temperature.
            Assert.Equal(0, choice.CompareForSort(Curve("a", temperature: null), Curve("b", temperature: null)));
            Assert.True(choice.CompareForSort(Curve("a", temperature: null), Curve("b", temperature: 25f)) < 0);
        }

        [Theory]
        [InlineData("t>20", true)]
        [InlineData("t<20", false)]
        public void Variables_ComparisonFormulaGivesBoolean(string formula, bool expected)
        {
            var calculator = new FormulaCalculator(formula, new Dictionary<string, ICurvePointSource> { { "t", new GeneralVariableSource(GeneralVariableType.Temperature) } });

            // A comparison formula is not numeric. With a temperature of 25, "t>20" gives true and
            // "t<20" gives false.
            Assert.False(calculator.IsNumeric);
            Assert.Equal(expected, calculator.ValueFor(Curve("a", temperature: 25f)));
        }

        [Fact]
        public void Variables_MissingTemperatureGivesNoResult_AndBrokenFormulaIsReported()
        {
            var calculator = new FormulaCalculator("t+1", new Dictionary<string, ICurvePointSource> { { "t", new GeneralVariableSource(GeneralVariableType.Temperature) } });

            Assert.True(calculator.IsFormulaOK());
            // A missing temperature makes ValueFor return null rather than throw.
            Assert.Null(calculator.ValueFor(Curve("a", temperature: null)));
            // "t+" lacks its second operand, so IsFormulaOK reports false instead of the
            // constructor throwing.
            Assert.False(new FormulaCalculator("t+", new Dictionary<string, ICurvePointSource> { { "t", new GeneralVariableSource(GeneralVariableType.Temperature) } }).IsFormulaOK());
        }

        [Fact]
        public void UpdateHandling_SuspendedTriggersRunOnceOnResume_AndDisposedModuleRefusesWork()
        {
            var count = 0;
            var module = new HierarchicalUpdateModule("Chart.");
            module.RegisterUpdateDependency(new[] { new Trigger("data") }, () => count++, new Trigger[0]);
            // The counter is reset after registering, so only runs caused by the triggers below
            // are counted.
            count = 0;

            module.SuspendUpdates();
            module.Trigger(new Trigger("data"));
            module.Trigger(new Trigger("data"));
            Assert.Equal(0, count);
            module.ResumeUpdates();
            // Two triggers of "data" fired while updates are suspended result in a single run when
            // updates resume.
            Assert.Equal(1, count);

            module.Dispose();
            // After Dispose, the module refuses to create children and throws
            // ObjectDisposedException.
            Assert.Throws<ObjectDisposedException>(() => module.CreateChild("Axis."));
        }

        [Fact]
        public void UpdateHandling_ParentDisposesAfterItsChildWasDisposedOnItsOwn()
        {
            var module = new HierarchicalUpdateModule("Chart.");
            // The child is disposed on its own first; the parent's later Dispose must still
            // complete and mark the parent as disposed.
            module.CreateChild("Axis.").Dispose();

            module.Dispose();

            Assert.True(module.IsDisposed);
        }

        [Fact]
        public void UpdateHandling_DependencyWithoutTriggeredUpdatesIsRegistered()
        {
            var count = 0;
            var module = new HierarchicalUpdateModule("Chart.");
            // Null is accepted for the triggered updates, the same as an empty array.
            module.RegisterUpdateDependency(new[] { new Trigger("data") }, () => count++, null);
            count = 0;

            module.Trigger(new Trigger("data"));

            Assert.Equal(1, count);
        }

        [Fact]
        public void UpdateHandling_FailingUpdaterIsReportedWithItsCause()
        {
            using (var module = new HierarchicalUpdateModule("Chart."))
            {
                var fail = false;
                // fail is false while registering and is set to true only afterwards, so the
                // updater throws only for the trigger below.
                module.RegisterUpdateDependency(new[] { new Trigger("data") }, () => { if (fail) throw new InvalidOperationException("broken"); }, new Trigger[0]);
                fail = true;

                // The updater's exception comes out wrapped in an UpdatePropagationException, with
                // the original exception kept as InnerException.
                var error = Assert.Throws<UpdatePropagationException>(() => module.Trigger(new Trigger("data")));
                Assert.IsType<InvalidOperationException>(error.InnerException);
                // fail is set back to false before the using block disposes the module.
                fail = false;
            }
        }

        [Fact]
        public void SpreadsheetExport_NaNBecomesNA_AndSheetNamesStayUniqueAndShort()
        {
            var stream = new MemoryStream();
            using (var workbook = new SpreadsheetWorkbook(stream))
            {
                var table = new SpreadsheetDataTable();
                table.AddColumn(new SpreadsheetDataColumn(SpreadsheetDataColumnType.Number, "KD", 0));
                // A NaN value in a number column.
                table.AddRow(new object[] { double.NaN });
                workbook.AddWorksheet("Kinetics/affinity results of the first run").AppendTable(0, 0, table);
                // The same long name is added a second time, so the workbook has to make it
                // unique.
                workbook.AddWorksheet("Kinetics/affinity results of the first run");
            }

            using (var document = SpreadsheetDocument.Open(new MemoryStream(stream.ToArray()), false))
            {
                var names = document.WorkbookPart.Workbook.Descendants<Sheet>().Select(s => s.Name.Value).ToList();
                // The "/" becomes a space, and the name is cut to Excel's 31-character limit. The
                // duplicate gets " (1)" and is cut to 27 characters first, so that 27 + 4 still
                // makes 31.
                Assert.Equal(new[] { "Kinetics affinity results of th", "Kinetics affinity results o (1)" }, names);
                // The NaN cell is written as the text "N/A"; it is the last cell of the sheet.
                Assert.Equal("N/A", Cells(document).Values.Last());
            }
        }

        [Fact]
        public void SpreadsheetExport_ColumnWidthSetAgainOrOutOfOrderKeepsOneSortedEntryPerColumn()
        {
            var stream = new MemoryStream();
            using (var workbook = new SpreadsheetWorkbook(stream))
            {
                var worksheet = workbook.AddWorksheet("Binning");
                worksheet.SetColumnWidth(2, 12);
                worksheet.SetColumnWidth(0, 12);
                // Column 2 is set twice, and column 0 is set between those calls. One entry per
                // column is expected, in sorted order, with the later width of 30 for column 2.
                worksheet.SetColumnWidth(2, 30);
                worksheet.Save();
            }

            using (var document = SpreadsheetDocument.Open(new MemoryStream(stream.ToArray()), false))
            {
                var columns = document.WorkbookPart.WorksheetParts.First().Worksheet.Descendants<SheetColumn>().ToList();
                // Column entries are 1-based, so zero-based columns 0 and 2 show up as Min 1 and
                // 3.
                Assert.Equal(new uint[] { 1, 3 }, columns.Select(c => c.Min.Value));
                // The second entry, column 3, is wider because its width of 30 replaced the
                // earlier 12.
                Assert.True(columns[1].Width.Value > columns[0].Width.Value);
            }
        }

        [Fact]
        public void PresentationExport_ChartLineLabelsFollowTheSchemaOrder()
        {
            var stream = new MemoryStream();
            using (var document = new OpenXmlPresentationFactory().Create(stream))
            {
                // A three-point line series with one label.
                var line = new ChartSeries(new List<double> { 0, 10, 20 }, new List<double> { 1, 2, 3 }, Color.Blue, ChartSeriesShape.Line,
                    new List<ChartSeriesLabel> { new ChartSeriesLabel("Stability", 1) });
                document.AddSlide().Append(new ChartShape(new DrawingRectangle(24, 24, 4000000, 3000000), new ChartAxis("Time (s)", false, false), new ChartAxis("Response (RU)", false, false),
                    new List<ChartSeries> { line }, new List<ChartPlotPoints>(), new List<byte[]>(), new List<ChartBoundary>()));
            }

            using (var presentation = PresentationDocument.Open(new MemoryStream(stream.ToArray()), false))
            {
                // Picks the only scatter series that has data labels (dLbls).
                var series = presentation.PresentationPart.SlideParts.Single().ChartParts.Single().ChartSpace.Descendants<ScatterChartSeries>()
                    .Single(s => s.ChildElements.Any(e => e.LocalName == "dLbls"));
                var names = series.ChildElements.Select(e => e.LocalName).ToList();
                // The Open XML schema fixes the order of a scatter series' children, with dLbls
                // after marker and before xVal. InRange checks that dLbls sits between the two.
                Assert.InRange(names.IndexOf("dLbls"), names.IndexOf("marker") + 1, names.IndexOf("xVal") - 1);
            }
        }

        [Fact]
        public void EvaluationItem_OpenedWithPendingReportPointEdits_KeepsThemPending()
        {
            var entity = new EvaluationItemEntity { HasPendingReportPointEditUpdates = true };

            // Building the model from the stored entity is the step under test.
            var model = new StoredItemModel(entity);

            Assert.True(model.HasPendingReportPointEditUpdates);
            // The flag stays set on both the model and its entity after loading.
            Assert.True(entity.HasPendingReportPointEditUpdates);
        }

        [Fact]
        public void NoDespiker_PassesTheCurveThroughUnchanged()
        {
            var curve = new XyPair(new[] { 0f, 1f, 2f }, new[] { 5.0, 6.0, 7.0 });

            // With no injections, the despiker has nothing to reduce.
            var result = new NoDespiker().ReduceInjectionSpikes(curve, new IInjectionModel[0]);

            Assert.Equal(new[] { 0f, 1f, 2f }, result.XValues());
            // The x and y values come back unchanged and in their original order.
            Assert.Equal(new[] { 5.0, 6.0, 7.0 }, result.YValues());
        }

        [Fact]
        public void Markers_SynchronizeLeavesAnInheritedLocalExcludeOnTheParent()
        {
            var definitions = new MarkerDefinitionsModel();
            var localExclude = new MarkerDefinitionModel("Exclude locally", "", MarkerDefinitionType.ExcludeCurveLocal);
            var peak = new MarkerDefinitionModel("Peak", "", MarkerDefinitionType.CurveMarker);
            definitions.AddMarkerDefinition(localExclude);
            definitions.AddMarkerDefinition(new MarkerDefinitionModel("Exclude", "", MarkerDefinitionType.ExcludeCurveGlobal));
            definitions.AddMarkerDefinition(peak);
            var parent = new StringKey("parent");
            var child = new StringKey("child");
            var relationships = new CurveRelationshipsModel();
            // Makes parent the parent curve of child.
            relationships.AddRelationship(child).AddParentCurve(parent);
            var global = new MarkerAssignmentsModel(MarkerAssignmentsModel.CreateDefaultEntity());
            var local = new MarkerAssignmentsModel(MarkerAssignmentsModel.CreateDefaultEntity());
            global.AddMarkerAssignment(new MarkerAssignmentModel(child, peak.Key));
            local.AddMarkerAssignment(new MarkerAssignmentModel(child, peak.Key));
            // The child carries the peak marker both globally and locally, while the parent
            // carries the local exclude only locally.
            local.AddMarkerAssignment(new MarkerAssignmentModel(parent, localExclude.Key));
            // The first constructor argument is null, and the rest are the definitions, the global
            // and local assignments, and the relationships.
            var markers = new MarkerModel(null, definitions, global, local, relationships);

            markers.SynchronizeLocalMarkerAssignmentsWithGlobal();

            Assert.True(local.HasCurveThisMarker(parent, localExclude.Key));
            Assert.False(local.HasCurveThisMarker(child, localExclude.Key));
            // After synchronizing, the local exclude stays on the parent and is not copied to the
            // child. The child still counts as excluded, and the only exclude in play is its
            // parent's.
            Assert.True(markers.IsCurveExcluded(child));
        }

        [Fact]
        public void LinearRegressionFit_TwoCurvesNeedAPointPerInterceptAndOneForTheCommonSlope()
        {
            var fit = new CustomLinearRegressionExpressionModel(CustomLinearRegressionExpressionModel.CreateDefaultEntity());

            // Two curves with one point each. A common slope plus one intercept per curve needs
            // three points in all, but only two exist, so Fit returns false.
            Assert.False(fit.Fit(new[] { new CustomExpressionCurveData(new[] { 1.0 }, new[] { 2.0 }), new CustomExpressionCurveData(new[] { 3.0 }, new[] { 4.0 }) }));
            Assert.Equal(ExpressionMessage.TooFewUniqueValues, fit.Message);
        }

        // ---- data the tests make ----

        private static readonly BlankDefinitionKey NegativeControlKey =
            BlankDefinitionKey.CreateNegativeControlKey(CycleDataModel.StepPurposeDataModelType.Analysis, SensorgramType.RefSub, FlowCellType.Two, "Buffer", 0f);

        /// <summary>
        /// Builds a finder holding one negative-control blank per given cycle, each with 1 and 1 as
        /// its first two arguments and the shared NegativeControlKey.
        /// </summary>
        private static BlankDefinitionFinder FinderWithNegativeControlsAtCycles(params int[] cycles)
        {
            var finder = new BlankDefinitionFinder(2);
            foreach (var cycle in cycles)
            {
                finder.AddBlankDefinition(new BlankDefinition(1, 1, cycle, NegativeControlKey));
            }

            return finder;
        }

        private static Dictionary<string, string> Cells(SpreadsheetDocument document)
        {
            // Shared-string cells store an index into this list, in table order.
            var strings = document.WorkbookPart.SharedStringTablePart.SharedStringTable.Elements<SharedStringItem>().Select(i => i.InnerText).ToList();
            // Maps each cell reference to its text. Shared-string cells are resolved through their
            // index, and any other cell yields its raw value text.
            return document.WorkbookPart.WorksheetParts.First().Worksheet.Descendants<SheetCell>()
                .ToDictionary(c => c.CellReference.Value, c => c.DataType?.Value == CellValues.SharedString ? strings[int.Parse(c.CellValue.Text)] : c.CellValue.Text);
        }

        private static ICurveModel Curve(string key, short channel = 1, short cycle = 1, float? temperature = 25f)
        {
            // The run uses empty Guids and zeros; only the cycle, temperature and channel given to
            // this helper vary between curves.
            var run = new RunDataModel(new SingleRun(), ConcentrationUnitDataModelType.None, Guid.Empty, 0, Guid.Empty);
            var step = new StepDataModel(Guid.Empty, "Sample", CycleDataModel.StepPurposeDataModelType.Analysis);
            // Every curve comes from an analysis step named "Sample" on flow cell Two with a
            // RefSub sensorgram.
            var origin = new CurveOrigin(new CycleDataModel(run, step, cycle, temperature, false), step, channel, FlowCellType.Two, SensorgramType.RefSub);
            return new TestCurve(new StringKey(key), origin);
        }

        /// <summary>
        /// A minimal subclass that builds an EvaluationItemModel around a given entity, with an
        /// empty data provider and marker model; it reports no used features.
        /// </summary>
        private sealed class StoredItemModel : EvaluationItemModel
        {
            public StoredItemModel(EvaluationItemEntity entity)
                : base(new EvaluationItemDataProvider(null, null), new MarkerModel(null, null, null, null, new CurveRelationshipsModel()), null, entity, null)
            {
            }

            public override IEnumerable<Feature> GetUsedFeatures() => Enumerable.Empty<Feature>();
        }

        /// <summary>
        /// Implements IGroupTemplateModel with plain settable properties for the comparer test.
        /// </summary>
        public sealed class GroupTemplate : IGroupTemplateModel
        {
            public string GroupId { get; set; }
            public string Solution { get; set; }
            public List<double> Concentrations { get; set; }
        }

        /// <summary>
        /// Only CurveKey and CurveOrigin carry data. The channel and run text come from the origin,
        /// and every other member is null or empty.
        /// </summary>
        private sealed class TestCurve : ICurveModel
        {
            public TestCurve(IKey key, CurveOrigin origin)
            {
                CurveKey = key;
                CurveOrigin = origin;
            }

            public IKey CurveKey { get; }
            public CurveOrigin CurveOrigin { get; }
            public string FlowChannelAsString => CurveOrigin.FlowChannel.ToString();
            public string RunNumberAsString => CurveOrigin.RunNumber.ToString();
            public LigandModel LigandModel => null;
            public InjectionsModel Injections => null;
            public string ConcentrationUnitAsString => string.Empty;
            public ConcentrationUnitDataModelType ConcentrationUnit => ConcentrationUnitDataModelType.None;
            public ReportPoints ReportPoints => null;
            public Axis Axis => null;
            public XyValues XyValues => null;
            public Markers Markers => null;
        }
    }
}
