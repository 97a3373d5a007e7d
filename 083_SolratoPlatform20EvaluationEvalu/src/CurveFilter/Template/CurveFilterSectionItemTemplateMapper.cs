/*
 * Converts single curve filter items between the stored entity and the template model. Reading
 * builds the key through a CurveFilterSectionItemModel wrapped around the entity. Writing stores
 * the key's Entity value together with the included flag.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveFilter;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Models;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Template
{
    internal class CurveFilterSectionItemTemplateMapper
    {
        public static CurveFilterSectionItemTemplateModel MapToModel(CurveFilterSectionItemEntity entity)
        {
            // The typed key and the flag are both taken from the item model rather than read
            // straight from the entity.
            var model = new CurveFilterSectionItemModel(entity);
            return new CurveFilterSectionItemTemplateModel
            {
                Key = model.Key,
                IsIncluded = model.IsIncluded,
            };
        }

        public static CurveFilterSectionItemEntity MapToEntity(CurveFilterSectionItemTemplateModel model)
        {
            return new CurveFilterSectionItemEntity()
            {
                Key = model.Key.Entity,
                IsIncluded = model.IsIncluded,
            };
        }
    }
}
