/*
 * Drives the concentration pipeline with hand-built curves. Standard and Unknown create fake
 * ICurveModel instances whose only report point carries a chosen relative response. CreateGroup
 * passes them to the group factory with serial grouping and preceding calibration curves, and
 * Calculate runs the results calculator without channel normalisation. Other tests call the
 * estimator, the preceding-curve calculator, the point-type helper and the trend factory directly.
 * The report point name and key are shared by every fake curve and by the group, so changing one
 * without the other leaves the group with no response to read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.CurveMath;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Concentration;
using Solrato.Platform20.Evaluation.ConcentrationBusiness.Calculators;
using Solrato.Platform20.Evaluation.ConcentrationBusiness.Factories;
using Solrato.Platform20.Evaluation.ConcentrationBusiness.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Expressions;
using Xunit;

namespace Solrato.Tests.Concentration
{
    /// <summary>
    /// Each test builds its own curves and groups; only the static keys below are shared.
    /// </summary>
    public class ConcentrationTests
    {
        /// <summary>
        /// Must match the name given to each fake curve's report point, or the ReportPoint key
        /// finds nothing.
        /// </summary>
        private const string ReportPointName = "Analyte binding late";
        /// <summary>
        /// Analyte injection with index 1, used both by the fake injections and by the keys.
        /// </summary>
        private static readonly InjectionTypeAndIndexModel Analyte = new InjectionTypeAndIndexModel(InjectionDataModelType.Analyte, 1);
        /// <summary>
        /// The sub-index values 0 and 1 match those returned by
        /// Injection.InjectionTypeAndIndexAndSubIndexModels.
        /// </summary>
        private static readonly ReportPointDataModelKey ReportPoint =
            new ReportPointDataModelKey(new InjectionTypeAndIndexAndSubIndexModel(Analyte, 0, 1), ReportPointName);

        // ---- the job: a calibration from standards gives the concentration of unknowns ----

        [Fact]
        public void ConcentrationJob_FitsLinearCalibrationFromStandards_EstimatesUnknowns()
        {
            // Standards 1, 2, 4 and 8 nM respond 10 RU/nM over a 5 RU offset.
            var curves = new List<ICurveModel> { Standard(1, 1), Standard(2, 2), Standard(3, 4), Standard(4, 8), Unknown(5, 35, dilution: 2) };
            // Standard responses are 10 × c + 5: 15, 25, 45 and 85 RU for 1, 2, 4 and 8 nM. The
            // unknown reads 35 RU with dilution 2.
            var group = CreateGroup(curves, CalibrationExpressionType.LinearRegression);

            // The linear fit and the estimate of the unknown run in managed code; the fitted-line
            // points drawn through the native library's stand-in come back as NaN, which the code handles.
            Calculate(group);
            // (35 - 5) / 10 = 3 nM. The measured value stays 3 despite dilution 2, so dilution
            // does not change the measured concentration. Only the unknown is a sample point; the
            // standards are not.
            Assert.Equal(3f, Assert.Single(group.IncludedAndExcludedSamplePoints).GetMeasuredConcentration(ChannelNormalizationMode.Before).EqualToValue.Value, 4);

            // Cycles 1–4 are consecutive standards, so they form a single calibration curve.
            var calibration = Assert.Single(group.CalibrationCurves);
            Assert.True(calibration.IsFitSuccessful(ChannelNormalizationMode.Before));
            var parameters = calibration.GetParameterValues(ChannelNormalizationMode.Before);
            Assert.Equal(10, parameters.Slope.Value, 6);
            Assert.Equal(5, parameters.Intercept.Value, 6);
            // All four points lie exactly on the line, so R2 is 1.
            Assert.Equal(1, parameters.R2.Value, 6);
            // The sample point keeps the cycle number of the unknown.
            Assert.Equal(5, Assert.Single(group.IncludedAndExcludedSamplePoints).CycleNumber);
        }

        // ---- rules the job rests on ----

        [Theory]
        [InlineData(35, false, ConcentrationValueType.EqualTo, 3f)]
        [InlineData(200, false, ConcentrationValueType.GreaterThan, 8f)]
        [InlineData(7, false, ConcentrationValueType.LessThan, 1f)]
        [InlineData(120, true, ConcentrationValueType.EqualTo, 11.5f)]
        public void Estimator_ReadsUnknownFromFittedLine_BoundsOutsideCalibratedRange(double response, bool allowExtrapolation, ConcentrationValueType expectedType, float expected)
        {
            // Fits the same four standards, giving slope 10 and intercept 5.
            var line = new LinearRegressionExpressionModel(LinearRegressionExpressionModel.CreateDefaultEntity());
            Assert.True(line.Fit(new[] { 1.0, 2, 4, 8 }, new[] { 15.0, 25, 45, 85 }));

            // Uses the calibrated range 1–8 nM. At 35 RU: 3 nM. At 200 RU: 19.5 nM, above 8, so
            // GreaterThan 8 without extrapolation. At 7 RU: 0.2 nM, below 1, so LessThan 1. At 120
            // RU with extrapolation allowed: (120 - 5) / 10 = 11.5 EqualTo.
            var concentration = new ManagedLine(line).EstimateConcentration(response, allowExtrapolation);

            Assert.Equal(expectedType, concentration.ValueType);
            // Only one of the three values is set, so the chain picks whichever it is.
            Assert.Equal(expected, concentration.EqualToValue ?? concentration.GreaterThanValue ?? concentration.LessThanValue.Value, 4);
        }

        [Fact]
        public void Estimator_UnfittedCurve_GivesNotAvailable()
        {
            // Fit is never called, so the model holds no fitted line.
            var line = new LinearRegressionExpressionModel(LinearRegressionExpressionModel.CreateDefaultEntity());

            Assert.Equal(ConcentrationValueType.NotAvailable, new ManagedLine(line).EstimateConcentration(35, false).ValueType);
        }

        [Fact]
        public void PrecedingCalibration_GapInStandardsStartsNewCurve_SampleUsesTheCurveBeforeIt()
        {
            // The unknown at cycle 4 breaks the run of standards, so cycles 5–7 start a second
            // curve with slope 20. Both unknowns read 25 RU.
            var curves = new List<ICurveModel>
            {
                Standard(1, 1), Standard(2, 2), Standard(3, 4),
                Unknown(4, 25),
                Standard(5, 1, slope: 20), Standard(6, 2, slope: 20), Standard(7, 4, slope: 20),
                Unknown(8, 25)
            };
            var group = CreateGroup(curves, CalibrationExpressionType.LinearRegression);
            foreach (var calibration in group.CalibrationCurves)
            {
                // Each curve is fitted directly here, without going through the results
                // calculator.
                calibration.Fit();
            }

            // Curves are numbered 1 and 2 in cycle order because CreateGroup starts a fresh
            // numbering.
            Assert.Equal(new[] { 1, 2 }, group.CalibrationCurves.Select(c => c.Number));
            // The slopes are 10 and 20; doubling them and rounding to six places gives exact
            // values to compare, 20 and 40.
            Assert.Equal(new[] { 20.0, 40.0 }, group.CalibrationCurves.Select(c => Math.Round(c.GetParameterValues(ChannelNormalizationMode.Before).Slope.Value * 2, 6)));
            var calculator = new PrecedingCalibrationCurveCalculator(group.CalibrationCurves);
            // Each sample takes the latest curve before its cycle: cycle 4 uses curve 1 and cycle
            // 8 uses curve 2.
            Assert.Equal(new[] { 1, 2 }, group.IncludedAndExcludedSamplePoints.OrderBy(p => p.CycleNumber).Select(p => calculator.Calculate(p).Number));
        }

        [Theory]
        [InlineData(CycleDataModel.StepPurposeDataModelType.Calibration, ControlDataModelType.None, ConcentrationPointType.Calibration)]
        [InlineData(CycleDataModel.StepPurposeDataModelType.ChannelNormalization, ControlDataModelType.None, ConcentrationPointType.ChannelNormalization)]
        [InlineData(CycleDataModel.StepPurposeDataModelType.Analysis, ControlDataModelType.None, ConcentrationPointType.Sample)]
        [InlineData(CycleDataModel.StepPurposeDataModelType.Analysis, ControlDataModelType.PositiveControl, ConcentrationPointType.ControlSample)]
        [InlineData(CycleDataModel.StepPurposeDataModelType.Analysis, ControlDataModelType.NegativeControl, ConcentrationPointType.ControlSample)]
        [InlineData(CycleDataModel.StepPurposeDataModelType.Analysis, ControlDataModelType.BlankControl, ConcentrationPointType.Sample)]
        public void PointType_FollowsStepPurposeThenControlType(CycleDataModel.StepPurposeDataModelType purpose, ControlDataModelType control, ConcentrationPointType expected)
        {
            // The response of 10 does not matter here; only the purpose and the control type do.
            var curve = new Curve(1, purpose, new Injection(null, null, control), 10);

            // Calibration and ChannelNormalization purposes decide the point type on their own.
            // For Analysis, positive and negative controls give ControlSample, while a blank
            // control and no control both give Sample.
            Assert.Equal(expected, ConcentrationPointTypeHelpers.GetConcentrationPointType(curve, curve.Injections.GetInjectionModel(Analyte), NamedSubInjectionType.None));
        }

        /// <summary>
        /// Three standards are too few for four parameters; with four the fit reaches the native
        /// Bmath3 library, whose stand-in fails, ending as a calculation error. Either way the unknown gets no
        /// concentration.
        /// </summary>
        [Theory]
        [InlineData(3, ExpressionMessage.FourUniqueValuesRequired)]
        [InlineData(4, ExpressionMessage.CalculationError)]
        public void FourParameterCalibration_FailedFit_IsHandledAsNotAvailable(int standards, ExpressionMessage expected)
        {
            // Takes the first n of 1, 2, 4 and 8 nM as standards on cycles 1..n, then adds an
            // unknown at cycle 9 reading 25 RU.
            var curves = new float[] { 1, 2, 4, 8 }.Take(standards).Select((c, i) => Standard((short)(i + 1), c)).Append(Unknown(9, 25)).ToList();
            var group = CreateGroup(curves, CalibrationExpressionType.FourParameter);

            // Runs the full calculation, so the failed fit must reach the sample without an
            // exception.
            Calculate(group);

            // The message on the parameter values records why the fit failed: too few distinct
            // concentrations, or a calculation error.
            Assert.Equal(expected, group.CalibrationCurves.Single().GetParameterValues(ChannelNormalizationMode.Before).Message);
            // In both cases the unknown gets no concentration.
            Assert.Equal(ConcentrationValueType.NotAvailable, group.IncludedAndExcludedSamplePoints.Single().GetMeasuredConcentration(ChannelNormalizationMode.Before).ValueType);
        }

        /// <summary>
        /// A trend over two cycles is too short for the quadratic and falls back to a line (managed);
        /// over three cycles the quadratic fit needs Bmath3 and ends as a calculation error.
        /// </summary>
        [Theory]
        [InlineData(2, CalibrationTrendType.LinearRegressionFitSuccessful)]
        [InlineData(3, CalibrationTrendType.CalculationError)]
        public void CalibrationTrend_FitsQuadraticOrFallsBackToLine(int cyclesPerStandard, CalibrationTrendType expected)
        {
            // For repeat i, cycle 2i+1 is a 2 nM standard and cycle 2i+2 is a 4 nM standard, with
            // slope 10 + i. With two repeats the 2 nM responses are 25 and 27, and the 4 nM
            // responses are 45 and 49.
            var standards = Enumerable.Range(0, cyclesPerStandard)
                .SelectMany(i => new[] { Standard((short)(2 * i + 1), 2, 10 + i), Standard((short)(2 * i + 2), 4, 10 + i) });
            // Builds calibration points straight from the standards, without a group.
            var points = PointFactory.Create(standards, ReportPoint, new InjectionTypeAndIndexAndSubInjectionModel(InjectionDataModelType.Analyte, 1, NamedSubInjectionType.None),
                ConcentrationPointType.Calibration, MeasuredValueType.RelativeResponse, false);

            // One trend per distinct standard concentration, each over its repeats.
            var trends = CalibrationTrendFactory.Create(points);
            foreach (var trend in trends)
            {
                trend.Fit();
            }

            // The factory yields the 4 nM trend before the 2 nM trend.
            Assert.Equal(new[] { 4f, 2f }, trends.Select(t => t.ExpectedConcentration));
            Assert.All(trends, t => Assert.Equal(expected, t.CalibrationTrendType));
        }

        /// <summary>
        /// "Ch 1" is the group name. The group gets an empty list of saved group entities and a new
        /// CalibrationCurveNumber, so curve numbers start again for each group.
        /// </summary>
        private static ConcentrationGroupModel CreateGroup(IReadOnlyCollection<ICurveModel> curves, CalibrationExpressionType expressionType)
        {
            return ConcentrationGroupModelFactory.Create("Ch 1", ConcentrationGroupingMode.Serial, curves, ReportPoint,
                new InjectionTypeAndIndexAndSubInjectionModel(InjectionDataModelType.Analyte, 1, NamedSubInjectionType.None),
                expressionType, MeasuredValueType.RelativeResponse, CalibrationCurveType.Preceding,
                new List<ConcentrationGroupEntity>(), new CalibrationCurveNumber());
        }

        /// <summary>
        /// The results calculator runs over this one group; with no channel normalisation, results
        /// are read with ChannelNormalizationMode.Before.
        /// </summary>
        private static void Calculate(ConcentrationGroupModel group)
        {
            new ResultsCalculator(new NoChannelNormalizationCalculator(), new PrecedingCalibrationCurveCalculatorFactory(), new[] { group }).Calculate();
        }

        /// <summary>
        /// Response is slope × concentration + 5, for example 4 nM at the default slope gives 45
        /// RU.
        /// </summary>
        private static ICurveModel Standard(short cycle, float nanoMolar, double slope = 10) =>
            new Curve(cycle, CycleDataModel.StepPurposeDataModelType.Calibration, new Injection(nanoMolar, null, ControlDataModelType.None), slope * nanoMolar + 5);

        /// <summary>
        /// An unknown has no concentration and the Analysis purpose; its dilution is optional.
        /// </summary>
        private static ICurveModel Unknown(short cycle, double response, float? dilution = null) =>
            new Curve(cycle, CycleDataModel.StepPurposeDataModelType.Analysis, new Injection(null, dilution, ControlDataModelType.None), response);

        /// <summary>
        /// Minimal curve holding one cycle, one injection and one report point; axis, XY values and
        /// ligand are left null.
        /// </summary>
        private sealed class Curve : ICurveModel
        {
            public Curve(short cycle, CycleDataModel.StepPurposeDataModelType purpose, Injection injection, double response)
            {
                // Run in nM, with empty ids and zero numeric fields.
                var run = new RunDataModel(new SingleRun(), ConcentrationUnitDataModelType.nM, Guid.Empty, 0, Guid.Empty);
                var step = new StepDataModel(Guid.Empty, "Step", purpose);
                CurveKey = new StringKey("Cycle " + cycle);
                // The cycle number given here is what the sample points and curve ordering read
                // back.
                CurveOrigin = new CurveOrigin(new CycleDataModel(run, step, cycle, 25f, false), step, 1, FlowCellType.Two, SensorgramType.RefSub);
                Injections = new InjectionsModel(new IInjectionModel[] { injection }, null);
                // The single report point carries the response as RelativeResponse, the value type
                // the groups and points are built to read.
                ReportPoints = new ReportPoints(new[]
                {
                    new ReportPointDataModel(ReportPointName, 150, 5, injection, false, 0, 1, NamedSubInjectionType.None) { RelativeResponse = response }
                });
            }

            public IKey CurveKey { get; }
            public CurveOrigin CurveOrigin { get; }
            public string FlowChannelAsString => "1";
            public string RunNumberAsString => "1";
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
        /// The fitted line with its evaluation done in managed code in place of the native Bmath3
        /// evaluation; fit, bounds and the inverse stay those of the real model.
        /// </summary>
        private sealed class ManagedLine : IExpressionModel
        {
            /// <summary>
            /// The real linear model, kept for its fit, message, bounds and inverse.
            /// </summary>
            private readonly LinearRegressionExpressionModel _line;

            public ManagedLine(LinearRegressionExpressionModel line)
            {
                _line = line;
            }

            public ExpressionMessage Message => _line.Message;
            public double? XMax => _line.XMax;
            public double? XMin => _line.XMin;
            /// <summary>
            /// Evaluates y = slope × x + intercept for each x, in managed code.
            /// </summary>
            public double[] Calculate(double[] xArray) => xArray.Select(x => _line.Slope * x + _line.Intercept).ToArray();
            /// <summary>
            /// The inverse and the bounds come from the real model, so estimates and range checks
            /// stay those of the real fit.
            /// </summary>
            public double? EstimateX(double y, double xStart, double xEnd) => _line.EstimateX(y, xStart, xEnd);
            public bool Fit(double[] xArray, double[] yArray) => _line.Fit(xArray, yArray);
        }

        /// <summary>
        /// Fake injection: one analyte sub-injection whose concentration is the standard's value,
        /// or null for an unknown.
        /// </summary>
        private sealed class Injection : IInjectionModelCommon
        {
            public Injection(float? nanoMolar, float? dilution, ControlDataModelType controlType)
            {
                UniqueConcentration = nanoMolar;
                Dilution = dilution;
                ControlType = controlType;
            }

            public float? UniqueConcentration { get; }
            public float? Dilution { get; }
            public ControlDataModelType ControlType { get; }
            /// <summary>
            /// A set concentration marks a standard; no concentration marks a sample.
            /// </summary>
            public string Solution => UniqueConcentration.HasValue ? "Standard" : "Sample";
            public InjectionTypeAndIndexModel InjectionTypeAndIndexModel => Analyte;
            public InjectionDataModelType InjectionType => InjectionDataModelType.Analyte;
            public bool IsEmpty => false;
            public IEnumerable<IInjectWindow> SubInjections(SubInjectionFilter subInjectionFilter) => Enumerable.Empty<IInjectWindow>();
            public int SubInjectionCount(SubInjectionFilter subInjectionFilter) => 1;
            public IEnumerable<InjectionTypeAndIndexAndSubIndexModel> InjectionTypeAndIndexAndSubIndexModels => new[] { new InjectionTypeAndIndexAndSubIndexModel(Analyte, 0, 1) };
            /// <summary>
            /// Throws, so any code path that asks for this fails the test.
            /// </summary>
            public InjectionTypeAndIndexAndSubIndexModel InjectionTypeAndIndexAndSubIndexOfSubInjection(InjectDataDataModel subInjection) => throw new NotSupportedException();
            public IEnumerable<float?> SubInjectionConcentrations => new[] { UniqueConcentration };
            public IEnumerable<string> SubInjectionPositions => new[] { "A1" };
            public IEnumerable<string> SubInjectionPlateIdentities => new[] { "R1" };
            public float? SubInjectionConcentration(int allSubInjectionIndex) => UniqueConcentration;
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
            /// <summary>
            /// False for unknowns, since a null concentration never equals 0.
            /// </summary>
            public bool IsConcentrationZeroInject => UniqueConcentration == 0;
            public bool IsPositiveControlInject => ControlType == ControlDataModelType.PositiveControl;
            public bool IsNegativeControlInject => ControlType == ControlDataModelType.NegativeControl;
            public bool IsPositiveOrNegativeControlInject => IsPositiveControlInject || IsNegativeControlInject;
            public bool IsBlankControlInject => ControlType == ControlDataModelType.BlankControl;
            /// <summary>
            /// True only with no control type, so a blank control is not a sample injection here,
            /// even though the point-type helper above maps it to Sample.
            /// </summary>
            public bool IsSampleInject => ControlType == ControlDataModelType.None;
        }
    }
}
