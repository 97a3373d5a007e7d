/*
 * Turns curve point sources into the texts and cell formatters the epitope binning table shows.
 * Minor headings come from a fixed map keyed on the exact source type. Types not in the map fall
 * back to the shared table display names, with a concentration unit appended for concentration
 * injection variables. Major headings and tool tips always come from the shared provider. Cell
 * formatters are static and wrap the shared display value lookup so that a null cell value becomes
 * an empty string.
 */
using System;
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models.Table.CurvePointSources;
using Solrato.Platform20.Evaluation.EvaluationManagement.ColumnCalculator.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePointSource;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table.ViewModels;
using CellFormatter = Solrato.Platform20.Evaluation.EvaluationManagement.Table.ViewModels.CellFormatter;

namespace Solrato.Platform20.Evaluation.EpitopeBinningPresentation.ViewModel.Table
{
    /// <summary>
    /// Synchronous interface providing control text and table value display support.
    /// </summary>
    public sealed class EpitopeBinningColumnDisplayNames : ICurvePointSourceDisplayNames
    {
        /// <summary>
        /// A single instance shared by all columns, used for major headings, tool tips, and the
        /// minor headings of types not listed in Headings.
        /// </summary>
        private static readonly ICurvePointSourceDisplayNames PointSourceDisplayName =
            new TablePointSourceDisplayName(new EmptyFormulaSortOrderInfoProvider());
        /// <summary>
        /// Keys are matched against the runtime type. A subclass of a listed type is therefore not
        /// found here and falls back to the shared heading.
        /// </summary>
        private static readonly IDictionary<Type, string> Headings = new Dictionary<Type, string>
        {
            // Epitope Binning types
            {typeof (PrimaryAntibodySource), "First antibody"},
            {typeof (SecondaryAntibodySource), "Second antibody"},
            {typeof (PrimaryAntibodyNumberSource), "First antibody #"},
            {typeof (SecondaryAntibodyNumberSource), "Second antibody #"},
            {typeof (AntigenSource), "Antigen"},
            {typeof (ResponseSelectedRangeSource), "Response selected range"},
            {typeof (BlockingClassSource), "Interaction type"},
            {typeof (BinNumberPrimaryAntibodySource), "Bin no; First antibody"},
            {typeof (BinNumberSecondaryAntibodySource), "Bin no; Second antibody"},
            {typeof (SubtractionCurvePointSource), "Subtracted curves"},
            {typeof (MolarRatioAgVsAb1Source), "Molar ratio Ag/1st_Ab"},
            {typeof (MolarRatioAb1VsAgSource), "Molar ratio 1st_Ab/Ag"},
            {typeof (MolarRatioAb2VsAgSource), "Molar ratio 2nd_Ab/Ag"},
            {typeof (MolarRatioAb2VsAb1Source), "Molar ratio 2nd_Ab/1st_Ab"},
            {typeof (EmptyStringSource), "None"},
        };

        private readonly string _concentrationUnit;

        public EpitopeBinningColumnDisplayNames(string concentrationUnit)
        {
            _concentrationUnit = concentrationUnit;
        }

        string ICurvePointSourceDisplayNames.FindColumnHeadingToolTip(ICurvePointSource source)
        {
            return PointSourceDisplayName.FindColumnHeadingToolTip(source);
        }

        public string FindMajorColumnHeading(ICurvePointSource pointSource)
        {
            return PointSourceDisplayName.FindMajorColumnHeading(pointSource);
        }

        public string FindMinorColumnHeading(ICurvePointSource pointSource)
        {
            // For example, a PrimaryAntibodySource gives "First antibody" with no unit. An
            // unlisted type returns null and takes the fallback branch.
            string headingText = FindEpitopeBinningMinorColumnHeading(pointSource.GetType());
            if (string.IsNullOrEmpty(headingText))
            {
                // Only this branch can carry a unit. For example, a concentration injection source
                // with unit "nM" gives the shared heading followed by " (nM)".
                return PointSourceDisplayName.FindMinorColumnHeading(pointSource) +
                       ConcentrationUnit(pointSource, _concentrationUnit);
            }
            return headingText;
        }

        public static string FindEpitopeBinningMinorColumnHeading(Type sourceType)
        {
            string headingText;
            return Headings.TryGetValue(sourceType, out headingText) ? headingText : null;
        }

        static string ConcentrationUnit(ICurvePointSource source, string concentrationUnit)
        {
            // Non-injection sources, injection variables other than concentration, and a null or
            // empty unit all give an empty suffix.
            var concentrationSource = source as InjectVariableSource;
            if (concentrationSource == null || concentrationSource.InjectVariable != InjectVariableType.Concentration)
            {
                return "";
            }
            if (string.IsNullOrEmpty(concentrationUnit))
            {
                return "";
            }
            return " (" + concentrationUnit + ")";
        }

        /// <summary>
        /// Return a formatter that never throws NullReference given null input
        /// </summary>
        public static CellFormatter FindFormatter(ICurvePointSource source)
        {
            return IgnoreNull(FindFormatterPrivate(source));
        }

        private static CellFormatter IgnoreNull(CellFormatter formatter)
        {
            // The null check runs before the inner formatter, so TableDisplayValueForSource is
            // never called with null.
            return v => v == null ? string.Empty : formatter(v);
        }

        private static CellFormatter FindFormatterPrivate(ICurvePointSource source)
        {
            // The source is captured in the closure, so the formatter always formats for the
            // column it was made for.
            return v => CurvePointSourceDisplayValues.TableDisplayValueForSource(v, source);
        }

        /// <returns> eg "Response @ end" </returns>
        public string FindVariableDescription(ICurvePointSource pointSource)
        {
            // Joins the major and minor headings with one space. If the major heading is empty,
            // the result starts with a space.
            return FindMajorColumnHeading(pointSource) + " " + FindMinorColumnHeading(pointSource);
        }
    }
}
