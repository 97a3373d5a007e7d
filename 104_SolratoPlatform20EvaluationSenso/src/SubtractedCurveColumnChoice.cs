/*
 * Offers the sensorgram table one "Subtracted curves" column, backed by a
 * SubtractionCurvePointSource and labelled through SubtractedCurvesPointSourceDisplayNames.
 * CreateColumnsToAdd is an iterator that yields that column at most once per target list.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePointSource;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table;

namespace Solrato.Platform20.Evaluation.SensorgramPresentation.ViewModels
{
    internal class SubtractionCurveColumnChoice : TableColumnChoice
    {
        public SubtractionCurveColumnChoice()
            : base("Subtracted curves")
        {
        }

        public override IEnumerable<CurvePointSourceTableColumnViewModel> CreateColumnsToAdd(
                IList<CurvePointSourceTableColumnViewModel> targetRoots)
        {
            // If any root column already uses a SubtractionCurvePointSource, nothing is yielded,
            // so a second subtracted-curves column is never added; an empty list yields the one
            // new column.
            if (targetRoots.Select(r => r.PointSource).OfType<SubtractionCurvePointSource>().Any())
            {
                yield break;
            }

            yield return new CurvePointSourceTableColumnViewModel(new SubtractionCurvePointSource(),
                new SubtractedCurvesPointSourceDisplayNames());
        }
    }

    /// <summary>
    /// The headings are fixed values that ignore the point source argument, and only the minor
    /// heading carries the column name.
    /// </summary>
    internal class SubtractedCurvesPointSourceDisplayNames : ICurvePointSourceDisplayNames
    {
        public string FindMajorColumnHeading(ICurvePointSource pointSource)
        {
            return "";
        }

        public string FindMinorColumnHeading(ICurvePointSource pointSource)
        {
            return "Subtracted curves";
        }

        public string FindColumnHeadingToolTip(ICurvePointSource pointSource)
        {
            return null;
        }

        public string FindVariableDescription(ICurvePointSource pointSource)
        {
            return string.Empty;
        }
    }
}
