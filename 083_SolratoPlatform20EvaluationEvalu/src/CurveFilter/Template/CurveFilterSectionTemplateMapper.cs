/*
 * Converts whole filter sections between the stored entity and the template model. This covers the
 * section type, the expanded flag, every item through the item mapper, and the optional injection
 * type and index. A null injection value stays null in both directions, so sections without one
 * round-trip unchanged.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveFilter;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection.Template;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Template
{
    internal static class CurveFilterSectionTemplateMapper
    {
        public static CurveFilterSectionTemplateModel MapToModel(CurveFilterSectionEntity entity)
        {
            return new CurveFilterSectionTemplateModel
            {
                CurveFilterSectionType = entity.CurveFilterSectionType,
                FilterSectionItems = entity.FilterSectionItems.Select(CurveFilterSectionItemTemplateMapper.MapToModel).ToList(),
                IsExpanded = entity.IsExpanded,
                InjectionTypeAndIndex = entity.InjectionTypeAndIndex != null ? InjectionTypeAndIndexTemplateMapper.MapToModel(entity.InjectionTypeAndIndex) : null
            };
        }

        public static CurveFilterSectionEntity MapToEntity(CurveFilterSectionTemplateModel model)
        {
            // Type and expanded state go through the constructor. Items are appended afterwards
            // into the list that the new entity exposes.
            var entity = new CurveFilterSectionEntity(model.CurveFilterSectionType, model.IsExpanded);
            entity.FilterSectionItems.AddRange(model.FilterSectionItems.Select(CurveFilterSectionItemTemplateMapper.MapToEntity));
            entity.InjectionTypeAndIndex = model.InjectionTypeAndIndex != null ? InjectionTypeAndIndexTemplateMapper.MapToEntity(model.InjectionTypeAndIndex) : null;
            return entity;
        }
    }
}
