/*
 * Column view model for the epitope binning grid: it supplies heading texts, builds a cell for a
 * given row, and orders rows by comparing their cells. The major heading is fixed when the column
 * is created. The minor heading and tool tip are looked up again on every read, so
 * UpdateAllProperties is enough to show a renamed source. Heading visibility comes from a provider
 * passed in at construction.
 */
using System;
using System.Collections;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePointSource;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table.ViewModels;
using Solrato.Platform20.Common.Resources.Components.DynamicDataGrid;

namespace Solrato.Platform20.Evaluation.EpitopeBinningPresentation.ViewModel.Table
{
    /// <summary>
    /// Synchronous interface providing text stuff values
    /// </summary>
    public class EpitopeBinningColumnViewModel : PropertyChangedNotifier, IDynamicColumnViewModel, IComparer
    {
        private readonly CellValueExtractor _cellValue;
        private readonly EpitopeBinningHeadingVisibilityProvider _visibilityProvider;
        private readonly ICurvePointSourceDisplayNames _epitopeBinningColumnDisplayNames;

        public CurveSourceColumnModel Model { get; }
        public string MajorHeadingText { get; }
        public bool IsMajorHeadingVisible => _visibilityProvider.IsMajorHeadingVisible;
        public string MinorHeadingText => _epitopeBinningColumnDisplayNames.FindMinorColumnHeading(Model.Source);
        public string ToolTip => _epitopeBinningColumnDisplayNames.FindColumnHeadingToolTip(Model.Source);

        public void UpdateAllProperties()
        {
            RaiseAllPropertiesChanged();
        }


        /// <summary>
        /// With no major heading, the name is the minor heading alone, with no leading space.
        /// </summary>
        public string Name => string.IsNullOrEmpty(MajorHeadingText) ? MinorHeadingText : MajorHeadingText + " " + MinorHeadingText;

        public EpitopeBinningColumnViewModel(CurveSourceColumnModel model, string concentrationUnit,
            EpitopeBinningHeadingVisibilityProvider visibilityProvider)
        {
            Model = model;
            var source = model.Source;
            _epitopeBinningColumnDisplayNames = new EpitopeBinningColumnDisplayNames(concentrationUnit);
            MajorHeadingText = _epitopeBinningColumnDisplayNames.FindMajorColumnHeading(source);
            // Each call builds a new cell for the row's curve. The formatter is passed as a
            // factory bound to this column's source.
            _cellValue = row => new DynamicTableCellViewModel(row.Curve,
                () => EpitopeBinningColumnDisplayNames.FindFormatter(source), model.IsNumeric, model.CellValueProvider);
            _visibilityProvider = visibilityProvider;
        }

        public IMappedValueContainer CellFor(EpitopeBinningRowViewModel row)
        {
            return _cellValue(row);
        }

        public int Compare(object x, object y)
        {
            // Both arguments must be EpitopeBinningRowViewModel instances, otherwise the cast
            // throws. The order comes from comparing freshly built cells.
            var curvex = _cellValue((EpitopeBinningRowViewModel)x);
            var curvey = _cellValue((EpitopeBinningRowViewModel)y);
            return curvex.CompareTo(curvey);
        }

        public override string ToString()
        {
            return Name;
        }

        public void RaiseIsMajorHeadingVisibleChanged()
        {
            // The getter reads the visibility provider and raises no notice of its own, so this
            // must be raised when that provider changes.
            RaisePropertyChanged(() => IsMajorHeadingVisible);
        }
    }
}
