/*
 * Tests plot business models on hand-built curves. Curve makes a curve on a chosen channel and
 * cycle whose single analyte report point carries the given relative response, and Responses makes
 * one such curve per value on channel 1, cycles counting from 1. The jobs cover axis point
 * sources, cut-off boundaries and binding level screens, binding to a reference, parallel-line
 * analysis, plot formulas, the t table and paired-channel keys, and the theories below them pin
 * the rules those jobs rest on. Small private classes answer the interfaces these models ask for
 * with fixed data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Solrato.Platform20.Common.CurveMath;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveGrouping;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot;
using Solrato.Platform20.Evaluation.EvaluationManagement.ColumnCalculator.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePointSource;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveRelationships;
using Solrato.Platform20.Evaluation.PlotBusiness.Models;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.BlsMachineLearning.DataProviders;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis.PLA;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.CutoffRanking;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.CutoffRanking.GroupBoundaries;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.PlotCurvePointSource;
using Xunit;

namespace Solrato.Tests.PlotBusiness
{
    public class PlotBusinessTests
    {
        /// <summary>
        /// Every test injection reports this analyte injection with index 0.
        /// </summary>
        private static readonly InjectionTypeAndIndexModel Analyte = new InjectionTypeAndIndexModel(InjectionDataModelType.Analyte, 0);
        /// <summary>
        /// Curve gives its report point this type unless told otherwise, so a
        /// RelativeReportPointSource on this key returns the curve's relative response.
        /// </summary>
        private static readonly ReportPointDataModelKey BindingLate =
            new ReportPointDataModelKey(new InjectionTypeAndIndexAndSubIndexModel(Analyte, 0, 1), "Analyte binding late");

        // ---- jobs ----

        [Fact]
        public void PlotPoints_CombinedAxisSpreadsCurvesInRunChannelCycleOrder_ReportPointGivesHeight()
        {
            // Listed out of order: c is channel 2 cycle 1, a is channel 1 cycle 2, b is channel 1
            // cycle 1.
            var curves = new List<ICurveModel> { Curve("c", 2, 1, 30), Curve("a", 1, 2, 20), Curve("b", 1, 1, 10) };
            var group = new PlotCurveGroupModel(new CurveGroupEntity("G", "G"), curves, null, null);

            // All curves share a run, so run, channel and cycle order places b first, a second and
            // c third.
            var x = new DistributionAsNumericCurvePointSource(DistributionOrder.RunChannelCycleCurve, group.PlotCurves);
            var y = new RelativeReportPointSource(BindingLate);
            // Sorting by key gives a, b, c, so the pairs read (2, 20), (1, 10), (3, 30): the
            // position on the combined axis, then the response.
            var points = group.PlotCurves.OrderBy(c => c.CurveKey.AsString()).Select(c => new[] { (double)x.ValueFor(c), (double)y.ValueFor(c) });

            Assert.Equal(new[] { new[] { 2.0, 20 }, new[] { 1.0, 10 }, new[] { 3.0, 30 } }, points);
        }

        [Fact]
        public void Boundaries_BindingLevelScreenCutOffClassifiesPointsAboveAndBelow()
        {
            var curves = Responses(10, 20, 30, 40, 50);
            var group = new CurveGroupModel(new CurveGroupEntity("G", "G"), curves);
            var entity = BoundariesSettings.CreateDefaultEntity();
            entity.BoundariesMode = BoundariesModeDal.CutOffBindingLevelScreen;
            // A 40 % binding level on five points leaves two at or above the cut-off (40 and 50),
            // and the cut-off is the midpoint of 30 and 40, which is 35.
            entity.Boundaries.Add(new BoundaryEntity { GroupId = "G", ValueType = BoundaryValueTypeDal.BindingLevel, Value = 40 });
            var settings = new BoundariesSettings(new[] { group }, entity, new CachedDeviationsCalculator(new ControlSamplesCalculator()), new PlotBindingLevelScreenCalculator(), true);
            var column = new RelativeReportPointSource(BindingLate);

            // Both jobs set the column and report point key before reading any boundary; the
            // column factory returns the same column.
            settings.InitColumnAndReportPointKey(column, BindingLate, () => column);
            // Each curve is classified by comparing its left-axis value, read from the same
            // column, with the group's cut-off.
            var cutOff = new BoundaryValuesSource(BoundaryColumnType.CutOff, settings, new ColumnValues(column));

            Assert.Equal(35, settings.BindingLevelBoundaryFor(group).Response);
            // 10, 20 and 30 lie below 35, while 40 and 50 lie above it.
            Assert.Equal(new object[] { "Below", "Below", "Below", "Above", "Above" }, curves.Select(cutOff.ValueFor));
        }

        [Fact]
        public void Boundaries_LoadingGivesGroupWithoutSavedEntryADefaultCutOff()
        {
            // G has a saved manual boundary; H has none.
            var saved = new CurveGroupModel(new CurveGroupEntity("G", "G"), Responses(10, 20));
            var added = new CurveGroupModel(new CurveGroupEntity("H", "H"), Responses(30, 50));
            var entity = BoundariesSettings.CreateDefaultEntity();
            entity.BoundariesMode = BoundariesModeDal.CutOffManual;
            entity.Boundaries.Add(new BoundaryEntity { GroupId = "G", ValueType = BoundaryValueTypeDal.Response, Value = 15 });
            var settings = new BoundariesSettings(new[] { saved, added }, entity, new CachedDeviationsCalculator(new ControlSamplesCalculator()), new PlotBindingLevelScreenCalculator(), true);
            var column = new RelativeReportPointSource(BindingLate);

            settings.InitColumnAndReportPointKey(column, BindingLate, () => column);

            Assert.Equal(15, settings.BoundaryFor(saved).Response);
            // H gets 40 on loading, halfway between its responses 30 and 50, while G keeps its
            // saved 15.
            Assert.Equal(40, settings.BoundaryFor(added).Response);
        }

        [Fact]
        public void Bls_BindingToReferenceIsBindingEarlyOverReferenceStabilityEarly_WithoutAdjustmentProvider()
        {
            // The reference has a relative response of 4 on a stability-early report point, and
            // the sample has 2 on a binding-early one.
            var reference = Curve("r", 1, 1, 4, reportPointType: "Analyte stability early");
            var curve = Curve("s", 2, 1, 2, reportPointType: "Analyte binding early");

            // No adjustment provider is passed, and the reference provider returns the same
            // reference whatever curve is asked about.
            var provider = new BlsFeatureCalculationProvider(null, new FixedReference(reference));

            // 2 / 4 = 0.5: the sample's binding early divided by the reference's stability early.
            Assert.Equal(0.5f, provider.CalculateBindingToReference(curve, "Analyte stability early"));
        }

        [Fact]
        public void CurveAnalysis_PlaGivesRelativePotencyOfSampleAgainstControl_ConfidenceIntervalNeedsBmath3()
        {
            // The sample needs twice the control's concentration for the same response, so its
            // potency is one half, shown as 50 % by default. Three concentrations are too few for
            // the four-parameter asymptote fit, so the limits fall back to the data span and the
            // lines are fitted in managed code; the confidence interval after them needs the native
            // Bmath3 library, whose stand-in answers with a floating-point failure.
            var model = PlaModelFor(new[] { 1.0, 10, 100 }, new[] { 2.0, 20, 200 });

            // The model throws at the confidence interval, yet the result computed before it is
            // kept.
            var failure = Assert.Throws<Solrato.BelbeZo.BelbeZoException>(() => model.UpdateAfterNewData(null));

            Assert.Equal(Solrato.BelbeZo.BelbeZoExceptionType.FloatingPointException, failure.ExceptionType);
            var result = Assert.IsType<PlaResultModel>(Assert.Single(model.AllResults));
            // The sample responses come at twice the control concentrations, so the potency is one
            // half; the common slope is 20 RU per decade.
            Assert.Equal(50, result.RelativePotency, 6);
            Assert.Equal(20, result.CommonSlope, 6);
        }

        // ---- rules the jobs rest on ----

        /// <summary>
        /// The binding level is the share of points at or above the cut-off: 0 % sits just over the
        /// highest point, 100 % on the lowest, and between points the cut-off is their midpoint.
        /// </summary>
        [Theory]
        [InlineData(0, 50.1, 0)]
        [InlineData(100, 10, 5)]
        [InlineData(40, 35, 2)]
        [InlineData(60, 25, 3)]
        public void BindingLevelBoundary_CutOffForShareOfPointsAbove(double bindingLevel, double expectedCutOff, int expectedAbove)
        {
            // The responses are given unsorted; sorted they read 10, 20, 30, 40, 50.
            var curves = Responses(50, 10, 40, 20, 30);
            var calculator = new PlotBindingLevelScreenCalculator();
            var column = new RelativeReportPointSource(BindingLate);
            // The calculator reads responses through this column for this report point key.
            calculator.SetColumn(column);
            calculator.SetCurrentReportPointKey(BindingLate);
            var boundary = new BindingLevelGroupBoundary(new CurveGroupModel(new CurveGroupEntity("G", "G"), curves),
                new BoundaryEntity { GroupId = "G", ValueType = BoundaryValueTypeDal.BindingLevel, Value = bindingLevel }, calculator, () => column);

            // For example, 60 % of five points is three at or above the cut-off (30, 40, 50), so
            // the cut-off lies midway between 20 and 30, at 25.
            Assert.Equal(expectedCutOff, boundary.Response.Value, 9);
            Assert.Equal(expectedAbove, boundary.PointsAbove);
        }

        [Theory]
        [InlineData(10, 7, 90, 70)]
        [InlineData(5, 5, 40, 40)]
        [InlineData(4, 4, 0, 0)]
        public void BindingLevelScreen_TargetPercentIsCappedByPointsWithoutBehaviourMarker(int points, int unflagged, int target, int expected)
        {
            // With 7 of 10 points unflagged, at most 70 % can be reached, so a 90 % target becomes
            // 70; when every point is unflagged the target stands, 0 included.
            Assert.Equal(expected, PlotBindingLevelScreenCalculator.FindRealPercentFromTargetPercentage(points, unflagged, target));
        }

        [Theory]
        [InlineData(true, true, CurveAnalysisMissingData.None)]
        [InlineData(false, true, CurveAnalysisMissingData.Control)]
        [InlineData(true, false, CurveAnalysisMissingData.Sample)]
        public void CurveAnalysis_PlaReportsMissingControlsOrSamples(bool withControls, bool withSamples, CurveAnalysisMissingData expected)
        {
            // Each side gets two concentrations or none, and an empty side makes the group report
            // that kind of data as missing.
            var model = PlaModelFor(withControls ? new[] { 1.0, 10 } : new double[0], withSamples ? new[] { 1.0, 10 } : new double[0]);

            Assert.Equal(expected, Assert.Single(model.Groups).MissingData);
            // A result exists only when neither side is missing.
            Assert.Equal(expected == CurveAnalysisMissingData.None ? 1 : 0, model.AllResults.Count());
        }

        /// <summary>
        /// A formula reading another row sees the rows in table sort order, within each channel
        /// unless all curves are used together.
        /// </summary>
        [Theory]
        [InlineData(false, new[] { 0.0, 20, 0, 50 })]
        [InlineData(true, new[] { 0.0, 20, 90, 140 })]
        public void PlotFormula_RowFunctionReadsRowsWithinChannelOrAcrossAllCurves(bool useAllCurves, double[] expected)
        {
            // Sorting by channel, then cycle, gives a1 (10), a2 (30), b1 (100), b2 (150).
            var curves = new List<ICurveModel> { Curve("a2", 1, 2, 30), Curve("b1", 2, 1, 100), Curve("a1", 1, 1, 10), Curve("b2", 2, 2, 150) };
            var sorter = new SequentialDataGridSorterLight(new List<SortOrderLight>
            {
                new SortOrderLight { Comparer = Comparer<ICurveModel>.Create((p, q) => p.CurveOrigin.FlowChannel.CompareTo(q.CurveOrigin.FlowChannel)) },
                new SortOrderLight { Comparer = Comparer<ICurveModel>.Create((p, q) => p.CurveOrigin.CycleNumber.CompareTo(q.CurveOrigin.CycleNumber)) }
            });
            // r(1) reads r on the first row of the scope in sort order. Within channels that is a1
            // = 10 for channel 1 and b1 = 100 for channel 2, giving 0, 20, 0, 50. Across all
            // curves it is a1 = 10 for every row, giving 0, 20, 90, 140.
            var formula = new PlotFormulaPointSource("d", "r - r(1)", "RU", new Dictionary<string, ICurvePointSource> { { "r", new RelativeReportPointSource(BindingLate) } },
                new AllCurves(curves), sorter, useAllCurves, new List<string> { "r" });

            // Values are read back in key order a1, a2, b1, b2 to match the expected array.
            var values = new[] { "a1", "a2", "b1", "b2" }.Select(k => Convert.ToDouble(formula.ValueFor(curves.Single(c => c.CurveKey.AsString() == k))));

            Assert.Equal(expected, values);
        }

        /// <summary>
        /// The confidence intervals' two-sided 95 % t factor comes from the shipped table: a listed
        /// row as it stands, between rows on the line joining them (30 → 2.042, 40 → 2.021).
        /// </summary>
        [Theory]
        [InlineData(10, 2.228)]
        [InlineData(35, 2.0315)]
        public void TDistribution_FactorFromShippedTable(int degreesOfFreedom, double expected)
        {
            // TDistribution is not public, so it is found by its full name and its static method
            // is called through reflection; renaming either breaks this test only when it runs.
            var tDistribution = typeof(PlaModel).Assembly.GetType("Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis.TDistribution");
            // The confidence level is passed as the string "0.95".
            var factor = tDistribution.GetMethod("CalculateDistributionFactor", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { degreesOfFreedom, "0.95" });

            // 35 lies halfway between 30 and 40, so (2.042 + 2.021) / 2 = 2.0315.
            Assert.Equal(expected, (double)factor, 9);
        }

        [Fact]
        public void ChannelPair_CombinedCurveKeySplitsBackIntoBothCurves()
        {
            // The group id "1;2" has a first and a second curve list; the group pairs a with b
            // into one plot curve.
            var group = new PlotCurveGroupModel(new CurveGroupEntity("1;2", "1;2"), new List<ICurveModel> { Curve("a", 1, 1, 10) }, new List<ICurveModel> { Curve("b", 2, 1, 20) }, null);
            var pair = Assert.Single(group.PlotCurves);

            // The combined key "a;b" splits back into the two curve keys.
            var (first, second) = PlotCurveModel.SplitCurveKey(pair.CurveKey);

            Assert.Equal("a;b", pair.CurveKey.AsString());
            Assert.Equal("1;2", pair.FlowChannelAsString);
            Assert.Equal(new[] { "a", "b" }, new[] { first.AsString(), second.AsString() });
            // A key without a second part gives a null second key.
            Assert.Null(PlotCurveModel.SplitCurveKey(new StringKey("a")).SecondCurveKey);
        }

        // ---- test data ----

        private static List<ICurveModel> Responses(params double[] responses) =>
            responses.Select((r, i) => Curve("k" + i, 1, (short)(i + 1), r)).ToList();

        /// <summary>
        /// Control and sample responses rise 20 RU per decade of concentration from 10 RU.
        /// </summary>
        private static PlaModel PlaModelFor(double[] controlConcentrations, double[] sampleConcentrations)
        {
            // The i-th concentration gets response 10 + 20·i, so concentrations a decade apart
            // rise 20 RU per decade. Controls are positive controls on solution Reference with
            // cycles from 1, and samples start at cycle 11, so the two sets never share a cycle.
            var data = controlConcentrations.Select((c, i) => Point(Curve("c" + i, 1, (short)(i + 1), 0, ControlDataModelType.PositiveControl, "Reference"), c, 10 + 20 * i))
                .Concat(sampleConcentrations.Select((c, i) => Point(Curve("s" + i, 1, (short)(i + 11), 0, ControlDataModelType.None, "Sample"), c, 10 + 20 * i)))
                .ToList();
            // One group holds both the controls and the samples.
            var group = new CurveGroupModel(new CurveGroupEntity("G", "G"), data.Select(d => d.CurveModel));
            return PlaModelFactory.CreatePlaModel(PlaModel.CreateDefaultEntity(), new[] { new CurveAnalysisGroupData(group, data) });
        }

        /// <summary>
        /// Each point pairs a curve with its concentration as x and response as y, plus a default
        /// variable-and-response provider.
        /// </summary>
        private static CurveAnalysisData Point(ICurveModel curve, double concentration, double response) =>
            new CurveAnalysisData(curve, new VariableAndResponseInjectionProvider(VariableAndResponseInjectionsModel.Create(VariableAndResponseInjectionsModel.CreateDefaultEntity())),
                new System.Windows.Point(concentration, response));

        private static ICurveModel Curve(string key, short channel, short cycle, double relativeResponse,
            ControlDataModelType controlType = ControlDataModelType.None, string solution = "Sample", string reportPointType = null)
        {
            // Every curve gets an identical run, so sorting by run leaves them tied and channel
            // and cycle decide.
            var run = new RunDataModel(new SingleRun(), ConcentrationUnitDataModelType.nM, Guid.Empty, 0, Guid.Empty);
            var step = new StepDataModel(Guid.Empty, "Analysis", CycleDataModel.StepPurposeDataModelType.Analysis);
            var injection = new Injection(controlType, solution);
            // This is the curve's only report point; it has the BindingLate type unless
            // reportPointType overrides it, and RelativeResponse holds the value the tests read.
            var reportPoint = new ReportPointDataModel(reportPointType ?? BindingLate.ReportPointType, 150, 5, injection, false, 0, 1, NamedSubInjectionType.None) { RelativeResponse = relativeResponse };
            // The channel and cycle go into CurveOrigin, which sorting, FlowChannelAsString and
            // the channel-pair key all read.
            return new TestCurve(new StringKey(key), new CurveOrigin(new CycleDataModel(run, step, cycle, 25f, false), step, channel, FlowCellType.Two, SensorgramType.RefSub),
                new InjectionsModel(new IInjectionModel[] { injection }, null), new ReportPoints(new[] { reportPoint }));
        }

        /// <summary>
        /// Turns a point source into left-axis values by converting its object result to double.
        /// </summary>
        private sealed class ColumnValues : ICurrentLeftAxisValues
        {
            private readonly ICurvePointSource _column;

            public ColumnValues(ICurvePointSource column) => _column = column;

            public double ValueFor(ICurveModel curve) => Convert.ToDouble(_column.ValueFor(curve));
        }

        /// <summary>
        /// Returns the one reference curve for any curve asked about.
        /// </summary>
        private sealed class FixedReference : IReferenceCurveProvider
        {
            private readonly ICurveModel _reference;

            public FixedReference(ICurveModel reference) => _reference = reference;

            public ICurveModel GetReferenceCurve(ICurveModel curveModel) => _reference;
        }

        /// <summary>
        /// Hands the plot formula the test's curves; both flags answer true, and the formula's own
        /// useAllCurves argument sets the row scope in the theory above.
        /// </summary>
        private sealed class AllCurves : IAllCurvesCallback
        {
            private readonly List<ICurveModel> _curves;

            public AllCurves(List<ICurveModel> curves) => _curves = curves;

            public List<ICurveModel> GetAllCurves() => _curves;

            public bool UseChannelForCalculateInside() => true;

            public bool AnyVariationInCalculateInsideParameters() => true;
        }

        /// <summary>
        /// Holds the key, origin, injections and report points as given. FlowChannelAsString and
        /// RunNumberAsString read CurveOrigin, while ligand, axis and XY values are null and
        /// markers are a new IncludedMarkers.
        /// </summary>
        private sealed class TestCurve : ICurveModel
        {
            public TestCurve(IKey key, CurveOrigin origin, InjectionsModel injections, ReportPoints reportPoints)
            {
                CurveKey = key;
                CurveOrigin = origin;
                Injections = injections;
                ReportPoints = reportPoints;
            }

            public IKey CurveKey { get; }
            public CurveOrigin CurveOrigin { get; }
            public string FlowChannelAsString => CurveOrigin.FlowChannel.ToString();
            public string RunNumberAsString => CurveOrigin.RunNumber.ToString();
            public LigandModel LigandModel => null;
            public InjectionsModel Injections { get; }
            public string ConcentrationUnitAsString => "nM";
            public ConcentrationUnitDataModelType ConcentrationUnit => ConcentrationUnitDataModelType.nM;
            public ReportPoints ReportPoints { get; }
            public Axis Axis => null;
            public XyValues XyValues => null;
            public Markers Markers { get; } = new IncludedMarkers();
        }

        /// <summary>
        /// An analyte injection with fixed timing and one sub-injection; only the control type and
        /// solution vary, and the control flags are derived from the control type.
        /// </summary>
        private sealed class Injection : IInjectionModelCommon
        {
            public Injection(ControlDataModelType controlType, string solution)
            {
                ControlType = controlType;
                Solution = solution;
            }

            public float? UniqueConcentration => null;
            public float? Dilution => null;
            public ControlDataModelType ControlType { get; }
            public string Solution { get; }
            public InjectionTypeAndIndexModel InjectionTypeAndIndexModel => Analyte;
            public InjectionDataModelType InjectionType => InjectionDataModelType.Analyte;
            public bool IsEmpty => false;
            public IEnumerable<IInjectWindow> SubInjections(SubInjectionFilter subInjectionFilter) => Enumerable.Empty<IInjectWindow>();
            public int SubInjectionCount(SubInjectionFilter subInjectionFilter) => 1;
            public IEnumerable<InjectionTypeAndIndexAndSubIndexModel> InjectionTypeAndIndexAndSubIndexModels => new[] { new InjectionTypeAndIndexAndSubIndexModel(Analyte, 0, 1) };
            /// <summary>
            /// Any call throws, so a model that reached this member would fail the test.
            /// </summary>
            public InjectionTypeAndIndexAndSubIndexModel InjectionTypeAndIndexAndSubIndexOfSubInjection(InjectDataDataModel subInjection) => throw new NotSupportedException();
            public IEnumerable<float?> SubInjectionConcentrations => new float?[] { null };
            public IEnumerable<string> SubInjectionPositions => new[] { "A1" };
            public IEnumerable<string> SubInjectionPlateIdentities => new[] { "R1" };
            public float? SubInjectionConcentration(int allSubInjectionIndex) => null;
            public double? FlowRate => 30;
            public double StartTime => 100;
            public double? StopTime => 160;
            public double? DissociationEndTime => 400;
            public short? DissociationTime => 240;
            public double ReadyTime => 0;
            public string MixSolution => null;
            public short? MixFraction => null;
            public ICollection<IUserDefinedVariable> UserDefinedVariables => new List<IUserDefinedVariable>();
            public IUserDefinedVariable UserDefinedVariable(string key) => null;
            public GxPInjectLocks GxPInjectLocks(int subInjectIndex) => null;
            public string InjectionName => "Analyte 1";
            public float? MolecularWeight => null;
            public short? ContactTime => 60;
            public bool IsConcentrationZeroInject => false;
            public bool IsPositiveControlInject => ControlType == ControlDataModelType.PositiveControl;
            public bool IsNegativeControlInject => ControlType == ControlDataModelType.NegativeControl;
            public bool IsPositiveOrNegativeControlInject => IsPositiveControlInject || IsNegativeControlInject;
            public bool IsBlankControlInject => ControlType == ControlDataModelType.BlankControl;
            public bool IsSampleInject => ControlType == ControlDataModelType.None;
        }
    }
}
