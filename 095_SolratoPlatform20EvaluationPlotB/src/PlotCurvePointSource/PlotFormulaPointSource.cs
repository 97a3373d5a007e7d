/*
 * Computes a formula column for plot curves, keeping a per-curve value cache and a map of which
 * other curves each curve's result depends on. Values are produced by a PlotFormulaCalculator
 * built over the formula, the variable table and a curve list. Row refreshes store the results in
 * the cache and merge the calculator's row dependencies into the map. ValueFor serves cached
 * results and returns null when the curve, or any curve it depends on, is excluded. Changes to
 * sort order always trigger a full row refresh; changes to boundaries, exclusions or markers do so
 * only when the formula reads other rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot.CurvePointSource;
using Solrato.Platform20.Evaluation.EvaluationManagement.ColumnCalculator.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePointSource;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.Tables;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.PlotCurvePointSource
{
    public partial class PlotFormulaPointSource : FormulaPointSource
    {
        private List<ICurveModel> _allCurves;
        /// <summary>
        /// Per-curve formula results, filled by UpdateRows and read by ValueFor.
        /// </summary>
        private Dictionary<ICurveModel, Object> _curveDataMapping;
        /// <summary>
        /// Maps a curve to the curves its formula result reads; used for exclusion checks and for
        /// finding dependent curves.
        /// </summary>
        private Dictionary<ICurveModel, List<ICurveModel>> _curveDependance;
        private readonly IAllCurvesCallback _model;

        public override bool UseAllCurves
        {
            get { return Entity.UseAllCurves; }
            protected set { Entity.UseAllCurves = value;  }
        }

        public PlotFormulaPointSource(string name, string formula, string unit, Dictionary<string, ICurvePointSource> variablesTable,
                                      IAllCurvesCallback model, SequentialDataGridSorterLight sorterOrder, bool useAllCurves, List<string> formulaVariableNames)
            : base(name, formula, unit, variablesTable, formulaVariableNames)
        {
            _model = model;
            Entity.UseAllCurves = useAllCurves;
            SorterOrder = sorterOrder;
            Init();
        }

        public PlotFormulaPointSource(FormulaPointSourceEntity entity, IAllCurvesCallback model, Dictionary<string, ICurvePointSource> variablesTable,
                                      SequentialDataGridSorterLight sorterOrder)
            : base(entity, variablesTable)
        {
            _model = model;
            SorterOrder = sorterOrder;
            Init();
        }

        private void Init()
        {
            _allCurves = null;
            _curveDependance = new Dictionary<ICurveModel, List<ICurveModel>>();
            _curveDataMapping = new Dictionary<ICurveModel, object>();
        }

        public void UpdateAfterBoundariesChanged(BoundaryColumnType type)
        {
            // A refresh is needed only when the formula reads other rows and the sort order uses
            // either a boundary column of a matching type or any formula column at all.
            if (IsFormulaDependentOnOtherRows() && SorterOrder.SortOrder.Any(s => (s.Source is BoundaryValuesSource && BoundaryColumnTypeCheck(((BoundaryValuesSource) s.Source).BoundaryColumnType, type)) || s.Source is FormulaPointSource ))
            {
                UpdateAllRows();
            }
        }

        /// <summary>
        /// The ranking name and ranking value types count as one group, so a change to either
        /// triggers a recompute for both.
        /// </summary>
        private static bool BoundaryColumnTypeCheck(BoundaryColumnType currentType, BoundaryColumnType updatedType)
        {
            if (currentType == updatedType)
            {
                return true;
            }
            if (currentType == BoundaryColumnType.Ranking || currentType == BoundaryColumnType.RankingValue)
            {
                if (updatedType == BoundaryColumnType.Ranking || updatedType == BoundaryColumnType.RankingValue)
                {
                    return true;
                }    
            }
            return false;
        }
        

        private String GetCalculateInsideParameter(ICurveModel curve)
        {
            if (_model.UseChannelForCalculateInside())
            {
                return curve.FlowChannelAsString;
            }
            return curve.CurveOrigin.FlowCell.ToDisplayName();
        }

        public override string GetCalculateInsideParameterName()
        {
            return GetCalculateInsideParameterName(_model);
        }

        public static string GetCalculateInsideParameterName(IAllCurvesCallback callback)
        {
            if (callback.UseChannelForCalculateInside())
            {
                return "Calculate within channel";
            }
            return "Calculate within flow cell";
        }

        public List<ICurveModel> GetAllCurvesThatDependOn(IReadOnlyCollection<ICurveModel> curvesOfInterest)
        {
            var result = new List<ICurveModel>();
            try
            {
                foreach (var curveOfInterest in curvesOfInterest)
                {
                    foreach (var curve in _allCurves)
                    {
                        // A curve is collected if it is the curve of interest itself or if its
                        // recorded dependencies include a curve with the same key; keys are
                        // compared rather than references.
                        if (curve.CurveKey.Equals(curveOfInterest.CurveKey) || _curveDependance[curve].Any(c => c.CurveKey.Equals(curveOfInterest.CurveKey)))
                        {
                           result.Add(curve); 
                        }
                    }
                }
                // Curves that match several curves of interest are added more than once, hence the
                // Distinct.
                return result.Distinct().ToList();
            }
            catch (Exception)
            {
               
            }

            // Reached only when an exception was swallowed, for example a curve missing from the
            // dependency map, so the partial list may contain duplicates.
            return result;
        }

        public bool IsFormulaDependentOnOtherRows()
        {
            var worker = new PlotFormulaCalculator(Formula, VariablesTable, _allCurves);
            return worker.IsFormulaDependentOnOtherRows();
        }


        public override bool IsDependentOnColumns(List<ICurvePointSource> columns)
        {
            // Columns of the variable table always count; when the formula reads other rows, the
            // sort order's source columns are added too.
            var sourcesToTest = VariablesTable.Values.ToList();
            if (IsFormulaDependentOnOtherRows())
            {
                sourcesToTest.AddRange(SorterOrder.SortOrder.Select(s=>s.Source).ToList());
            }
            // Contains uses each column's Equals, so a value-equal column matches, not just the
            // same instance.
            return sourcesToTest.Any(columns.Contains);
        }
        
        private void UpdateRows(List<ICurveModel> rows)
        {
            if (rows == null)
            {
                return;
            }
            var worker = new PlotFormulaCalculator(Formula, VariablesTable, rows);
            // merge with dependency list such that the column updates will allow for up to 1 level of dependency (if the current column is dependent on a formula column).
            _curveDependance = _curveDependance.Union(worker.GetRowDependencies).ToDictionary(pair => pair.Key, pair => pair.Value);

            foreach (var curve in rows)
            {
                _curveDataMapping[curve] = worker.ValueFor(curve);
            }
        }
        protected override bool AnyDependentCurveExcluded(ICurveModel curve)
        {
            if(curve.Markers.Excluded)
            {
                return true;
            }

            // Curves without a dependency entry, or with a null list, depend only on their own
            // exclusion marker.
            if (_curveDependance != null && _curveDependance.ContainsKey(curve)
                && _curveDependance[curve] != null)
            {
                return _curveDependance[curve].Any(c => c.Markers.Excluded);
            }

            return false;
        }

       
        public override Object ValueFor(ICurveModel curve)
        {
            // if there is no cache update the whole thing.
            if (_allCurves == null || _allCurves.Count == 0)
            {
                // An empty or missing curve list is treated as no cache and triggers a full
                // refresh first.
                UpdateAllRows();
            }
            // if we have the curve and it has dependancies then use the cache. 
            if (curve != null && _allCurves != null && _allCurves.Count > 0)
            {
                // Exclusion is checked before the cache, so a stored value is hidden while the
                // curve, or a curve it depends on, is excluded.
                if (AnyDependentCurveExcluded(curve))
                {
                    return null;
                }
                if (_curveDataMapping.ContainsKey(curve))
                {
                    return _curveDataMapping[curve];
                }    
            }

            // a curve does not exsist inside the system before we process a model.
            var worker = new PlotFormulaCalculator(Formula, VariablesTable, _allCurves);
            // Fallback for a curve absent from the cache, or for any call while the curve list is
            // still empty: the value is computed on the spot and not stored.
            return worker.ValueFor(curve);
        }

        public void UpdateSortOrderAndCurves(SequentialDataGridSorterLight sortOrder)
        {
            // The new sorter is stored before refreshing so that the refresh sees it.
            SorterOrder = sortOrder;
            UpdateCurves();
        }

        public override void UpdateAfterExcludeOrMarkersChanged(GeneralVariableType type)
        { 
            if (IsFormulaDependentOnOtherRows())
            {
                UpdateAllRows();
            }
        }

        public override void UpdateCurves()
        {
            UpdateAllRows();
        }

        public static bool AddExtraInfoToVariableTable(Dictionary<string, ICurvePointSource> columnAliasTable)
        {
            // Aliases are added only to a non-empty table, existing aliases are left as they are,
            // and the method returns true in every case.
            if (columnAliasTable.Values.Count > 0)
            {
                if (!columnAliasTable.ContainsKey("O"))
                {
                    columnAliasTable.Add("O", new GeneralVariableSource(GeneralVariableType.CycleId));
                }

                if (!columnAliasTable.ContainsKey("OS"))
                {
                    columnAliasTable.Add("OS", new GeneralVariableSource(GeneralVariableType.CycleId));
                }
            }
            return true;
        }
    }
}
