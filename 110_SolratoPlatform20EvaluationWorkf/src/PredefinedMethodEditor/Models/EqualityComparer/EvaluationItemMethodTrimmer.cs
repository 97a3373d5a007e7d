/*
 * Prepares an evaluation item template model for comparison by changing it in place and returning
 * the same instance. It clears the Id to Guid.Empty, then, for the five supported template types,
 * drops curve filter sections with no included items, keeps only included items in the remaining
 * sections, collapses them, and keeps only included grouping choices. Any other type throws
 * ArgumentException. Each supported model's curve filter and grouping must be non-null.
 */
using System;
using System.Linq;
using Solrato.Platform20.Evaluation.ConcentrationBusiness.Template;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Template;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Template;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Template;
using Solrato.Platform20.Evaluation.EvaluationManagement.Item;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings.Template;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.Template;
using Solrato.Platform20.Evaluation.SensorgramBusiness.Models.Template;

namespace Solrato.Platform20.Evaluation.Workflow.PredefinedMethodEditor.Models.EqualityComparer
{
    public static class EvaluationItemMethodTrimmer
    {
        public static EvaluationItemBaseTemplateModel TrimEvaluationItemForForComparison(
            EvaluationItemBaseTemplateModel evalItemMethodModel)
        {
            // The Id is cleared before the type checks, so even an unsupported item has its Id
            // reset before the exception is thrown.
            ResetItemId(evalItemMethodModel);

            if (evalItemMethodModel is SensorgramTemplateModel sensorgram)
                return TrimSensorgram(sensorgram);
            if (evalItemMethodModel is KineticsAffinityTemplateModel kineticsAffinity)
                return TrimKineticsAffinity(kineticsAffinity);
            if (evalItemMethodModel is PlotTemplateModel plot)
                return TrimPlot(plot);
            if (evalItemMethodModel is ConcentrationTemplateModel concentration)
                return TrimConcentration(concentration);
            if (evalItemMethodModel is EpitopeBinningTemplateModel epitopeBinning)
                return TrimEpitopeBinning(epitopeBinning);
            // Reached only when the model matches none of the five types above.
            throw new ArgumentException("Evaluation item method model type not supported.", nameof(evalItemMethodModel));
        }

        private static void ResetItemId(EvaluationItemBaseTemplateModel evalItemMethodModel)
        {
            evalItemMethodModel.Id = Guid.Empty;
        }

        private static SensorgramTemplateModel TrimSensorgram(SensorgramTemplateModel sensorgram)
        {
            TrimCurveFilter(sensorgram.CurveFilterModel);
            TrimGrouping(sensorgram.GroupingModel);
            return sensorgram;
        }

        private static KineticsAffinityTemplateModel TrimKineticsAffinity(KineticsAffinityTemplateModel kineticsAffinity)
        {
            TrimCurveFilter(kineticsAffinity.CurveFilter);
            TrimGrouping(kineticsAffinity.Grouping);
            return kineticsAffinity;
        }

        private static PlotTemplateModel TrimPlot(PlotTemplateModel plot)
        {
            TrimCurveFilter(plot.CurveFilterModel);
            TrimGrouping(plot.GroupingModel);
            return plot;
        }

        private static ConcentrationTemplateModel TrimConcentration(ConcentrationTemplateModel concentration)
        {
            TrimCurveFilter(concentration.CurveFilter);
            TrimGrouping(concentration.Grouping);
            return concentration;
        }

        private static EpitopeBinningTemplateModel TrimEpitopeBinning(EpitopeBinningTemplateModel epitopeBinning)
        {
            TrimCurveFilter(epitopeBinning.CurveFilter);
            TrimGrouping(epitopeBinning.GroupingModel);
            return epitopeBinning;
        }

        private static void TrimCurveFilter(CurveFilterTemplateModel curveFilter)
        {
            // A section is kept if any of its items is included: sections A {included, excluded}
            // and B {excluded, excluded} leave only A, which the loop then trims to its one
            // included item.
            curveFilter.FilterSections = curveFilter.FilterSections
                .Where(s => s.FilterSectionItems.Any(i => i.IsIncluded)).ToList();
            foreach (var filterSection in curveFilter.FilterSections)
            {
                TrimCurveFilterSection(filterSection);
            }
        }

        private static void TrimCurveFilterSection(CurveFilterSectionTemplateModel curveFilterSection)
        {
            curveFilterSection.FilterSectionItems = curveFilterSection.FilterSectionItems.Where(i => i.IsIncluded).ToList();
            // Collapsing every section makes sections that differ only in expansion state trim to
            // the same value.
            curveFilterSection.IsExpanded = false;
        }

        private static void TrimGrouping(GroupingTemplateModel grouping)
        {
            // Only included grouping choices remain, in their original order.
            grouping.GroupingChoices = grouping.GroupingChoices.Where(g => g.IsIncluded).ToList();
        }
    }
}
