/*
 * Wraps one table column for the dynamic data grid. It holds the column model, exposes the
 * column's headings and tooltip, builds a cell for each row and orders rows by comparing those
 * cells.
 */
using System;
using System.Collections;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.Resources.Components.DynamicDataGrid;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table.ViewModels;

namespace Solrato.Platform20.Evaluation.ConcentrationPresentation.ViewModels.Table
{
    public class ConcentrationColumnViewModel : PropertyChangedNotifier, IDynamicColumnViewModel, IComparer
    {
        private readonly CellValueExtractor _cellValue;
        private readonly ICurvePointSourceDisplayNames _displayNames;

        public CurveSourceColumnModel Model { get; }
        public string MajorHeadingText { get; }
        public bool IsMajorHeadingVisible => true;

        /// <summary>
        /// Minor heading and tooltip are looked up on each read, while the major heading is fixed
        /// in the constructor, so UpdateAllProperties is what lets a bound grid pick up new
        /// normalization or slope headings.
        /// </summary>
        public string MinorHeadingText => _displayNames.FindMinorColumnHeading(Model.Source);
        public string ToolTip => _displayNames.FindColumnHeadingToolTip(Model.Source);
        

        public string Name => string.IsNullOrEmpty(MajorHeadingText) ? MinorHeadingText : MajorHeadingText + " " + MinorHeadingText;
        public void UpdateAllProperties()
        {
            RaiseAllPropertiesChanged();
        }

        public ConcentrationColumnViewModel(CurveSourceColumnModel model, ICurvePointSourceDisplayNames displayNames)
        {
            _displayNames = displayNames;
            Model = model;
            var source = model.Source;
            MajorHeadingText = displayNames.FindMajorColumnHeading(source);
            // Each call builds a new cell view model from the row's curve, so cells are not cached
            // between CellFor or Compare calls.
            _cellValue = row => new DynamicTableCellViewModel(row.Point.Curve, ConcentrationColumnDisplayNames.FindFormatter(source), 
                                                              model.IsNumeric, model.CellValueProvider);
                
        }

        public IMappedValueContainer CellFor(ConcentrationRowViewModel row)
        {
            return _cellValue(row);
        }

        public int Compare(object x, object y)
        {
            // Both arguments must be ConcentrationRowViewModel instances; any other type throws
            // InvalidCastException, and null passes the cast but then fails when the delegate
            // reads row.Point.
            var a = _cellValue((ConcentrationRowViewModel) x);
            var b = _cellValue((ConcentrationRowViewModel) y);
            return a.CompareTo(b);
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
