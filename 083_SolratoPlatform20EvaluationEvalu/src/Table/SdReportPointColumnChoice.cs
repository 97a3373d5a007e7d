/*
 * Offers a table column for the Sd response of one report point, named after that report point.
 * CreateColumnsToAdd yields one new column built on an SdReportPointSource, or yields nothing when
 * the target columns already hold that column.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePointSource;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Table
{
  public class SdReportPointColumnChoice : TableColumnChoice
  {
    private readonly ReportPointDataModelKey _reportPoint;

    public SdReportPointColumnChoice(ReportPointDataModelKey reportPoint) : base(reportPoint.Name)
    {
      _reportPoint = reportPoint;
    }

    public override IEnumerable<CurvePointSourceTableColumnViewModel> CreateColumnsToAdd(IList<CurvePointSourceTableColumnViewModel> targetRoots)
    {
      IEnumerable<ReportPointSource> sources = targetRoots
        .Select(r => r.PointSource)
        .Where(c => c is ReportPointSource)
        .Cast<ReportPointSource>();

      // Columns whose point source is not a ReportPointSource, or has another response type such
      // as Lrsd, do not block the new column.
      if (sources.Any(c => Equals(c.ReportPoint, _reportPoint) && c.ResponseType == ResponseType.Sd))
      {
        yield break;
      }

      yield return new CurvePointSourceTableColumnViewModel(new SdReportPointSource(_reportPoint), new ReportPointSourceDisplayNames());
    }
  }
}
