/*
 * Tests building solvent correction calibration curves and aligning them on the x axis.
 * Calibration builds a solvent correction cycle with a reference curve and a reference-subtracted
 * curve, each carrying one "Solvent level" report point per x value. The reference points hold x
 * as their response, while the subtracted points hold a quadratic bulk response, or none past a
 * chosen count. Two such curves, from cycles 1 and 5, feed a WeightedCorrector.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Solrato.Platform20.Common.CurveMath;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.SolventCorrectionEditor.Models;
using Solrato.Platform20.Evaluation.SolventCorrectionEditor.Models.SolventCorrector;
using Xunit;

namespace Solrato.Tests.SolventCorrection
{
    public class SolventCorrectionTests
    {
        /// <summary>
        /// A calibration curve pairs each solvent-level point's reference response (x) with its
        /// reference-subtracted response (y), in ascending x; points lacking either response are
        /// left out. Fewer than three points give no fit, so a sample cannot be corrected. (With
        /// three or more the quadratic fit runs in native Bmath3, here a stand-in that computes nothing.)
        /// </summary>
        [Theory]
        [InlineData(2)]
        [InlineData(1)]
        public void CalibrationPoints_ComeFromSolventLevelResponses_TooFewGiveNoCorrection(int pointsWithResponse)
        {
            // Listed high-to-low so the test can check that the fitted points come out sorted
            // ascending.
            var xs = new double[] { 200, -200 };
            var first = Calibration(1, xs, 2, pointsWithResponse);
            var last = Calibration(5, xs, 6, pointsWithResponse);

            // With two points the expected pairs are (-200, 0.4) and (200, 4.4); with one, only
            // (200, 4.4).
            var expected = xs.Take(pointsWithResponse).OrderBy(x => x).Select(x => (x, Bulk(x, 2)));
            Assert.Equal(expected, first.FittedCurve.Points.Select(p => (p.Point.X, p.Point.Y)));
            Assert.Null(first.Y0);
            // Without a fit there is no correction, and the result is NaN.
            Assert.True(double.IsNaN(new WeightedCorrector(first, last, 0).Correct(50, 1100, 1000, 3)));
        }

        [Fact]
        public void XAlignmentShiftsByTheFirstBaselineTimeEvenWithoutItsResponse()
        {
            var curve = Calibration(1, new double[] { 200, -200 }, 2);
            // The baseline is given no response, yet its 30 s time still sets the shift.
            curve.RefCurve.ReportPoints.Add(new ReportPointDataModel("Solvent baseline", 30, 5, new Injection(), true, 0, 1, NamedSubInjectionType.None));
            // Alignment moves the curve left by the baseline time, 30 s.
            Assert.Equal(-30f, curve.FindXAlignment(SensorgramType.Ref, true));
        }

        /// <summary>
        /// A quadratic bulk response: at x = 200 with offset 2, 2 + 2 + 0.4 = 4.4.
        /// </summary>
        private static double Bulk(double x, double offset) => offset + 0.01 * x + 1e-5 * x * x;

        /// <summary>
        /// The default int.MaxValue gives every point a subtracted response.
        /// </summary>
        private static SolventCorrectionCurve Calibration(short cycleNumber, double[] xs, double offset, int pointsWithResponse = int.MaxValue)
        {
            var run = new RunDataModel(new SingleRun(), ConcentrationUnitDataModelType.nM, Guid.Empty, 0, Guid.Empty);
            var step = new StepDataModel(Guid.Empty, "Solvent correction", CycleDataModel.StepPurposeDataModelType.SolventCorrection);
            var cycleData = new CycleDataModel(run, step, cycleNumber, 25f, false);
            // The cycle model's constructor is not public. If its parameter list changes,
            // CreateInstance throws MissingMethodException.
            var cycle = (CycleModel)Activator.CreateInstance(typeof(CycleModel), BindingFlags.NonPublic | BindingFlags.Instance, null,
                new object[] { step, run, cycleNumber, cycleData.CycleKey, 25f, false }, null);
            var injection = new Injection();
            var reference = new Curve(cycleData, step, SensorgramType.Ref);
            var refSub = new Curve(cycleData, step, SensorgramType.RefSub);
            for (var i = 0; i < xs.Length; i++)
            {
                // Reference points sit at 100 s with sub-index i of xs.Length, and their response
                // is the x value itself.
                reference.ReportPoints.Add(new ReportPointDataModel("Solvent level", 100, 5, injection, false, i, xs.Length, NamedSubInjectionType.None) { RelativeResponse = xs[i] });
                // The matching subtracted point gets the bulk response only while i is below
                // pointsWithResponse, and null after that.
                refSub.ReportPoints.Add(new ReportPointDataModel("Solvent level", 100, 5, injection, false, i, xs.Length, NamedSubInjectionType.None)
                    { RelativeResponse = i < pointsWithResponse ? Bulk(xs[i], offset) : (double?)null });
            }
            // The active curve added here has no report points; only the reference and subtracted
            // curves carry calibration data.
            return new SolventCorrectionCurve(cycle, true, reference, new Curve(cycleData, step, SensorgramType.Act), refSub);
        }

        private sealed class Curve : ICurveDataModel
        {
            public Curve(CycleDataModel cycle, IStepDataModel step, SensorgramType type)
            {
                CurveOrigin = new CurveOrigin(cycle, step, 1, FlowCellType.Two, type);
            }

            /// <summary>
            /// Keyed by sensorgram type, so the three curves of one calibration have distinct keys
            /// such as "Ref" and "RefSub".
            /// </summary>
            public IKey CurveKey => new StringKey(CurveOrigin.SensorgramType.ToString());
            public CurveOrigin CurveOrigin { get; }
            public List<IInjectionModel> InjectionModels { get; } = new List<IInjectionModel>();
            public XyValues XyValues => null;
            public CycleModel Cycle => null;
            public Axis Axis => null;
            public Guid ChipId => Guid.Empty;
            public ImmobilizationDataModel ImmobilizationDataModel => null;
            public ICollection<ReportPointDataModel> ReportPoints { get; } = new List<ReportPointDataModel>();
            public string StepName => "Solvent correction";
            public ConcentrationUnitDataModelType ConcentrationUnitDataModel => ConcentrationUnitDataModelType.nM;
            public CycleDataModel.StepPurposeDataModelType StepPurpose => CycleDataModel.StepPurposeDataModelType.SolventCorrection;
        }

        /// <summary>
        /// A classic solvent correction injection running from 0 to 60 s, with no sub-injections or
        /// concentrations.
        /// </summary>
        private sealed class Injection : IInjectionModel
        {
            public InjectionTypeAndIndexModel InjectionTypeAndIndexModel { get; } = new InjectionTypeAndIndexModel(InjectionDataModelType.SolventCorrectionClassic, 1);
            public InjectionDataModelType InjectionType => InjectionTypeAndIndexModel.InjectionType;
            public bool IsEmpty => false;
            public IEnumerable<IInjectWindow> SubInjections(SubInjectionFilter subInjectionFilter) => Enumerable.Empty<IInjectWindow>();
            public int SubInjectionCount(SubInjectionFilter subInjectionFilter) => 0;
            public IEnumerable<InjectionTypeAndIndexAndSubIndexModel> InjectionTypeAndIndexAndSubIndexModels => Enumerable.Empty<InjectionTypeAndIndexAndSubIndexModel>();
            public InjectionTypeAndIndexAndSubIndexModel InjectionTypeAndIndexAndSubIndexOfSubInjection(InjectDataDataModel subInjection) => throw new NotSupportedException();
            public IEnumerable<float?> SubInjectionConcentrations => Enumerable.Empty<float?>();
            public IEnumerable<string> SubInjectionPositions => Enumerable.Empty<string>();
            public IEnumerable<string> SubInjectionPlateIdentities => Enumerable.Empty<string>();
            public float? SubInjectionConcentration(int allSubInjectionIndex) => null;
            public float? UniqueConcentration => null;
            public double? FlowRate => 30;
            public double StartTime => 0;
            public double? StopTime => 60;
            public double? DissociationEndTime => null;
            public short? DissociationTime => null;
            public double ReadyTime => 0;
            public string MixSolution => null;
            public short? MixFraction => null;
            public float? Dilution => null;
            public ICollection<IUserDefinedVariable> UserDefinedVariables => new List<IUserDefinedVariable>();
            public IUserDefinedVariable UserDefinedVariable(string key) => null;
            public GxPInjectLocks GxPInjectLocks(int subInjectIndex) => null;
            public string InjectionName => "Solvent correction 1";
        }
    }
}
