/*
 * Converts result-table settings between the persisted entity and the template model in both
 * directions. Every column is translated through one shared KineticResultTableColumnMapper, and
 * sort entries keep their list order and direction. Both methods build their lists eagerly with
 * ToList, so the results hold new lists filled at mapping time.
 */
using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.ResultTable;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.ResultTable.Template
{
    internal static class ResultTableTemplateMapper
    {
        private static readonly KineticResultTableColumnMapper ColumnMapper = new KineticResultTableColumnMapper();

        /// <summary>
        /// An entity whose ChosenColumns or SortOrder is null makes Select throw.
        /// </summary>
        public static ResultTableTemplateModel MapToModel(ResultTableEntity entity)
        {
            return new ResultTableTemplateModel
            {
                ChosenColumns = entity.ChosenColumns
                    .Select(ColumnMapper.ModelRepresentation)
                    .ToList(),
                SortOrder = entity.SortOrder
                    .Select(e => new SortOrderTemplateModel
                    {
                        Column = ColumnMapper.ModelRepresentation(e.Column),
                        Descending = e.Descending
                    })
                    .ToList()
            };
        }

        public static ResultTableEntity MapToEntity(ResultTableTemplateModel model)
        {
            return new ResultTableEntity
            {
                ChosenColumns = model.ChosenColumns
                    .Select(ColumnMapper.EntityRepresentation)
                    .ToList(),
                SortOrder = model.SortOrder
                    .Select(e => new SortEntryEntity
                    {
                        Column = ColumnMapper.EntityRepresentation(e.Column),
                        Descending = e.Descending
                    })
                    .ToList()
            };
        }
    }
}
