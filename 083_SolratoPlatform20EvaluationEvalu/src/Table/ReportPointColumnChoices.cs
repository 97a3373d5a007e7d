/*
 * Column choices for report points, one per response kind: absolute, relative and slope. Each
 * choice is named after the report point. It yields a new column only when no root column already
 * has a report-point source for the same key with the matching response type, so one point can
 * appear once per kind. Headings use the report point name as the major heading and the response
 * type, optionally with its unit, as the minor heading. ColumnChoice underneath supplies the name
 * and change notification.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePointSource;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Table
{
    public class ColumnChoice : PropertyChangedNotifier
    {
        public string Name { get; private set; }
        /// <summary>
        /// With an internal constructor, only code in this assembly can create or directly derive
        /// from this class.
        /// </summary>
        internal ColumnChoice(string name)
        {
            Name = name;
        }
    }

    public class AbsoluteReportPointColumnChoice : TableColumnChoice
    {
        private readonly ReportPointDataModelKey _reportPoint;

        public AbsoluteReportPointColumnChoice(ReportPointDataModelKey reportPoint) : base(reportPoint.Name)
        {
            _reportPoint = reportPoint;
        }

        public override IEnumerable<CurvePointSourceTableColumnViewModel> CreateColumnsToAdd(IList<CurvePointSourceTableColumnViewModel> targetRoots)
        {
            // An existing relative or slope column for the same report point does not block the
            // absolute one. Two null keys compare as equal here.
            if (targetRoots.Select(r => r.PointSource).Where(c => c is ReportPointSource).Cast<ReportPointSource>().Any(c => Equals(c.ReportPoint, _reportPoint) && c.ResponseType == Common.ResponseType.AbsoluteResponse))
            {
                yield break;
            }
            // Each created column gets its own display-name instance.
            yield return new CurvePointSourceTableColumnViewModel(new AbsoluteReportPointSource(_reportPoint), new ReportPointSourceDisplayNames());
        }
    }

    public class RelativeReportPointColumnChoice : TableColumnChoice
    {
        private readonly ReportPointDataModelKey _reportPoint;

        public RelativeReportPointColumnChoice(ReportPointDataModelKey reportPoint) : base(reportPoint.Name)
        {
            _reportPoint = reportPoint;
        }

        public override IEnumerable<CurvePointSourceTableColumnViewModel> CreateColumnsToAdd(IList<CurvePointSourceTableColumnViewModel> targetRoots)
        {
            // Same duplicate check as the absolute choice, but matching the relative response
            // type.
            if (targetRoots.Select(r => r.PointSource).Where(c => c is ReportPointSource).Cast<ReportPointSource>().Any(c => Equals(c.ReportPoint, _reportPoint) && c.ResponseType == Common.ResponseType.RelativeResponse))
            {
                yield break;
            }
            yield return new CurvePointSourceTableColumnViewModel(new RelativeReportPointSource(_reportPoint), new ReportPointSourceDisplayNames());
        }
    }

    public class SlopeReportPointColumnChoice : TableColumnChoice
    {
        private readonly ReportPointDataModelKey _reportPoint;

        public SlopeReportPointColumnChoice(ReportPointDataModelKey reportPoint) : base(reportPoint.Name)
        {
            _reportPoint = reportPoint;
        }

        public override IEnumerable<CurvePointSourceTableColumnViewModel> CreateColumnsToAdd(IList<CurvePointSourceTableColumnViewModel> targetRoots)
        {
            // Only the slope response type blocks this choice.
            if (targetRoots.Select(r => r.PointSource).Where(c => c is ReportPointSource).Cast<ReportPointSource>().Any(c => Equals(c.ReportPoint, _reportPoint) && c.ResponseType == Common.ResponseType.Slope))
            {
                yield break;
            }
            yield return new CurvePointSourceTableColumnViewModel(new SlopeReportPointSource(_reportPoint), new ReportPointSourceDisplayNames());
        }
    }

    public class ReportPointSourceDisplayNames : ICurvePointSourceDisplayNames
    {
        /// <summary>
        /// Sources that are not report-point sources get empty headings, here and in the minor
        /// heading.
        /// </summary>
        public string FindMajorColumnHeading(ICurvePointSource pointSource)
        {
            var reportPointSource = pointSource as ReportPointSource;
            if (reportPointSource != null)
            {
                return reportPointSource.ReportPoint.Name;
            }
            return "";
        }

        public string FindMinorColumnHeading(ICurvePointSource pointSource)
        {
            return FindMinorColumnHeading(pointSource, true);
        }

        /// <summary>
        /// When appendUnit is false, the unit is dropped, leaving only the response type's display
        /// name.
        /// </summary>
        public string FindMinorColumnHeading(ICurvePointSource pointSource, bool appendUnit)
        {
            var reportPointSource = pointSource as ReportPointSource;
            if (reportPointSource != null)
            {
                return Common.EnumDisplayNames.ToDisplayName(reportPointSource.ResponseType) + (appendUnit ? UnitString(reportPointSource.ResponseType) : "");
            }
            return "";
        }

        private static string UnitString(Common.ResponseType responseType)
        {
            // When the response type's unit display name is null or empty, no suffix is added;
            // otherwise the unit is wrapped as " (unit)".
            var resource = Common.EnumDisplayNames.ToUnitDisplayName(responseType);
            if (string.IsNullOrEmpty(resource))
            {
                return string.Empty;
            }
            return " (" + resource + ")";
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
