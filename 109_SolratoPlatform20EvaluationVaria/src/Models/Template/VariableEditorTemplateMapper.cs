/*
 * Converts between the stored variable edit entity and its template model in both directions.
 * ChipSpotTemplateMapper converts each chip spot edit. MapToModel accepts a null entity or null
 * lists and gives empty lists. MapToEntity needs a model whose lists are set.
 */
namespace Solrato.Platform20.Evaluation.VariableEditor.Models.Template
{
    using System.Linq;

    using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.VariableEdit;
    using Solrato.Platform20.Evaluation.RunPropertiesEditor.Models.Template;

    public static class VariableEditorTemplateMapper
    {
        /// <summary>
        /// Only chip spot edits whose Included flag is true are carried into the template. For
        /// example, three edits with one excluded give a model with two, and a round trip through
        /// MapToEntity returns just those two.
        /// </summary>
        public static VariableEditorTemplateModel MapToModel(VariableEditEntity entity)
        {
            return new VariableEditorTemplateModel
            {
                ShownColumns = entity?.ShownColumns?.ToList() ?? new System.Collections.Generic.List<ColumnDescriptionEntity>(),
                ChipSpotEdits = entity?.ChipSpotEdits?
                                            .Where(c => c.Included)
                                            .Select(ChipSpotTemplateMapper.MapToModel)
                                            .ToList() 
                                ?? new System.Collections.Generic.List<ChipSpotTemplateModel>(),
            };
        }

        public static VariableEditEntity MapToEntity(VariableEditorTemplateModel model)
        {
            if (model == null)
            {
                throw new System.ArgumentNullException(nameof(model));
            }
            
            // Both lists are copied with ToList, so the entity does not share list instances with
            // the model. A null ShownColumns or ChipSpotEdits on the model throws from the LINQ
            // call.
            return new VariableEditEntity
            {
                ShownColumns = model.ShownColumns.ToList(),
                ChipSpotEdits = model.ChipSpotEdits.Select(ChipSpotTemplateMapper.MapToEntity).ToList(),
            };
        }
    }
}
