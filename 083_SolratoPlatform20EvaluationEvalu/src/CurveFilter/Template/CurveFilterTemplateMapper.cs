/*
 * Converts a whole curve filter between the stored entity and the template model. Reading keeps
 * only sections whose type is in FilterTypesMapped and that have more than one item, while writing
 * maps every section the model holds. Both public methods throw ArgumentNullException for a null
 * argument.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveFilter;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Template
{
    public static class CurveFilterTemplateMapper
    {
        public static CurveFilterTemplateModel MapToModel(CurveFilterEntity entity)
        {
            if (entity == null)
            {
                throw new ArgumentNullException("entity");
            }

            return new CurveFilterTemplateModel
            {
                FilterSections = MapToModel(entity.FilterSectionEntities),
            };
        }

        public static CurveFilterEntity MapToEntity(CurveFilterTemplateModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }

            return new CurveFilterEntity
            {
                FilterSectionEntities = model.FilterSections.Select(CurveFilterSectionTemplateMapper.MapToEntity).ToList(),
            };
        }

        private static IEnumerable<CurveFilterSectionTemplateModel> MapToModel(IEnumerable<CurveFilterSectionEntity> entities)
        {
            // A section with exactly one item fails the Count > 1 test and is dropped; a section
            // with two items of a mapped type is kept.
            return entities
                .Where(f => CurveFilterTemplateTypes.FilterTypesMapped.Contains(f.CurveFilterSectionType) && f.FilterSectionItems.Count > 1)
                .Select(CurveFilterSectionTemplateMapper.MapToModel);
        }
    }
}
