/*
 * Turns template sort orders into sort order entities for the curve analysis tables. Each entry
 * keeps its position and inversion flag, and its source column template is converted into a column
 * source entity.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Table;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table.Template;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis.TableColumns;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis.Template
{
    internal static class CurveAnalyisSortTemplateApplier
    {
        public static List<SortOrderEntity> Apply(IEnumerable<SortOrderTemplateModel> templateSortOrder)
        {
            if (templateSortOrder == null)
                throw new ArgumentNullException(nameof(templateSortOrder));

            // Produces one entity per template entry, in the same order; a null template list
            // throws.
            return templateSortOrder.Select(sort => new SortOrderEntity
            {
                Source = SourceFromTemplate(sort.Source),
                Inverted = sort.Inverted,
            }).ToList();
        }

        /// <summary>
        /// Recognizes the four PLA and EC50 result and setting column template types. For each, it
        /// builds the matching table column and takes its entity. Any other object, including null,
        /// gives null.
        /// </summary>
        public static CurveSourceEntity SourceFromTemplate(object columnTemplate)
        {
            if (columnTemplate is PlaResultColumnTemplate plaResultColumnTemplate)
                return new PlaResultTableColumn(plaResultColumnTemplate.ColumnType).Entity;

            if (columnTemplate is PlaSettingColumnTemplate plaSettingColumnTemplate)
                return new PlaSettingTableColumn(plaSettingColumnTemplate.ColumnType).Entity;

            if (columnTemplate is Ec50ResultColumnTemplate ec50ResultColumnTemplate)
                return new Ec50ResultTableColumn(ec50ResultColumnTemplate.ColumnType).Entity;

            if (columnTemplate is Ec50SettingColumnTemplate ec50SettingColumnTemplate)
                return new Ec50SettingTableColumn(ec50SettingColumnTemplate.ColumnType).Entity;
            return null;
        }
    }
}
