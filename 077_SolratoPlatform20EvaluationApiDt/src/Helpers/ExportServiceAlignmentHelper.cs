/*
 * Turns the alignment selections of a sensorgram alignments view model, or of an epitope-binning
 * alignments view model, into export alignment objects. Both Get methods follow the same path. The
 * X, Y-zero and Y-normalize selections are mapped to AlignmentType, falling back to NoAlignment
 * when a selection is null. Each align-to target is the DisplayName of the chosen detail item, or
 * an empty string when nothing is chosen. The normalization type and normalization targets are
 * cleared whenever UseYNormalization is false, while the X and Y-zero values are exported
 * regardless of that flag. The epitope variant exports separate lower and upper normalization
 * targets instead of a single one.
 */
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Converters;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Settings;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Settings.EpitopeBinning;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Settings.Sensorgram;
using Solrato.Platform20.Evaluation.EpitopeBinningPresentation.ViewModel.Sensorgram;
using Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.ViewModels.Alignments;

namespace Solrato.Platform20.Evaluation.ApiDtoCreator.ExportService.Helpers
{
    public static class ExportServiceAlignmentHelper
    {
        public static SensorgramAlignment GetSensorgramAlignment(AlignmentsViewModel alignmentsViewModel)
        {
            AlignmentType xAlignment = GetAlignmentType(alignmentsViewModel.SelectedXAlignment);
            AlignmentType yZeroAlignment = GetAlignmentType(alignmentsViewModel.SelectedYAlignmentZero);
            // The normalization flag is passed in so the exported type becomes NoAlignment when
            // normalization is off, even if a normalize selection is still present.
            AlignmentType normalizeAlignment = GetNormalizationAlignmentType(alignmentsViewModel.SelectedYAlignmentNormalize, alignmentsViewModel.UseYNormalization);

            return new SensorgramAlignment
            {
                XAxisAlignmentType = xAlignment.ToEnumData(),
                YAxisAlignmentType = yZeroAlignment.ToEnumData(),
                NormalizeAlignmentType = normalizeAlignment.ToEnumData(),                   
                UseNormalization = alignmentsViewModel.UseYNormalization,
                XAxisAlignTo = alignmentsViewModel.XAlignmentsDetailsSelectedItem == null ? string.Empty : alignmentsViewModel.XAlignmentsDetailsSelectedItem.DisplayName,
                YAxisAlignTo = alignmentsViewModel.YAlignmentsZeroDetailsSelectedItem == null ? string.Empty : alignmentsViewModel.YAlignmentsZeroDetailsSelectedItem.DisplayName,
                NormalizeAlignTo = NormalizeAlignTo(alignmentsViewModel)
            };
        }

        public static EpitopeAlignment GetEpitopeAlignment(EpitopeBinningAlignmentsViewModel alignmentsViewModel)
        {
            AlignmentType xAlignment = GetAlignmentType(alignmentsViewModel.SelectedXAlignment);
            AlignmentType yZeroAlignment = GetAlignmentType(alignmentsViewModel.SelectedYAlignmentZero);
            AlignmentType normalizeAlignment = GetNormalizationAlignmentType(alignmentsViewModel.SelectedYAlignmentNormalize, alignmentsViewModel.UseYNormalization);

            return new EpitopeAlignment
            {
                XAxisAlignmentType = xAlignment.ToEnumData(),
                YAxisAlignmentType = yZeroAlignment.ToEnumData(),
                NormalizeAlignmentType = normalizeAlignment.ToEnumData(),
                UseNormalization = alignmentsViewModel.UseYNormalization,
                XAxisAlignTo = alignmentsViewModel.XAlignmentsDetailsSelectedItem == null ? string.Empty : alignmentsViewModel.XAlignmentsDetailsSelectedItem.DisplayName,
                YAxisAlignTo = alignmentsViewModel.YAlignmentsZeroDetailsSelectedItem == null ? string.Empty : alignmentsViewModel.YAlignmentsZeroDetailsSelectedItem.DisplayName,
                NormalizeLowerAlignTo = NormalizeLowerAlignTo(alignmentsViewModel),
                NormalizeUpperAlignTo = NormalizeUpperAlignTo(alignmentsViewModel)
            };
        }

        /// <summary>
        /// Returns the normalize detail's DisplayName only when normalization is on and an item is
        /// selected. For example, UseYNormalization false with an item selected still gives an
        /// empty string.
        /// </summary>
        public static string NormalizeAlignTo(AlignmentsViewModel alignmentsViewModel)
        {
            if (alignmentsViewModel.UseYNormalization &&
                alignmentsViewModel.YAlignmentsNormalizeDetailsSelectedItem != null)
            {
                return alignmentsViewModel.YAlignmentsNormalizeDetailsSelectedItem.DisplayName;
            }

            return string.Empty;
        }

        /// <summary>
        /// The lower target reads YAlignmentsNormalizeZeroDetailsSelectedItem, while
        /// NormalizeUpperAlignTo below reads YAlignmentsNormalizeDetailsSelectedItem. Both apply
        /// the same flag and null gate.
        /// </summary>
        public static string NormalizeLowerAlignTo(EpitopeBinningAlignmentsViewModel alignmentsViewModel)
        {
            if (alignmentsViewModel.UseYNormalization &&
                alignmentsViewModel.YAlignmentsNormalizeZeroDetailsSelectedItem != null)
            {
                return alignmentsViewModel.YAlignmentsNormalizeZeroDetailsSelectedItem.DisplayName;
            }

            return string.Empty;
        }

        public static string NormalizeUpperAlignTo(EpitopeBinningAlignmentsViewModel alignmentsViewModel)
        {
            if (alignmentsViewModel.UseYNormalization &&
                alignmentsViewModel.YAlignmentsNormalizeDetailsSelectedItem != null)
            {
                return alignmentsViewModel.YAlignmentsNormalizeDetailsSelectedItem.DisplayName;
            }

            return string.Empty;
        }

        /// <summary>
        /// A null selection exports NoAlignment. Otherwise the view model's AlignmentType is mapped
        /// into the DTO AlignmentType through EnumHelper.MapByName.
        /// </summary>
        private static AlignmentType GetAlignmentType(AlignmentViewModel alignmentViewModel)
        {
            AlignmentType calculatedAlignment = AlignmentType.NoAlignment;

            if (alignmentViewModel != null)
            {
                calculatedAlignment = EnumHelper.MapByName<AlignmentType>(alignmentViewModel.AlignmentType);
            }

            return calculatedAlignment;
        }

        private static AlignmentType GetNormalizationAlignmentType(NormalizeAlignmentViewModel alignmentViewModel, bool useNormalizeAlignment)
        {
            AlignmentType calculatedAlignment = AlignmentType.NoAlignment;

            if (alignmentViewModel != null)
            {
                calculatedAlignment = EnumHelper.MapByName<AlignmentType>(alignmentViewModel.AlignmentType);
            }

            // The flag check runs after the mapping, so a disabled normalization always overrides
            // whatever type was selected.
            if (useNormalizeAlignment == false)
            {
                calculatedAlignment = AlignmentType.NoAlignment;
            }

            return calculatedAlignment;
        }
    }
}
