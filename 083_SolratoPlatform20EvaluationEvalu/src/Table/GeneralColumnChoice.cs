/*
 * Offers a general curve variable, such as temperature, as a table column choice named after the
 * variable's display name. A new column is yielded only when none of the current root columns
 * already shows the same variable. Each new column gets its own display-name provider, which
 * leaves the major heading empty and builds the minor heading from the variable name plus a unit.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePointSource;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Table
{
    public class GeneralColumnChoice : TableColumnChoice
    {
        private readonly GeneralVariableType _columnType;

        public GeneralColumnChoice(GeneralVariableType columnType) : base(EnumDisplayNames.ToDisplayName(columnType))
        {
            _columnType = columnType;
        }

        public override IEnumerable<CurvePointSourceTableColumnViewModel> CreateColumnsToAdd(IList<CurvePointSourceTableColumnViewModel> targetRoots)
        {
            // Because this is an iterator, the check runs only when the result is enumerated,
            // against whatever roots the list holds at that moment.
            if (targetRoots.Select(r => r.PointSource).Where(c => c is GeneralVariableSource).Cast<GeneralVariableSource>().Any(c => c.ColumnType == _columnType))
            {
                yield break;
            }
            yield return new CurvePointSourceTableColumnViewModel(new GeneralVariableSource(_columnType), new GeneralCurvePointSourceDisplayNames());
        }
    }

    public class GeneralCurvePointSourceDisplayNames : ICurvePointSourceDisplayNames
    {
        public string FindMajorColumnHeading(ICurvePointSource pointSource)
        {
            return "";
        }

        public string FindMinorColumnHeading(ICurvePointSource pointSource)
        {
            // Sources that are not general-variable sources get an empty minor heading.
            var generalVariableSource = pointSource as GeneralVariableSource;
            if (generalVariableSource != null)
            {
                // For Temperature the heading is its display name followed by " (°C)"; variables
                // not listed in UnitString get no suffix.
                return EnumDisplayNames.ToDisplayName(generalVariableSource.ColumnType) + UnitString(generalVariableSource.ColumnType);
            }
            return "";
        }

        private static string UnitString(GeneralVariableType columnType)
        {
            switch (columnType)
            {
                case GeneralVariableType.Temperature:
                    return " (°C)";
                case GeneralVariableType.ImmobilizedLigandLevel:
                    return " (RU)";
                case GeneralVariableType.ImmobilizedLigandMolecularWeight:
                    return " (Da)";
                default:
                    return "";
            }
        }

        public string FindColumnHeadingToolTip(ICurvePointSource pointSource)
        {
            // General columns have no tooltip.
            return null;
        }

        public string FindVariableDescription(ICurvePointSource pointSource)
        {
            return string.Empty;
        }
    }
}
