/*
 * Exercises the kinetics and affinity business code on computed binding curves. Cycle builds one
 * curve model per concentration from a calculated 1:1 sensorgram, using fake injection and curve
 * data. The affinity point collection reads the plateaus of these curves, and SteadyStateFitSeries
 * passes the same points to the curve-math fit through ParallelFit. Further tests check the
 * fit-settings rule for Rmax, the affinity range timing relative to the injection edges, and which
 * result table columns are offered as formula variables.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Solrato.BelbeZo.ModelFit;
using Solrato.Platform20.Common.CurveMath;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.RemoveRanges;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.FitModels;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.Parameters;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.ResultTable;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.Settings;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveRelationships;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Model;
using Solrato.Platform20.Evaluation.EvaluationManagement.RemoveRanges.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointDefinition;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Fit;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.FitModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.ResultTable;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;
using Xunit;

namespace Solrato.Tests.KineticsAffinity
{
    public class KineticsAffinityTests
    {
        // Steady-state responses of a 1:1 binding with Rmax 100 RU and KD 10 nM.
        private static readonly float[] ConcentrationsNanoMolar = { 2.5f, 5, 10, 20, 40 };

        /// <summary>
        /// Steady-state response R = 100·C/(10 + C), with C in nM. At 10 nM this gives 100·10/20 =
        /// 50 RU, and at 40 nM it gives 100·40/50 = 80 RU.
        /// </summary>
        private static double Plateau(double nanoMolar) => 100 * nanoMolar / (10 + nanoMolar);

        // ---- jobs ----

        [Fact]
        public void SteadyStateAffinity_ReadsPlateauOfEachCycleAsMolarConcentrationAndResponse()
        {
            // The default affinity range reads 5 s before the injection end, at 155 s. There the
            // association term 1 − e^(−55/5) leaves at most 80·e^(−11) ≈ 0.0013 RU below the
            // plateau, well inside the 0.01 tolerance.
            var points = SampleCurveCollection.CreateAffinityPointCollection(ConcentrationsNanoMolar.Select(Cycle));

            // Concentrations are given in nM and expected in molar, so 2.5 becomes 2.5e-9. The
            // 1e-15 tolerance absorbs rounding from the float-to-double product.
            Assert.Equal(ConcentrationsNanoMolar.Select(c => c * 1e-9), points.CreateIncludedMolarConcentrationArray(), new Tolerance(1e-15));
            Assert.Equal(ConcentrationsNanoMolar.Select(c => Plateau(c)), points.CreateIncludedResponseArray().Select(r => (double)r), new Tolerance(0.01));
        }

        [Fact]
        public void SteadyStateFit_WithoutBmath3_FailsAndParallelFitNamesTheGroup()
        {
            // A single series whose only content is the group key "Analyte A", which the expected
            // error text repeats.
            var series = new ParallelFitSeries[] { new SteadyStateFitSeries(new GroupSeries("Analyte A")) };

            // ParallelFit is expected to gather failures into an AggregateException. The test
            // requires exactly one inner InvalidOperationException naming the group key, wrapping
            // the library's BMath3Exception with its message unchanged.
            var failure = Assert.Throws<AggregateException>(() => new ParallelFit(series).Run(CancellationToken.None, new Progress<ParallelFitProgress>()));

            var wrapped = Assert.IsType<InvalidOperationException>(failure.InnerExceptions.Single());
            Assert.Equal("Parallel fit exception for group key = Analyte A", wrapped.Message);
            Assert.Equal("BMath3 exception: mFitBegin returned BME=-99", Assert.IsType<Solrato.BelbeZo.BMath3Exception>(wrapped.InnerException).Message);
        }

        // ---- rules the fit rests on ----

        [Theory]
        [InlineData(KineticGroupingMode.Parallel, FitPurposeDal.Kinetics, ParameterFitDal.FitLocal)]
        [InlineData(KineticGroupingMode.Serial, FitPurposeDal.Kinetics, ParameterFitDal.FitGlobal)]
        [InlineData(KineticGroupingMode.Parallel, FitPurposeDal.Affinity, ParameterFitDal.FitGlobal)]
        public void FitSettings_RmaxIsFittedLocallyOnlyForParallelKinetics(KineticGroupingMode grouping, FitPurposeDal purpose, ParameterFitDal expectedRmaxFit)
        {
            // The defaults start Rmax as a global fit. Each row checks whether the creator
            // switches it, depending on grouping mode and fit purpose.
            var defaults = new FitSettingsEntity
            {
                Identifier = "Model",
                FitPurpose = purpose,
                TemplateParameters = new TemplateParameterCollectionEntity { Items = new List<TemplateParameterItemEntity> { RmaxParameter() } },
                ReportParameters = new ReportParameterCollectionEntity { Items = new List<ReportParameterItemEntity>() }
            };

            // CreateFitSettingsEntity picks the defaults entry whose Identifier matches "Model"
            // and builds settings for the given grouping.
            var rmax = new FitModelCreator(new[] { defaults }).CreateFitSettingsEntity(grouping, "Model").TemplateParameters.Items.Single();

            Assert.Equal(expectedRmaxFit, rmax.Fit);
            // Fit options and start values move together, so each option keeps its start value.
            Assert.Equal(rmax.Fit, rmax.FitOptions.Fit[0]);
            // Index 0 of the options must be the chosen fit. For local Rmax this means the pair
            // (FitLocal, "YMax") has moved to the front of both lists.
            Assert.Equal(rmax.Fit == ParameterFitDal.FitLocal ? "YMax" : "100", rmax.FitOptions.StartValue[0]);
            // The defaults passed in still say global afterwards, so the creator is expected to
            // change a copy, not the given entity.
            Assert.Equal(ParameterFitDal.FitGlobal, defaults.TemplateParameters.Items.Single().Fit);
        }

        [Theory]
        [InlineData(RelativePosition.AfterStart, 105)]
        [InlineData(RelativePosition.BeforeStart, 95)]
        [InlineData(RelativePosition.AfterEnd, 165)]
        [InlineData(RelativePosition.BeforeEnd, 155)]
        [InlineData(RelativePosition.AfterDissociationEnd, 305)]
        [InlineData(RelativePosition.BeforeDissociationEnd, 295)]
        public void AffinityRange_ReadsRelativeToInjectionEdges(RelativePosition position, double expectedTime)
        {
            // With a window from 100 to 160 s, a dissociation end at 300 s and the default 5 s
            // offset, AfterStart gives 105, BeforeEnd 155 and BeforeDissociationEnd 295.
            var range = new AffinityRangeModel(AffinityRangeModel.CreateDefaultEntity()) { RelativePosition = position };

            // The second argument, −100, is added to every result. So AfterStart gives 100 + 5 −
            // 100 = 5, which equals expectedTime − 100.
            Assert.Equal(expectedTime - 100, range.GetTime(new Window(100, 160, 300), -100));
        }

        [Fact]
        public void AffinityRange_DefaultsToFiveSecondsBeforeInjectionEnd()
        {
            var range = new AffinityRangeModel(AffinityRangeModel.CreateDefaultEntity());

            Assert.Equal(RelativePosition.BeforeEnd, range.RelativePosition);
            Assert.Equal(5, range.Window);
            // With offset 0 and no dissociation end, BeforeEnd reads 160 − 5 = 155.
            Assert.Equal(155, range.GetTime(new Window(100, 160, null), 0));
        }

        [Fact]
        public void ResultTable_OffersControlRmaxAsNumericFormulaVariable()
        {
            var table = new ResultTableModel(new ResultTableEntity(), null, KineticGroupingMode.Parallel);
            // Both ControlRmax and AcceptState are chosen, but only ControlRmax is expected among
            // the formula variables. The AcceptState column is left out.
            table.SetChosenColumns(new[] { GeneralColumn.ControlRmax, GeneralColumn.AcceptState }.Select(c => new GeneralResultColumn(c)));

            // Sequence equality compares elements with their Equals, so a freshly made
            // GeneralResultColumn must equal the chosen one by column type.
            Assert.Equal(new IResultTableColumn[] { new GeneralResultColumn(GeneralColumn.ControlRmax) }, table.AvailableFormulaVariables());
        }

        // ---- data the tests make ----

        private static TemplateParameterItemEntity RmaxParameter() => new TemplateParameterItemEntity
        {
            Name = "Rmax",
            Fit = ParameterFitDal.FitGlobal,
            StartValueExpression = "100",
            FitOptions = new ParameterFitOptionsEntity
            {
                Fit = new List<ParameterFitDal> { ParameterFitDal.FitGlobal, ParameterFitDal.FitLocal },
                StartValue = new List<string> { "100", "YMax" }
            }
        };

        /// <summary>
        /// One analysis cycle: baseline 0 until the injection at 100 s, association to the plateau,
        /// injection end at 160 s, then dissociation; one point per second.
        /// </summary>
        private static KinCurveModel Cycle(float nanoMolar)
        {
            // Builds the injections from the default entity. Its response injection supplies the
            // type and index that the fake Injection carries.
            var injections = VariableAndResponseInjectionsModel.Create(VariableAndResponseInjectionsModel.CreateDefaultEntity());
            var provider = new VariableAndResponseInjectionProvider(injections);
            var injection = new Injection(injections.ResponseInjection.ToTypeAndIndexIgnoreNamedSubInjection(), nanoMolar);
            // 400 points one second apart, t = 0 to 399.
            var x = Enumerable.Range(0, 400).Select(t => (float)t).ToArray();
            // Baseline 0 before 100 s. From 100 s the response rises toward the plateau with a 5 s
            // time constant, and after 160 s it decays from the plateau with a 50 s time constant.
            // For example, at t = 130 and 10 nM the value is 50·(1 − e^(−6)) ≈ 49.88.
            var y = x.Select(t => t < 100 ? 0 : t <= 160 ? Plateau(nanoMolar) * (1 - Math.Exp(-(t - 100) / 5)) : Plateau(nanoMolar) * Math.Exp(-(t - 160) / 50)).ToArray();
            // The key text is built from the concentration. The remove-ranges and kinetics
            // entities below use the same key text, so they refer to this curve.
            var key = new StringKey(nanoMolar + " nM");
            var markers = new MarkerModel(null, null, null, null, new CurveRelationshipsModel());
            var curve = new CurveModel(new CurveData(key, injection, new XyValues(x, y)), markers);
            // Joins the curve with the default affinity range, an empty list of removed ranges,
            // the injection provider, a kinetics entity for the same key, and a despiker with an
            // empty dictionary.
            var model = new KinCurveModel(curve, new AffinityRangeModel(AffinityRangeModel.CreateDefaultEntity()),
                new RemoveRangesCurveModel(new RemoveRangesCurveEntity { CurveKey = key.AsString(), RemovedRanges = new List<RangeEntity>() }),
                provider, new KinCurveEntity { CurveKey = key.AsString() }, new Despiker(new Dictionary<string, float>(), false));
            // Forces the cycle to not excluded, because the points tests read only the included
            // arrays.
            model.KinMarkers.SetExcludedOverride(false);
            return model;
        }

        /// <summary>
        /// Hands the steady-state points of the test cycles to the curve-math fit the way the affinity
        /// fit model does.
        /// </summary>
        private sealed class SteadyStateFitSeries : ParallelFitSeries
        {
            public SteadyStateFitSeries(SeriesModel series) : base(series)
            {
            }

            /// <summary>
            /// Rebuilds the five cycles and fits the steady-state expression to their molar
            /// concentrations and responses. Returns true only when the handler reports no message
            /// after the fit.
            /// </summary>
            public override bool Fit(CancellationToken token)
            {
                var points = SampleCurveCollection.CreateAffinityPointCollection(ConcentrationsNanoMolar.Select(Cycle));
                // "conc" names the independent variable in the expression. The handler is disposed
                // when the fit ends or throws.
                using (var handler = FitHandler.CreateExpression("Rmax*conc/(KD+conc)+offset", "conc"))
                {
                    var curve = new FitCurve(points.CreateIncludedMolarConcentrationArray(), points.CreateIncludedResponseArray());
                    // The start values are the true values of the computed data: KD 1e-8 M (10
                    // nM), Rmax 100 and offset 0.
                    foreach (var (name, start) in new[] { ("KD", 1e-8), ("Rmax", 100.0), ("offset", 0.0) })
                    {
                        // Each parameter is registered twice: on the fit as a global parameter,
                        // and on the curve under the same name with its start value.
                        handler.Fit.AddParameter(name, Solrato.BelbeZo.ParameterFit.FitGlobal, false);
                        curve.AddParameter(name, start);
                    }

                    handler.Fit.AddCurve(curve);
                    handler.PerformFit(100, token);
                    return handler.Message == FitModelMessage.None;
                }
            }
        }

        private sealed class GroupSeries : SeriesModel
        {
            /// <summary>
            /// Gives the series only a group key, which ParallelFit puts into its error text.
            /// </summary>
            public GroupSeries(string groupKey) => EntityOverrideForTest = new SeriesEntity { GroupKey = groupKey };
        }

        /// <summary>
        /// Compares doubles within an absolute tolerance, for sequence asserts on computed values.
        /// </summary>
        private sealed class Tolerance : IEqualityComparer<double>
        {
            private readonly double _tolerance;

            public Tolerance(double tolerance) => _tolerance = tolerance;

            public bool Equals(double a, double b) => Math.Abs(a - b) <= _tolerance;

            /// <summary>
            /// The constant hash sends every pair on to Equals. Tolerance equality is not
            /// transitive, so no hash could group equal values consistently.
            /// </summary>
            public int GetHashCode(double value) => 0;
        }

        /// <summary>
        /// A fixed analyte window. ContactTime 60 matches the 100 to 160 s span used throughout,
        /// and DissociationTime 240 matches 160 to 400 s.
        /// </summary>
        private sealed class Window : IInjectWindow
        {
            public Window(double start, double? stop, double? dissociationEnd)
            {
                StartTime = start;
                StopTime = stop;
                DissociationEndTime = dissociationEnd;
            }

            public InjectionDataModelType InjectType => InjectionDataModelType.Analyte;
            public double StartTime { get; }
            public double? StopTime { get; }
            public double? DissociationEndTime { get; }
            public short? ContactTime => 60;
            public short? DissociationTime => 240;
        }

        private sealed class Injection : IInjectionModel
        {
            /// <summary>
            /// A single window shared by every sub-injection query: start 100 s, stop 160 s,
            /// dissociation end 400 s.
            /// </summary>
            private readonly IInjectWindow _window = new Window(100, 160, 400);

            public Injection(InjectionTypeAndIndexModel typeAndIndex, float nanoMolar)
            {
                InjectionTypeAndIndexModel = typeAndIndex;
                // The only sub-injection carries the cycle's concentration in nM, which the
                // affinity points convert to molar.
                SubInjectionConcentrations = new float?[] { nanoMolar };
            }

            public InjectionTypeAndIndexModel InjectionTypeAndIndexModel { get; }
            public IEnumerable<float?> SubInjectionConcentrations { get; }
            public bool IsEmpty => false;
            public IEnumerable<IInjectWindow> SubInjections(SubInjectionFilter subInjectionFilter) => new[] { _window };
            public int SubInjectionCount(SubInjectionFilter subInjectionFilter) => 1;
            public InjectionDataModelType InjectionType => InjectionDataModelType.Analyte;
            public double StartTime => _window.StartTime;
            public double? StopTime => _window.StopTime;
            public double? DissociationEndTime => _window.DissociationEndTime;
            public short? DissociationTime => _window.DissociationTime;
            public IEnumerable<InjectionTypeAndIndexAndSubIndexModel> InjectionTypeAndIndexAndSubIndexModels => new[] { new InjectionTypeAndIndexAndSubIndexModel(InjectionTypeAndIndexModel, 0, 1) };
            /// <summary>
            /// These members throw NotSupportedException, so any use of them on the tested paths
            /// makes the test fail.
            /// </summary>
            public InjectionTypeAndIndexAndSubIndexModel InjectionTypeAndIndexAndSubIndexOfSubInjection(InjectDataDataModel subInjection) => throw new NotSupportedException();
            public IEnumerable<string> SubInjectionPositions => throw new NotSupportedException();
            public IEnumerable<string> SubInjectionPlateIdentities => throw new NotSupportedException();
            public float? SubInjectionConcentration(int allSubInjectionIndex) => throw new NotSupportedException();
            public float? UniqueConcentration => throw new NotSupportedException();
            public double? FlowRate => 30;
            public double ReadyTime => 0;
            public string MixSolution => null;
            public short? MixFraction => null;
            public float? Dilution => null;
            public ICollection<IUserDefinedVariable> UserDefinedVariables => new List<IUserDefinedVariable>();
            public IUserDefinedVariable UserDefinedVariable(string key) => null;
            public GxPInjectLocks GxPInjectLocks(int subInjectIndex) => null;
            public string InjectionName => "Analyte 1";
        }

        private sealed class CurveData : ICurveDataModel
        {
            public CurveData(IKey key, IInjectionModel injection, XyValues xyValues)
            {
                // Run data in nM with empty ids. The curve origin puts the curve on cycle 1,
                // FlowCellType.Two, SensorgramType.RefSub.
                var run = new RunDataModel(new SingleRun(), ConcentrationUnitDataModelType.nM, Guid.Empty, 0, Guid.Empty);
                var step = new StepDataModel(Guid.Empty, "Sample", StepPurpose);
                CurveKey = key;
                CurveOrigin = new CurveOrigin(new CycleDataModel(run, step, 1, 25f, false), step, 1, FlowCellType.Two, SensorgramType.RefSub);
                InjectionModels = new List<IInjectionModel> { injection };
                XyValues = xyValues;
            }

            public IKey CurveKey { get; }
            public CurveOrigin CurveOrigin { get; }
            public List<IInjectionModel> InjectionModels { get; }
            public XyValues XyValues { get; }
            public CycleModel Cycle => null;
            public Axis Axis => null;
            public Guid ChipId => Guid.Empty;
            public ImmobilizationDataModel ImmobilizationDataModel => null;
            public ICollection<ReportPointDataModel> ReportPoints { get; } = new List<ReportPointDataModel>();
            public string StepName => "Sample";
            public ConcentrationUnitDataModelType ConcentrationUnitDataModel => ConcentrationUnitDataModelType.nM;
            /// <summary>
            /// Read in the constructor while the step is made, which works before any field is set
            /// because it returns a constant.
            /// </summary>
            public CycleDataModel.StepPurposeDataModelType StepPurpose => CycleDataModel.StepPurposeDataModelType.Analysis;
        }
    }
}
