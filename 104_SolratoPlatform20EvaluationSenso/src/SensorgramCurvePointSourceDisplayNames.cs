/*
 * Supplies table column headings, tooltips and variable descriptions for curve point sources. For
 * each source it chooses between subtracted-curve naming and the common table naming, and it adds
 * the configured concentration unit to the minor heading of concentration inject variables.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.ColumnCalculator.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePointSource;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table;

namespace Solrato.Platform20.Evaluation.SensorgramPresentation.ViewModels
{
    public sealed class SensorgramCurvePointSourceDisplayNames : ICurvePointSourceDisplayNames
    {
        /// <summary>
        /// Static and shared by every instance. It is used for each source that is not a
        /// subtraction source, and is built with an empty formula sort order provider.
        /// </summary>
        private static readonly ICurvePointSourceDisplayNames CommonDisplayNames = new TablePointSourceDisplayName(new EmptyFormulaSortOrderInfoProvider());
        private readonly string _concentrationUnit;

        public SensorgramCurvePointSourceDisplayNames(string concentrationUnit)
        {
            _concentrationUnit = concentrationUnit;
        }

        public string FindMinorColumnHeading(ICurvePointSource pointSource)
        {
            string minorColumnHeading = FindDisplayNamesToUse(pointSource).FindMinorColumnHeading(pointSource);
            // Only concentration-typed inject variables get the unit. For example, minor heading
            // "Concentration" with unit "nM" becomes "Concentration (nM)". A null unit
            // concatenates as empty and gives "Concentration ()".
            if (pointSource is InjectVariableSource injectVariableSource && InjectVariableTypes.IsConcentration(injectVariableSource.InjectVariable))
            {
                return minorColumnHeading + " (" + _concentrationUnit + ")";
            }

            return minorColumnHeading;
        }

        public string FindMajorColumnHeading(ICurvePointSource pointSource)
        {
            return FindDisplayNamesToUse(pointSource).FindMajorColumnHeading(pointSource);
        }


        string ICurvePointSourceDisplayNames.FindColumnHeadingToolTip(ICurvePointSource pointSource)
        {
            return FindDisplayNamesToUse(pointSource).FindColumnHeadingToolTip(pointSource);
        }

        private static ICurvePointSourceDisplayNames FindDisplayNamesToUse(ICurvePointSource pointSource)
        {
            // A subtraction source gets a new SubtractedCurvesPointSourceDisplayNames on every
            // call, while all other sources use the shared common names.
            if (pointSource is SubtractionCurvePointSource)
            {
                return new SubtractedCurvesPointSourceDisplayNames();
            }

            return CommonDisplayNames;
        }

        public string FindVariableDescription(ICurvePointSource pointSource)
        {
            // Joins the major and minor headings with one space, so the description also carries
            // any concentration unit added to the minor heading.
            return FindMajorColumnHeading(pointSource) + " " + FindMinorColumnHeading(pointSource);
        }
    }
}
