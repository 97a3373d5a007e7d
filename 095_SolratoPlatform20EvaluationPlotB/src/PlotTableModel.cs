/*
 * Keeps the plot table's columns in two matching lists: column models in _currentColumns and
 * stored entities in Entity.Columns. The CurrentColumns setter rebuilds the entity list from the
 * models' sources. Add, remove and assign operations here all end in SetCurrentColumns, which sets
 * both lists and then refreshes the base class's formula columns. Adding a column also makes
 * formulas that depend on it recompute their curves. Removing curve-analysis columns first removes
 * the formula columns that depend on them. The class also lists chart and formula variables,
 * builds the default sort order and makes machine-learning column sources.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Table;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot.BlsMachineLearning;
using Solrato.Platform20.Evaluation.EvaluationManagement.ColumnCalculator.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePointSource;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table.Models;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.AxisHandling;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.BlsMachineLearning;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.BlsMachineLearning.Table;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.PlotCurvePointSource;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models
{
    public class PlotTableModel : TableModelBase, IMachineLearningCallback
    {
        /// <summary>
        /// General variable types that AvailableChartVariables offers; any other general variable
        /// column is left out of the chart choices.
        /// </summary>
        private static readonly GeneralVariableType[] SelectableVariables =
        {
            GeneralVariableType.CycleId,
            GeneralVariableType.Temperature
        };

        /// <summary>
        /// Concentration is the only inject variable that AvailableChartVariables offers.
        /// </summary>
        private static readonly InjectVariableType[] SelectableInjectVariables =
        {
            InjectVariableType.Concentration
        };

        /// <summary>
        /// Column models in table order, set only through the CurrentColumns setter, so they stay
        /// index-aligned with Entity.Columns.
        /// </summary>
        private List<CurveSourceColumnModel> _currentColumns;

        public PlotTableModel(ColumnsEntity entity, ICurvePointSourceEntityMapper curvePointSourceEntityMapper, ColumnsFactory columnsFactory)
            : base(entity, curvePointSourceEntityMapper, columnsFactory)
        {
            // Formula columns are refreshed from the stored entities first; SetCurrentColumns then
            // builds the models, maps them back into Entity.Columns and refreshes the formula
            // columns again.
            CreatePlotFormulaColumns();
            SetCurrentColumns(Entity.Columns.Select(ColumnFrom).ToList());
        }

        public override CurveSourceColumnModel ColumnFrom(CurveSourceEntity entity)
        {
            // The entity is mapped to a curve point source, and the factory wraps that source in a
            // column model.
            return ColumnsFactory.Create(CurvePointSourceEntityMapper.SourceFromEntity(entity));
        }

        public CurveSourceColumnModel ColumnFromSource(ICurvePointSource source)
        {
            return ColumnsFactory.Create(source);
        }

        public override void AssignCurrentColumns(IEnumerable<CurveSourceEntity> columns)
        {
            // The input is copied into Entity.Columns, then rebuilt into models; the
            // CurrentColumns setter maps them back into a new entity list.
            Entity.Columns = columns.ToList();
            SetCurrentColumns(Entity.Columns.Select(ColumnFrom).ToList());
        }

        public override IReadOnlyCollection<CurveSourceColumnModel> CurrentColumns
        {
            get
            {
                return _currentColumns;
            }
            set
            {
                // The entity list is regenerated from each model's source, so entities follow the
                // models' order; a null value throws here before _currentColumns changes.
                Entity.Columns = value.Select(s => CurvePointSourceEntityMapper.EntityFromSource(s.Source)).ToList();
                // The value is copied, so later changes to the caller's collection do not reach
                // this table.
                _currentColumns = value.ToList();
            }
        }

        public void SetCurrentColumns(IEnumerable<ICurvePointSource> sources)
        {
            // Each source gets a new column model before the list overload runs.
            SetCurrentColumns(sources.Select(ColumnFromSource).ToList());
        }

        public void SetCurrentColumns(List<CurveSourceColumnModel> columns)
        {
            CurrentColumns = columns;
            // The base class refreshes formula columns from the new set of sources, so formulas
            // see additions and removals.
            UpdateFormulaColumns(columns.Select(c => c.Source));
        }

        private void CreatePlotFormulaColumns()
        {
            UpdateFormulaColumns(Entity.Columns.Select(CurvePointSourceEntityMapper.SourceFromEntity));
        }

        public ICurvePointSource AddConcentrationToColumn(int index)
        {
            // If a concentration column for this injection index already exists, its source is
            // returned and no duplicate is added.
            var existing = GetConcentrationCurvePointSource(index);

            if (existing != null)
            {
                return existing.Source;
            }

            // The new column reads the concentration of the analyte injection at the given index.
            var pointSource = new InjectVariableSource(new InjectionTypeAndIndexModel(InjectionDataModelType.Analyte, index), InjectVariableType.Concentration);
            return AddColumnAndUpdateFormulas(pointSource);
        }

        public void RemoveCurveAnalysisColumn()
        {
            var columnsToRemove = CurrentColumns.Where(c => c.Source is NormalizedCurveAnalysisSource).ToList();
            // Dependent formula columns are removed before the normalized columns; each
            // RemoveColumns call resets the column list separately.
            RemoveFormulaColumnsThatDependOn(columnsToRemove);
            RemoveColumns(columnsToRemove);
        }

        public bool AnyCurveAnalysisSources => CurrentColumns.Any(c => c.Source is NormalizedCurveAnalysisSource);

        private void UpdateFormulasDependentOn(List<CurveSourceColumnModel> columns)
        {
            // The cast holds because FormulasThatDependentOn only returns columns whose source is
            // a FormulaPointSource.
            FormulasThatDependentOn(columns).ToList().ForEach(f => ((FormulaPointSource)f.Source).UpdateCurves());
        }

        public void RemoveAdjustedReportPointColumn()
        {
            // Only adjusted report-point columns are dropped; formula columns that use them stay
            // in the table.
            RemoveColumns(AdjustedColumns);
        }

        /// <summary>
        /// Builds a new list on each read, in table order.
        /// </summary>
        public List<CurveSourceColumnModel> AdjustedColumns => CurrentColumns.Where(c => c.Source is AdjustedReportPointSource).ToList();

        public void RemoveFormulasForCurveAnalysis()
        {
            var columnsToRemove = CurrentColumns.Where(c => c.Source is NormalizedCurveAnalysisSource).ToList();
            // Unlike RemoveCurveAnalysisColumn, this leaves the normalized columns in place and
            // removes only the formulas that use them.
            RemoveFormulaColumnsThatDependOn(columnsToRemove);
        }

        private void RemoveFormulaColumnsThatDependOn(IEnumerable<CurveSourceColumnModel> columns)
        {
            RemoveColumns(FormulasThatDependentOn(columns.ToList()));
        }

        private void RemoveColumns(IEnumerable<CurveSourceColumnModel> columns)
        {
            var columnsToRemove = columns.ToList();
            // Empty input returns early, so the columns are not reset and formulas are not
            // refreshed.
            if (!columnsToRemove.Any()) return;

            // Columns are matched with RepresentsSameColumn, not by reference, and the remaining
            // columns keep their order.
            var remainingColumns = CurrentColumns.Where(column => !columnsToRemove.Any(c => c.RepresentsSameColumn(column))).ToList();

            SetCurrentColumns(remainingColumns);
        }

        public ICurvePointSource AddCurveAnalysisToColumn(ICurveAnalysisSettingsModel model, AxisSettingModel axisModel)
        {
            // The table holds at most one curve-analysis column through this path: an existing one
            // is returned, and the model and axis settings passed in are not applied to it.
            var existing = GetCurveAnalysisCurvePointSource();
            if (existing != null)
            {
                return existing;
            }

            var pointSource = new NormalizedCurveAnalysisSource(model, axisModel);
            return AddColumnAndUpdateFormulas(pointSource);
        }

        internal void AddColumnAndUpdateFormulas(CurveSourceEntity entityToAdd)
        {
            // The entity is mapped to a source first; the returned source is discarded.
            AddColumnAndUpdateFormulas(CurvePointSourceEntityMapper.SourceFromEntity(entityToAdd));
        }

        private ICurvePointSource AddColumnAndUpdateFormulas(ICurvePointSource source)
        {
            // Works on a copy, so CurrentColumns changes only when SetCurrentColumns assigns the
            // extended list.
            var columns = CurrentColumns.ToList();
            var columnToAdd = ColumnFromSource(source);
            // New columns are always appended after the existing ones.
            columns.Add(columnToAdd);
            SetCurrentColumns(columns);

            // Runs after the column is in the table and formula columns are refreshed, so
            // dependent formulas can find it when they recompute.
            UpdateFormulasDependentOn(new List<CurveSourceColumnModel> { columnToAdd });

            return columnToAdd.Source;
        }

        public void AddAdjustedToColumn(ICurvePointSource pointSource)
        {
            AddColumnAndUpdateFormulas(pointSource);
        }

        public void UpdateFormulasDependingOnAdjusted()
        {
            // With no adjusted columns, FormulasThatDependentOn returns an empty list and nothing
            // is recomputed.
            UpdateFormulasDependentOn(AdjustedColumns);
        }

        public CurveSourceColumnModel GetConcentrationCurvePointSource(int index)
        {
            // Returns the first inject-variable column that holds a concentration for the given
            // injection index, or null when there is none.
            var existing = CurrentColumns.FirstOrDefault
            (c =>
            {
                if (c.Source is InjectVariableSource varSource)
                {
                    if (varSource.InjectVariable.Equals(InjectVariableType.Concentration))
                    {
                        return varSource.Inject.Index == index;
                    }
                }
                return false;
            });

            return existing;
        }

        public bool AnyFormulasThatDependOnNormalizedColumn()
        {
            var columnsToUseForCheckingDependencies = CurrentColumns.Where(c => c.Source is NormalizedCurveAnalysisSource).ToList();
            // False when there are no normalized columns, because an empty list returns no
            // dependents.
            return FormulasThatDependentOn(columnsToUseForCheckingDependencies).Any();
        }

        public NormalizedCurveAnalysisSource GetCurveAnalysisCurvePointSource()
        {
            // Null when the table has no normalized curve-analysis column.
            return CurrentColumns.FirstOrDefault(c => c.Source is NormalizedCurveAnalysisSource)?.Source as NormalizedCurveAnalysisSource;
        }

        public IEnumerable<CurveSourceColumnModel> FormulasThatDependentOn(List<CurveSourceColumnModel> columns)
        {
            // Empty input returns an empty list without scanning the formula columns.
            if (!columns.Any()) return new List<CurveSourceColumnModel>();

            var dependentFormulas = new List<CurveSourceColumnModel>();

            // Scans the base class's formula columns and returns matches in that order; the list
            // of sources is rebuilt for each formula column.
            foreach (var formulaColumn in CurrentFormulaColumns)
            {
                if (formulaColumn.Source is FormulaPointSource formulaSource)
                {
                    if (formulaSource.IsDependentOnColumns(columns.Select(c => c.Source).ToList()))
                    {
                        dependentFormulas.Add(formulaColumn);
                    }
                }
            }

            return dependentFormulas;
        }

        private bool AnyColumnsThatDependOnFormula(object source)
        {
            // Finds formulas that depend on any current column whose source equals the given
            // object.
            var any1 = FormulasThatDependentOn(CurrentColumns.Where(c => c.Source.Equals(source)).ToList()).Any();
            // Null when there is no curve-analysis column, true when the curve analysis is
            // calculated from the given source, otherwise false.
            var any2 = GetCurveAnalysisCurvePointSource()?.SourceCalculationBasedOn.Equals(source);
            // The result is true if either check matches; for example, no dependent formulas plus
            // a curve analysis based on this source still gives true.
            return any1 || (any2 != null && any2.Value);
        }

        public bool AnyFormulasThatDependOn(object source)
        {
            return AnyColumnsThatDependOnFormula(source);
        }

        public override IEnumerable<ICurvePointSource> AvailableFormulaVariables()
        {
            // Evaluated lazily, so the result reflects CurrentColumns at enumeration time;
            // non-numeric columns and the current-x-value source are left out.
            return CurrentColumns.Where(column => column.Source.IsNumeric && !(column.Source is CurrentXValueCurvePointSource)).Select(c => c.Source);
        }

        public IEnumerable<ICurvePointSource> AvailableChartVariables()
        {
            // Each check runs independently, so a source that passes more than one test is yielded
            // once for each test it passes.
            foreach (var source in CurrentColumns.Select(c => c.Source))
            {
                if (source is FormulaPointSource)
                {
                    yield return source;
                }
                if (source is GeneralVariableSource generalVariableSource && SelectableVariables.Contains(generalVariableSource.ColumnType))
                {
                    yield return source;
                }
                if (source is InjectVariableSource xVariableSource && SelectableInjectVariables.Contains(xVariableSource.InjectVariable))
                {
                    yield return source;
                }
                if (source is UserDefinedVariableSource)
                {
                    yield return source;
                }
                if (source is NormalizedCurveAnalysisSource)
                {
                    yield return source;
                }
                if (source is BlsMachineLearningSource machineLearningSource && machineLearningSource.IsNumeric)
                {
                    yield return source;
                }
            }
        }

        public void ApplyDefaultSortOrder(bool useChannelForCalculateInside)
        {
            // The freshly built default entries are passed to the base overload.
            ApplyDefaultSortOrder(DefaultSortOrder(useChannelForCalculateInside).ToList());
        }

        /// <summary>
        /// Channel and FlowCell swap places with the flag. With the flag set, the order is
        /// run number, channel, cycle, excluded, flow cell. Without it, the
        /// order is run number, flow cell, cycle, excluded, channel.
        /// </summary>
        public static IEnumerable<SortOrderEntity> DefaultSortOrder(bool useChannelForCalculateInside)
        {
            // Each call creates new entity instances and always yields exactly five entries.
            yield return new SortOrderEntity
            {
                Source = new GeneralVariableSourceEntity
                {
                    VariableType = GeneralVariableTypeDal.RunNumber
                }
            };

            // The branches here and at the fifth entry swap Channel and FlowCell, so each appears
            // exactly once.
            if (useChannelForCalculateInside)
            {
                yield return new SortOrderEntity
                {
                    Source = new GeneralVariableSourceEntity
                    {
                        VariableType = GeneralVariableTypeDal.Channel
                    }
                };
            }
            else
            {
                yield return new SortOrderEntity()
                {
                    Source = new GeneralVariableSourceEntity()
                    {
                        VariableType = GeneralVariableTypeDal.FlowCell
                    }
                };
            }

            yield return new SortOrderEntity()
            {
                Source = new GeneralVariableSourceEntity()
                {
                    VariableType = GeneralVariableTypeDal.CycleId
                }
            };

            yield return new SortOrderEntity()
            {
                Source = new GeneralVariableSourceEntity()
                {
                    VariableType = GeneralVariableTypeDal.Excluded
                }
            };

            if (useChannelForCalculateInside)
            {
                yield return new SortOrderEntity()
                {
                    Source = new GeneralVariableSourceEntity()
                    {
                        VariableType = GeneralVariableTypeDal.FlowCell
                    }
                };
            }
            else
            {
                yield return new SortOrderEntity()
                {
                    Source = new GeneralVariableSourceEntity()
                    {
                        VariableType = GeneralVariableTypeDal.Channel
                    }
                };
            }
        }

        public void UpdateFormulasAfterExcludeOrMarkerChanged(GeneralVariableType type)
        {
            // Only formula-backed columns are notified of the changed variable type; other columns
            // are skipped.
            foreach (var c in CurrentFormulaColumns)
            {
                if (c.Source is FormulaPointSource formulaSource)
                {
                    formulaSource.UpdateAfterExcludeOrMarkersChanged(type);
                }
            }
        }

        public void UpdateFormulasAfterBoundariesChanged(BoundaryColumnType type)
        {
            foreach (var c in CurrentFormulaColumns)
            {
                // Only the plot-specific formula subtype reacts to boundary changes; other formula
                // sources are skipped.
                if (c.Source is PlotFormulaPointSource formulaSource)
                {
                    formulaSource.UpdateAfterBoundariesChanged(type);
                }
            }
        }

        public IEnumerable<BlsMachineLearningSource> CreateMachineLearningColumns()
        {
            // Five new sources in a fixed order; they are returned but not added to the table.
            return new List<BlsMachineLearningSource>()
            {
                CreateSource(BlsMachineLearningColumnTypeDal.Classification),
                CreateSource(BlsMachineLearningColumnTypeDal.ShapeQuality),
                CreateSource(BlsMachineLearningColumnTypeDal.PredictCertainty),
                CreateSource(BlsMachineLearningColumnTypeDal.BaselineShift),
                CreateSource(BlsMachineLearningColumnTypeDal.RelativeBindingToReference)
            };
        }

        private BlsMachineLearningSource CreateSource(BlsMachineLearningColumnTypeDal type)
        {
            // The cast throws InvalidCastException if the mapper returns any other source type for
            // this entity.
            return (BlsMachineLearningSource) CurvePointSourceEntityMapper.SourceFromEntity(new BlsMachineLearningCurveSourceEntity() {Type = type});
        }

        /// <summary>
        /// Tests the column's entity rather than its source.
        /// </summary>
        public bool AnyBinderPredictionColumns => 
            CurrentColumns.Any(c => c.Entity is BlsMachineLearningCurveSourceEntity);

        public void UpdateMachineLearningColumn(BlsMachineLearningModel model, bool show)
        {
            // Nothing happens when show is false or the table has no machine-learning columns;
            // otherwise formulas that depend on those columns recompute their curves.
            if (show && AnyBinderPredictionColumns)
            {
                var columns = CurrentColumns.Where(c => c.Entity is BlsMachineLearningCurveSourceEntity);
                UpdateFormulasDependentOn(columns.ToList());
            }
        }

        public void UpdateAfterAxisChange(bool injectionChangedAndCurveAnalysisActive)
        {
            // When the flag is set, the curve-analysis column and the formulas built on it are
            // removed; otherwise the columns stay as they are.
            if (injectionChangedAndCurveAnalysisActive)
            {
                RemoveCurveAnalysisColumn();
            }
        }
    }
}
