/*
 * Configures a column-calculator formula for plot tables that always uses row skipping. Update
 * rebuilds a light sort order from the grid sorter, and that Sorter is passed into each
 * PlotFormulaPointSource this class creates. CalculateFormulaCorrectness checks the formula
 * against all curves and caches the result, which CheckFormulaIsOk returns. Curve count, the
 * calculate-inside parameter name and whether that option is enabled all come from the all-curves
 * callback.
 */
using Solrato.Platform20.Common.Collections;
using Solrato.Platform20.Common.Resources.DataGridSorting;
using System.Collections.Generic;
using System;
using Solrato.Platform20.Evaluation.EvaluationManagement.ColumnCalculator.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePointSource;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.PlotCurvePointSource;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.PlotPresentation.Utilities;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.Tables;

namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.Table
{
    public class RowSkippingCalculationDialogModel : CurvePointSourceDialogModel
    {
        private readonly SequentialDataGridSorter _sequentialDataGridSorter;
        private readonly PlotCurvePointSourceDisplayNames _displayNames;
        private readonly IAllCurvesCallback _curvesCallback;
        /// <summary>
        /// Starts false, so CheckFormulaIsOk reports false until CalculateFormulaCorrectness has
        /// run.
        /// </summary>
        private bool _formulaOK;

        /// <summary>
        /// Null until Update runs. CreateFormulaPointSource and GetSortOrderInfo read it, so Update
        /// must come first.
        /// </summary>
        public SequentialDataGridSorterLight Sorter { get; private set; }

        public override bool UseRowSkipping
        {
            get { return true; }
        }

        public RowSkippingCalculationDialogModel(SequentialDataGridSorter sorter, IColumnCalculatorData columnCalculatorData,
            PlotCurvePointSourceDisplayNames displayNames, IAllCurvesCallback curvesCallback) : base(columnCalculatorData)
        {
            _curvesCallback = curvesCallback;
            _sequentialDataGridSorter = sorter;
            _displayNames = displayNames;
        }

        private void CreateSortOrder(SequentialDataGridSorter sorter)
        {
            var sortOrderLightCollection = new List<SortOrderLight>();
            foreach (var sortedColumn in sorter.SortOrder)
            {
                var comparer = sortedColumn.Comparer;
                var invertedComparer = comparer as InvertedComparer;
                // An inverted wrapper is unwrapped to reach the row comparer. Its source comparer
                // is then wrapped again below, so the sort direction is kept.
                var isInverted = invertedComparer != null;
                if (isInverted)
                {
                    comparer = invertedComparer.Comparer;
                }
                var columnCalculationRowComparer = comparer as ColumnCalculationRowComparer;
                // Columns without a ColumnCalculationRowComparer are dropped. Example: a grid sort
                // of A descending by a row comparer, then B by another comparer, yields one entry,
                // A, with Inverted true.
                if (columnCalculationRowComparer != null) 
                    sortOrderLightCollection.Add(new SortOrderLight
                                                     {
                                                         Inverted = isInverted,
                                                         Source = columnCalculationRowComparer.SourceComparer.Source,
                                                         Comparer = isInverted
                                                                        ? new InvertedComparer(columnCalculationRowComparer.SourceComparer)
                                                                        : columnCalculationRowComparer.SourceComparer
                                                     });
            }
            // Each Update replaces the previous sorter with a new one.
            Sorter = new SequentialDataGridSorterLight(sortOrderLightCollection);
        }

        public override Dictionary<string, ICurvePointSource> CreateVariableTable()
        {
            return FormulaPointSource.CreateVariableTable(Formula, ColumnAliasTable, PlotFormulaPointSource.AddExtraInfoToVariableTable);
        }

        public override FormulaPointSource CreateFormulaPointSource(string caption, Dictionary<string, ICurvePointSource> variableTable,
            List<string> formulaVariableNames)
        {
            return new PlotFormulaPointSource(caption, Formula, Unit, variableTable,
                                              _curvesCallback, Sorter, UseAllCurves, formulaVariableNames);
        }

        protected override void CalculateFormulaCorrectness()
        {
            try
            {
                var variableTable = CreateVariableTable();
                // Validity is checked against every curve from the callback, whatever
                // CalculateInsideChannel is set to.
                var formulaCalculator = new PlotFormulaCalculator(Formula, variableTable, _curvesCallback.GetAllCurves());
                _formulaOK = formulaCalculator.IsFormulaOK();
            }
            catch (Exception)
            {
                // Any exception while building the variable table or checking the formula marks it
                // as not OK instead of propagating.
                _formulaOK = false;
            }
        }

        public override bool CalculateInsideChannel { get; set; }

        public override bool CheckFormulaIsOk()
        {
            return _formulaOK;
        }

        public override int NoOfCurves
        {
            get { return _curvesCallback.GetAllCurves().Count; }
        }

        public override string CalculateInsideContent
        {
            get
            {
                return PlotFormulaPointSource.GetCalculateInsideParameterName(_curvesCallback);
            }
        }

        public override bool IsCalculateInsideChannelEnabled
        {
            get { return _curvesCallback.AnyVariationInCalculateInsideParameters(); }
        }

        private bool UseAllCurves
        {
            get
            {
                // UseRowSkipping is always true here, so this reduces to !CalculateInsideChannel:
                // all curves are used unless the calculation runs inside the channel.
                return !CalculateInsideChannel || !UseRowSkipping;
            }
        }

        public override string GetSortOrderInfo()
        {
            var formulaSortOrderInfoProvider = new PlotFormulaSortOrderInfoProvider(_displayNames);
            return formulaSortOrderInfoProvider.GetSortOrderInfo(Sorter.SortOrder);
        }

        public override void Update()
        {
            base.Update();
            // The base update runs first, then the sort order is rebuilt from the grid's current
            // sorting.
            CreateSortOrder(_sequentialDataGridSorter);
        }
    }
}
