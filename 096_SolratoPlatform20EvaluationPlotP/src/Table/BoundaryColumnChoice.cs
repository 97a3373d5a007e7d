/*
 * Offers a boundary-values column of one boundary column type to a plot table. CreateColumnsToAdd
 * inspects the table's current root columns and yields one new column unless a column of that
 * boundary type is already present. The new column is backed by a BoundaryValuesSource built from
 * the stored boundary type, boundaries settings and left-axis value provider.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePointSource;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.CutoffRanking;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.PlotCurvePointSource;

namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.Table
{
    internal class BoundaryColumnChoice : TableColumnChoice
    {
        #region Fields
        private readonly BoundaryColumnType _boundaryColumnType;
        private readonly BoundariesSettings _model;
        private readonly ICurrentLeftAxisValues _dataSource;
        private readonly ICurvePointSourceDisplayNames _displayNames;
        #endregion

        #region Construction
        /// <summary>
        /// The label shown for this choice is the display name of the boundary column type.
        /// </summary>
        internal BoundaryColumnChoice(BoundaryColumnType boundaryColumnType, BoundariesSettings model, ICurrentLeftAxisValues dataSource, ICurvePointSourceDisplayNames displayNames)
            : base(EnumDisplayNames.ToDisplayName(boundaryColumnType))
        {
            _boundaryColumnType = boundaryColumnType;
            _model = model;
            _dataSource = dataSource;
            _displayNames = displayNames;
        }
        #endregion

        #region Base class override
        public override IEnumerable<CurvePointSourceTableColumnViewModel> CreateColumnsToAdd(IList<CurvePointSourceTableColumnViewModel> targetRoots)
        {
            // Only the boundary type is compared, so an existing column of the same type blocks a
            // new one even if it was made with other settings or another data source. The check is
            // deferred until the result is enumerated.
            if (targetRoots
                .Select(r => r.PointSource)
                .Where(c => c is BoundaryValuesSource)
                .Cast<BoundaryValuesSource>()
                .Any(c => Equals(c.BoundaryColumnType, _boundaryColumnType)))
            {
                yield break;
            }

            yield return new CurvePointSourceTableColumnViewModel(new BoundaryValuesSource(_boundaryColumnType, _model, _dataSource), _displayNames);
        }
        #endregion
    }
}
