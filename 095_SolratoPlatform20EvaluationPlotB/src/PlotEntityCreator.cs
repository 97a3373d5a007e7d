/*
 * Builds the default plot entity for an evaluation from the current injection assignments, curve
 * data, and the filter and grouping providers. The public entry point picks the default variable
 * injection from the separated sub-injection assignments. It then hands that injection to a
 * private builder, which fills each part of the plot with defaults, mostly by calling each
 * sub-model's own default factory. The table columns come from an iterator that chooses general,
 * injection and user-defined variable columns from run and channel counts, the injection type and
 * whether concentrations exist. User-defined variable columns are taken from the joined response
 * injections and from the variables found on included curves, with one column per variable name
 * and injection.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Table;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot;
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings;
using System.Collections.Generic;
using System.Linq;
using Entity = Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Enums;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.ChartSettings;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.CutoffRanking;
using EvaluationManagement = Solrato.Platform20.Evaluation.EvaluationManagement;
using InjectionModels = Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.BlsMachineLearning;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.ReportPointAdjustment;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.GuiState;
using CurveGrouping = Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models;
using CurveInjection = Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveInjection;
using CurveGroupingEntity = Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveGrouping;
using CurveFilterModels = Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Models;
using Thumbnails = Solrato.Platform20.Evaluation.EvaluationManagement.Thumbnails.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.MarkerAssignment;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.Item;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.InjectionAssignments;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models
{
    public static partial class PlotEntityCreator
    {
        #region Fields
        /// <summary>
        /// Held as null, so the null-conditional access in each axis setting below gives a null
        /// selected report point; assigning a key here would set it on all four axes at once.
        /// </summary>
        private static readonly InjectionModels.ReportPointDataModelKey DefaultReportPointType = null;

        /// <summary> The injections, where we can apply user-defined variables. </summary>
        public static IReadOnlyList<InjectionModels.InjectionDataModelType> InjectsWithUserDefinedVariables =
            new List<InjectionModels.InjectionDataModelType>
            {
                //unknown Injection variables are not listed
                InjectionModels.InjectionDataModelType.Ligand,
                InjectionModels.InjectionDataModelType.Analyte,
                InjectionModels.InjectionDataModelType.Capture,
                InjectionModels.InjectionDataModelType.Regeneration,
                InjectionModels.InjectionDataModelType.Enhancement,
                InjectionModels.InjectionDataModelType.General
            }.AsReadOnly();
        #endregion Fields

        #region Methods
        /// <summary>
        /// Requires InjectionAssignments and its separated sub-injections to be present, since they
        /// are read without null checks. The variable injection is worked out once and used in two
        /// forms: in full, with its named sub-injection, as the plot's stored variable and response
        /// injections, and reduced to type and index for building the default columns.
        /// </summary>
        public static PlotEntity CreateDefaultEntity(IEvaluationItemDataProvider dataProvider, ICurveFilterDataProvider curveFilterDataProvider, CurveGrouping.IUserDefinedVariableProvider userDefinedVariableProvider,
            IAnyConcentrationChecker anyConcentrationChecker, InjectionAssignmentsProvider injectionAssignmentsProvider)
        {
            var subInjections = injectionAssignmentsProvider.InjectionAssignments.SubInjectionsSeparated;
            var variableAndResponseInjectionsEntity = CreateVariableAndResponseInjectionsEntity(subInjections);
            // Copies only type and index and drops the named sub-injection, because the column
            // entities refer to the injection by type and index alone.
            var variableInjectionEntity = new InjectionTypeAndIndexEntity
                                          {
                                              InjectionType = variableAndResponseInjectionsEntity.VariableInjection.InjectionType,
                                              Index = variableAndResponseInjectionsEntity.VariableInjection.Index
                                          };
            // Passes both forms of the variable injection so the builder does not derive them a
            // second time.
            return CreatePlotEntity(dataProvider, curveFilterDataProvider, userDefinedVariableProvider, anyConcentrationChecker, injectionAssignmentsProvider,
                variableInjectionEntity, variableAndResponseInjectionsEntity);
        }

        /// <summary>
        /// Assembles the whole plot in one object initializer, so every default factory and
        /// provider call runs while the entity is built, and any one of them throwing aborts
        /// creation of the plot.
        /// </summary>
        private static PlotEntity CreatePlotEntity(IEvaluationItemDataProvider dataProvider, ICurveFilterDataProvider curveFilterDataProvider,
            CurveGrouping.IUserDefinedVariableProvider userDefinedVariableProvider, IAnyConcentrationChecker anyConcentrationChecker, InjectionAssignmentsProvider injectionAssignmentsProvider,
            InjectionTypeAndIndexEntity variableInjectionEntity, VariableAndResponseInjectionsEntity variableAndResponseInjectionsEntity)
        {
            // Grouping starts by channel. The left, right and channel-by-channel axes read the
            // cycle id table column, while the bottom axis takes a report point and orders points
            // by run, cycle, channel and curve.
            return new PlotEntity
            {
                CurveFilter = CreateDefaultCurveFilterEntity(curveFilterDataProvider, injectionAssignmentsProvider),
                Grouping = CreateDefaultGroupingEntity(userDefinedVariableProvider),
                GroupingMode = PlotCurveGroupingModeDal.Channel,
                ChartSettings = PlotChartSettingsModel.CreateDefaultEntity(),
                ChartCaption = ChartCaptionModel.CreateDefaultEntity(false),
                Boundaries = BoundariesSettings.CreateDefaultEntity(),
                AxisSettings = new AxisSettingsEntity
                {
                    PlotRightYAxisColumn = false,
                    LeftAxis = new AxisSettingEntity
                    {
                        AxisSource = AxisSourceDal.TableColumn,
                        SelectedReportPoint = DefaultReportPointType?.Entity,
                        SelectedColumn = new GeneralVariableSourceEntity
                        {
                            VariableType = GeneralVariableTypeDal.CycleId
                        }
                    },
                    RightAxis = new AxisSettingEntity
                    {
                        AxisSource = AxisSourceDal.TableColumn,
                        SelectedReportPoint = DefaultReportPointType?.Entity,
                        SelectedColumn = new GeneralVariableSourceEntity
                        {
                            VariableType = GeneralVariableTypeDal.CycleId
                        }
                    },
                    BottomAxis = new AxisSettingEntity
                    {
                        AxisSource = AxisSourceDal.ReportPoint,
                        SelectedReportPoint = DefaultReportPointType?.Entity,
                        SelectedColumn = new GeneralVariableSourceEntity
                        {
                            VariableType = GeneralVariableTypeDal.CycleId
                        },
                        SelectedCombination = CombinationOrderDal.RunCycleChannelCurve
                    },
                    ChByChAxis = new AxisSettingEntity
                    {
                        AxisSource = AxisSourceDal.TableColumn,
                        SelectedReportPoint = DefaultReportPointType?.Entity,
                        SelectedColumn = new GeneralVariableSourceEntity
                        {
                            VariableType = GeneralVariableTypeDal.CycleId
                        }
                    }
                },
                RightAxisSettings = new RightAxisSettingsEntity
                {
                    IsLogarithmic = false,
                    IsAutoscale = true
                },
                ThumbnailSettings = Thumbnails.ThumbnailSettingsModel.CreateDefaultEntity(),
                GuiState = PlotGuiStateModel.CreateDefaultEntity(),
                Columns = new ColumnsEntity
                {
                    Columns = CreateDefaultColumns(dataProvider, anyConcentrationChecker, injectionAssignmentsProvider, variableInjectionEntity).ToList(),
                    SortOrder = PlotTableModel.DefaultSortOrder(false).ToList()
                },
                MarkerAssignments = MarkerAssignmentsModel.CreateDefaultEntity(),
                VariableAndResponseInjections = variableAndResponseInjectionsEntity,
                SensorgramChartEntity = SensorgramChartModel.CreateDefaultEntity(),
                ReportPointAdjustment = ReportPointAdjustmentModel.CreateDefaultEntity(),
                CurveAnalysisSettings = CurveAnalysisSettingsModel.CreateDefaultEntity(),
                BlsMachineLearning = BlsMachineLearningModel.CreateDefaultEntity(),
                DataLabels = new DataLabelsEntity()
            };
        }

        /// <summary>
        /// Maps the enum values of the management model to their DAL counterparts by name, so each
        /// value needs a member of the same name in the DAL enum. Both the variable and the
        /// response injection entities are filled from the default variable injection of the given
        /// assignments.
        /// </summary>
        private static CurveInjection.VariableAndResponseInjectionsEntity CreateVariableAndResponseInjectionsEntity(EvaluationManagement.InjectionAssignments.SubInjectionAssignmentsModel d)
        {
            return new CurveInjection.VariableAndResponseInjectionsEntity
                   {
                       VariableInjection = new CurveInjection.InjectionTypeAndIndexAndSubInjectionEntity
                                           {
                                               InjectionType =
                                                   d.DefaultVariableInjection.InjectionType.MapByName<Entity.InjectionTypeDal>(),
                                               Index =
                                                   d.DefaultVariableInjection.Index,
                                               NamedSubInjection =
                                                   d.DefaultVariableInjection.NamedSubInjection.MapByName<Entity.NamedSubInjectionTypeDal>()
                                           },
                       ResponseInjection = new CurveInjection.InjectionTypeAndIndexAndSubInjectionEntity
                                           {
                                               InjectionType =
                                                   d.DefaultVariableInjection.InjectionType.MapByName<Entity.InjectionTypeDal>(),
                                               Index =
                                                   d.DefaultVariableInjection.Index,
                                               NamedSubInjection =
                                                   d.DefaultVariableInjection.NamedSubInjection.MapByName<Entity.NamedSubInjectionTypeDal>()
                                           }
                   };
        }

        /// <summary>
        /// Iterator method: nothing here runs until the result is enumerated, which happens at once
        /// through ToList in the plot builder. Columns come out in a fixed order: general columns,
        /// then variable columns of the variable injection, then user-defined variable columns.
        /// Example: a single run and single channel with a ligand injection, concentrations for A
        /// but none for B, gives cycle id, flow cell, step name, step purpose, type, excluded,
        /// markers, solution A, molecular weight A, concentration A, solution B and molecular
        /// weight B. That makes twelve columns before any user-defined ones.
        /// </summary>
        private static IEnumerable<CurveSourceEntity> CreateDefaultColumns(IEvaluationItemDataProvider dataProvider, IAnyConcentrationChecker anyConcentrationChecker,
            InjectionAssignmentsProvider injectionAssignmentsProvider, InjectionTypeAndIndexEntity variableInjection)
        {
            // A run number column is only added when the data holds more than one run.
            if (!dataProvider.SingleRunAndChannelChecker.IsSingleRun)
            {
                yield return new GeneralVariableSourceEntity
                {
                    VariableType = GeneralVariableTypeDal.RunNumber
                };
            }

            // Cycle id and the general columns from step name to markers are emitted on every
            // path, whatever the run, channel or injection state.
            yield return
                new GeneralVariableSourceEntity
                {
                    VariableType = GeneralVariableTypeDal.CycleId
                };
            // With a single channel the flow cell column takes the place of the channel column.
            yield return
                new GeneralVariableSourceEntity
                {
                    VariableType = dataProvider.SingleRunAndChannelChecker.IsSingleChannel
                        ? GeneralVariableTypeDal.FlowCell
                        : GeneralVariableTypeDal.Channel
                };
            yield return
                new GeneralVariableSourceEntity
                {
                    VariableType = GeneralVariableTypeDal.AnalysisStepName
                };
            yield return
                new GeneralVariableSourceEntity
                {
                    VariableType = GeneralVariableTypeDal.AnalysisStepPurpose
                };
            yield return
                new GeneralVariableSourceEntity
                {
                    VariableType = GeneralVariableTypeDal.Type
                };
            yield return
                new GeneralVariableSourceEntity
                {
                    VariableType = GeneralVariableTypeDal.Excluded
                };
            yield return
                new GeneralVariableSourceEntity
                {
                    VariableType = GeneralVariableTypeDal.Markers
                };

            // Ligand injections carry separate A and B solution, molecular weight and
            // concentration variables; every other injection type uses the single set in the else
            // branch.
            if (variableInjection.InjectionType == Entity.InjectionTypeDal.Ligand)
            {
                yield return
                    new InjectVariableSourceEntity
                    {
                        Inject = variableInjection,
                        InjectVariable = InjectVariableTypeDal.SolutionA
                    };
                yield return
                    new InjectVariableSourceEntity
                    {
                        Inject = variableInjection,
                        InjectVariable = InjectVariableTypeDal.MolecularWeightA
                    };
                // Concentration columns appear only when the checker reports concentrations for
                // that side, so the A and B columns are decided independently of each other.
                if (anyConcentrationChecker.IsAnyConcentrationsA)
                {
                    yield return
                        new InjectVariableSourceEntity
                        {
                            Inject = variableInjection,
                            InjectVariable = InjectVariableTypeDal.ConcentrationA
                        };
                }
                yield return
                    new InjectVariableSourceEntity
                    {
                        Inject = variableInjection,
                        InjectVariable = InjectVariableTypeDal.SolutionB
                    };
                yield return
                    new InjectVariableSourceEntity
                    {
                        Inject = variableInjection,
                        InjectVariable = InjectVariableTypeDal.MolecularWeightB
                    };
                if (anyConcentrationChecker.IsAnyConcentrationsB)
                {
                    yield return
                        new InjectVariableSourceEntity
                        {
                            Inject = variableInjection,
                            InjectVariable = InjectVariableTypeDal.ConcentrationB
                        };
                }
            }
            else
            {
                yield return
                    new InjectVariableSourceEntity
                    {
                        Inject = variableInjection,
                        InjectVariable = InjectVariableTypeDal.Solution
                    };
                yield return
                    new InjectVariableSourceEntity
                    {
                        Inject = variableInjection,
                        InjectVariable = InjectVariableTypeDal.MolecularWeight
                    };
                // This branch tests the checker's combined flag, not the A or B flags used for
                // ligands.
                if (anyConcentrationChecker.IsAnyConcentrations)
                {
                    var unit = variableInjection.InjectionType == Entity.InjectionTypeDal.Analyte
                        ? InjectVariableTypeDal.Concentration
                        : InjectVariableTypeDal.Concentration;
                    yield return
                        new InjectVariableSourceEntity
                        {
                            Inject = variableInjection,
                            InjectVariable = unit
                        };
                }
            }

            // User-defined variable columns are appended last and do not depend on the chosen
            // variable injection. They cover every joined response injection whose type is
            // allowed.
            var userDefinedVariableColumns = SourceEntitiesForUserDefinedVariables(dataProvider.CurveProvider, injectionAssignmentsProvider);
            foreach (var userDefinedVariableColumn in userDefinedVariableColumns)
            {
                yield return userDefinedVariableColumn;
            }
        }

        /// <summary>
        /// Starts from the grouping model's default, built with the variable injection as the only
        /// default injection key. It then adds a channel-by-channel grouping choice that is
        /// switched off, so the choice is present but not applied by default.
        /// </summary>
        private static CurveGroupingEntity.GroupingEntity CreateDefaultGroupingEntity(CurveGrouping.IUserDefinedVariableProvider userDefinedVariableProvider)
        {
            var defaultEntityKeys = new List<CurveGroupingEntity.InjectionGroupingType>
                                    {
                                        CurveGroupingEntity.InjectionGroupingType.VariableInjection,
                                    };
            var groupingEntity = CurveGrouping.GroupingModel.CreateDefaultEntity(userDefinedVariableProvider, defaultEntityKeys);

            var channelGroupingEntity = ChByChGroupingChoiceModel.CreateDefaultEntity();
            channelGroupingEntity.IsIncluded = false;
            groupingEntity.GroupingChoices.Add(channelGroupingEntity);
            return groupingEntity;
        }

        /// <summary>
        /// Uses the joined sub-injections, unlike the separated ones used to pick the variable
        /// injection, and skips any response injection whose type is not in
        /// InjectsWithUserDefinedVariables. Each remaining injection yields one column per distinct
        /// variable name found for it on the included curves. A name present on several injections
        /// therefore gives one column per injection.
        /// </summary>
        private static IEnumerable<CurveSourceEntity> SourceEntitiesForUserDefinedVariables(EvaluationManagement.Item.DataProviders.IEvaluationCurveProvider curveProvider,
            InjectionAssignmentsProvider injectionAssignmentsProvider)
        {
            var injs = injectionAssignmentsProvider.InjectionAssignments.SubInjectionsJoined.ResponseInjections
                .Where(inj => InjectsWithUserDefinedVariables.Contains(inj.InjectionType));
            foreach (var inj in injs)
            {
                // The named sub-injection is ignored, so both the curve lookup and the stored
                // column match by type and index only.
                var inject = inj.ToTypeAndIndexIgnoreNamedSubInjection();
                foreach (var uv in UserDefinedVariables(curveProvider, inject))
                {
                    yield return new UserDefinedVariableSourceEntity
                    {
                        Name = uv.Key,
                        InjectionTypeAndIndexModel = inject.Entity,
                        IsNumeric = uv.IsNumericalValue
                    };
                }
            }
        }

        /// <summary>
        /// Collects the variables of the given injection from every included curve and keeps the
        /// first one per key, in curve order; that first entry also decides whether the column is
        /// numeric. Example: curve one has pH and Temp and curve two has pH and Salt, giving pH and
        /// Temp from curve one and Salt from curve two. Returns an empty sequence when no included
        /// curve has the injection.
        /// </summary>
        private static IEnumerable<InjectionModels.IUserDefinedVariable> UserDefinedVariables(EvaluationManagement.Item.DataProviders.IEvaluationCurveProvider curveProvider,
            EvaluationManagement.CurveInjection.InjectionTypeAndIndexModel inject)
        {
            var userDefinedVariables = new List<InjectionModels.IUserDefinedVariable>();
            foreach (var curve in curveProvider.IncludedCurves)
            {
                // Only the first matching injection on each curve contributes its variables; the
                // static Equals also copes with a null model on either side.
                var injectionModel = curve.InjectionModels.FirstOrDefault(inj => Equals(inj.InjectionTypeAndIndexModel, inject));
                if (injectionModel != null)
                {
                    userDefinedVariables.AddRange(injectionModel.UserDefinedVariables);
                }
            }
            // Grouping is deferred until the caller enumerates, but it works on the list already
            // filled above, so the curves are read only once, here.
            return userDefinedVariables
                .GroupBy(v => v.Key)
                .Select(g => g.First());
        }
        #endregion Methods
    }
}
