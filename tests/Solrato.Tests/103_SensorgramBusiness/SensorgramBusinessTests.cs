/*
 * Tests how the sensorgram chart picks its preferred alignment injection and report point, and the
 * report point used for normalizing. Small curve and injection classes build curves with a Capture
 * injection at 60 s and, optionally, an Analyte injection at 300 s. Each injection gets a baseline
 * and a level report point. The curves go through a filter model into
 * SensorgramPreferredAlignments, which also receives a variable injection of Capture 1 and a
 * response injection of Analyte 1.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.CurveMath;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveFilter;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveInjection;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Enums;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.SensorgramBusiness.Models;
using Xunit;

namespace Solrato.Tests.SensorgramBusiness
{
    public class SensorgramBusinessTests
    {
        /// <summary>
        /// Capture 1 and Analyte 1 identify the injections on the curves and match the variable and
        /// response injections named in the test.
        /// </summary>
        private static readonly InjectionTypeAndIndexModel Capture = new InjectionTypeAndIndexModel(InjectionDataModelType.Capture, 1);
        private static readonly InjectionTypeAndIndexModel Analyte = new InjectionTypeAndIndexModel(InjectionDataModelType.Analyte, 1);

        /// <summary>
        /// The sensorgram chart aligns its curves on the baseline of the response injection when
        /// every curve has it, and otherwise on that of the variable injection.
        /// </summary>
        [Theory]
        [InlineData(true, InjectionDataModelType.Analyte, "Analyte baseline")]
        [InlineData(false, InjectionDataModelType.Capture, "Capture baseline")]
        public void PreferredAlignment_ResponseInjectionBaseline_ElseVariableInjection(bool secondCurveHasAnalyte, InjectionDataModelType expectedInjection, string expectedReportPoint)
        {
            // Cycle 1 always has the Analyte injection; whether Cycle 2 has it decides which
            // injection every curve shares.
            var curves = new[] { new CurveData("Cycle 1", true), new CurveData("Cycle 2", secondCurveHasAnalyte) };
            var filter = new CurveFilterModel(new FilterData(curves), null, null, new CurveFilterEntity());
            var injections = VariableAndResponseInjectionsModel.Create(new VariableAndResponseInjectionsEntity
            {
                VariableInjection = new InjectionTypeAndIndexAndSubInjectionEntity { InjectionType = InjectionTypeDal.Capture, Index = 1 },
                ResponseInjection = new InjectionTypeAndIndexAndSubInjectionEntity { InjectionType = InjectionTypeDal.Analyte, Index = 1 }
            });

            var alignments = new SensorgramPreferredAlignments(filter, injections);

            Assert.Equal(expectedInjection, alignments.PreferredInject().InjectionType);
            var reportPoint = alignments.PreferredReportPoint();
            Assert.Equal(expectedReportPoint, reportPoint.ReportPointType);
            // Normalization avoids the alignment point and baselines, leaving the binding point.
            var normalize = alignments.PreferredReportPointForNormalize(reportPoint);
            Assert.Equal(secondCurveHasAnalyte ? "Analyte binding late" : "Capture level", normalize.ReportPointType);
        }

        /// <summary>
        /// Supplies only the included curves; cycles, runs and user variables are empty, and every
        /// run maps to number 1.
        /// </summary>
        private sealed class FilterData : ICurveFilterDataProvider
        {
            public FilterData(IEnumerable<ICurveDataModel> curves)
            {
                IncludedCurves = curves;
            }

            public IEnumerable<ICurveDataModel> IncludedCurves { get; }
            public IEnumerable<CycleModel> OrderedCycles => Enumerable.Empty<CycleModel>();
            public IEnumerable<UserDefinedVariableKeyAndType> UserDefinedVariableKeysAndTypesOfInjectionTypeAndIndex(InjectionTypeAndIndexModel injectionTypeAndIndex) => Enumerable.Empty<UserDefinedVariableKeyAndType>();
            public IEnumerable<Guid> Runs => Enumerable.Empty<Guid>();
            public int RunNumber(Guid runId) => 1;
            public bool HasSolventCorrectedCurves => false;
        }

        private sealed class CurveData : ICurveDataModel
        {
            /// <summary>
            /// The key doubles as the cycle number source: "Cycle 2".Substring(6) is "2". The curve
            /// is a reference-subtracted curve on flow cell 2.
            /// </summary>
            public CurveData(string key, bool withAnalyte)
            {
                var run = new RunDataModel(new SingleRun(), ConcentrationUnitDataModelType.nM, Guid.Empty, 0, Guid.Empty);
                var step = new StepDataModel(Guid.Empty, "Sample", StepPurpose);
                CurveKey = new StringKey(key);
                CurveOrigin = new CurveOrigin(new CycleDataModel(run, step, short.Parse(key.Substring(6)), 25f, false), step, 1, FlowCellType.Two, SensorgramType.RefSub);
                var capture = new Injection(Capture, 60);
                InjectionModels = new List<IInjectionModel> { capture };
                AddInjectionPoints(capture, "Capture");
                if (withAnalyte)
                {
                    var analyte = new Injection(Analyte, 300);
                    InjectionModels.Add(analyte);
                    AddInjectionPoints(analyte, "Analyte");
                }
            }

            /// <summary>
            /// Adds a baseline 10 s before the injection start (Capture: 50 s, Analyte: 290 s) and
            /// a level 50 s after it (110 s and 350 s), each with a 5 s window. The baseline is
            /// passed true, and the level points at it as its reference. The level goes into the
            /// list ahead of its baseline.
            /// </summary>
            private void AddInjectionPoints(Injection injection, string name)
            {
                var baseline = new ReportPointDataModel(name + " baseline", injection.StartTime - 10, 5, injection, true, 0, 1, NamedSubInjectionType.None);
                // Capture gets "Capture level" and Analyte gets "Analyte binding late", the names
                // the normalization check expects.
                var level = new ReportPointDataModel(name == "Capture" ? "Capture level" : "Analyte binding late", injection.StartTime + 50, 5, injection, false, 0, 1, NamedSubInjectionType.None)
                {
                    ReferenceReportPoint = baseline
                };
                ReportPoints.Add(level);
                ReportPoints.Add(baseline);
            }

            public IKey CurveKey { get; }
            public CurveOrigin CurveOrigin { get; }
            public List<IInjectionModel> InjectionModels { get; }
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
        /// A fixed window: 60 s of contact and 240 s of dissociation, so an injection at 300 s
        /// stops at 360 s and its dissociation ends at 600 s.
        /// </summary>
        private sealed class Window : IInjectWindow
        {
            public Window(InjectionDataModelType type, double start)
            {
                InjectType = type;
                StartTime = start;
            }

            public InjectionDataModelType InjectType { get; }
            public double StartTime { get; }
            public double? StopTime => StartTime + 60;
            public double? DissociationEndTime => StartTime + 300;
            public short? ContactTime => 60;
            public short? DissociationTime => 240;
        }

        /// <summary>
        /// An injection with exactly one sub-injection and one window; its concentration, position
        /// and plate values are fixed single entries.
        /// </summary>
        private sealed class Injection : IInjectionModel
        {
            private readonly IInjectWindow _window;

            public Injection(InjectionTypeAndIndexModel typeAndIndex, double start)
            {
                InjectionTypeAndIndexModel = typeAndIndex;
                _window = new Window(typeAndIndex.InjectionType, start);
            }

            public InjectionTypeAndIndexModel InjectionTypeAndIndexModel { get; }
            public InjectionDataModelType InjectionType => InjectionTypeAndIndexModel.InjectionType;
            public bool IsEmpty => false;
            public IEnumerable<IInjectWindow> SubInjections(SubInjectionFilter subInjectionFilter) => new[] { _window };
            public int SubInjectionCount(SubInjectionFilter subInjectionFilter) => 1;
            public IEnumerable<InjectionTypeAndIndexAndSubIndexModel> InjectionTypeAndIndexAndSubIndexModels => new[] { new InjectionTypeAndIndexAndSubIndexModel(InjectionTypeAndIndexModel, 0, 1) };
            /// <summary>
            /// Throws if called, so any path through it fails the test loudly.
            /// </summary>
            public InjectionTypeAndIndexAndSubIndexModel InjectionTypeAndIndexAndSubIndexOfSubInjection(InjectDataDataModel subInjection) => throw new NotSupportedException();
            public IEnumerable<float?> SubInjectionConcentrations => new float?[] { 10 };
            public IEnumerable<string> SubInjectionPositions => new[] { "A1" };
            public IEnumerable<string> SubInjectionPlateIdentities => new[] { "R1" };
            public float? SubInjectionConcentration(int allSubInjectionIndex) => 10;
            public float? UniqueConcentration => 10;
            public double? FlowRate => 30;
            public double StartTime => _window.StartTime;
            public double? StopTime => _window.StopTime;
            public double? DissociationEndTime => _window.DissociationEndTime;
            public short? DissociationTime => _window.DissociationTime;
            public double ReadyTime => 0;
            public string MixSolution => null;
            public short? MixFraction => null;
            public float? Dilution => null;
            public ICollection<IUserDefinedVariable> UserDefinedVariables => new List<IUserDefinedVariable>();
            public IUserDefinedVariable UserDefinedVariable(string key) => null;
            public GxPInjectLocks GxPInjectLocks(int subInjectIndex) => null;
            /// <summary>
            /// Gives names such as "Analyte 1".
            /// </summary>
            public string InjectionName => InjectionType + " 1";
        }
    }
}
