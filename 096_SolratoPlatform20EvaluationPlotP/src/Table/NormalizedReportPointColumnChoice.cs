/*
 * Offers the normalized curve analysis column to a plot table, at most once. The choice holds one
 * NormalizedCurveAnalysisSource and takes its label from the display names' major column heading
 * for that source. Any column it creates gets that same source instance.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePointSource;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.PlotCurvePointSource;

namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.Table
{
    internal class NormalizedReportPointColumnChoice : TableColumnChoice
    {
        #region Fields
        private readonly NormalizedCurveAnalysisSource _model;
        private readonly ICurvePointSourceDisplayNames _displayNames;
        #endregion

        #region Construction
        internal NormalizedReportPointColumnChoice(NormalizedCurveAnalysisSource model, ICurvePointSourceDisplayNames displayNames)
            : base(displayNames.FindMajorColumnHeading(model))
        {
            _model = model;
            _displayNames = displayNames;
        }
        #endregion

        #region Base class override
        public override IEnumerable<CurvePointSourceTableColumnViewModel> CreateColumnsToAdd(IList<CurvePointSourceTableColumnViewModel> targetRoots)
        {
            // Any normalized source already among the root columns, whichever instance it is,
            // suppresses the new column, so this choice never adds a second normalized column.
            if (targetRoots.Select(r => r.PointSource)
                .Where(c => c is NormalizedCurveAnalysisSource)
                .Cast<NormalizedCurveAnalysisSource>().Any())
            {
                yield break;
            }

            yield return new CurvePointSourceTableColumnViewModel(_model, _displayNames);
        }
        #endregion
    }
}
