/*
 * Converts an epitope binning injection template between its stored entity form and its model
 * form, in both directions. Each of the three slots is mapped separately by
 * InjectionTypeAndIndexAndSubInjectionTemplateMapper. A null argument throws ArgumentNullException
 * before any slot is read.
 */
using System;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EpitopeBinning;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection.Template;
using JetBrains.Annotations;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models.CurveInjection.Template
{
    public static class EpitopeBinningAssignableInjectionsTemplateMapper
    {
        [NotNull]
        public static EpitopeBinningAssignableInjectionsTemplateModel MapToModel([NotNull] EpitopeBinningAssignableInjectionsEntity entity)
        {
            if (entity == null) { throw new ArgumentNullException(nameof(entity)); }

            // Slot for slot: primary antibody, secondary antibody and antigen each map to the
            // property of the same name, with no check of their injection types.
            return new EpitopeBinningAssignableInjectionsTemplateModel
            {
                PrimaryAntibodyInjection = InjectionTypeAndIndexAndSubInjectionTemplateMapper.MapToModel(entity.PrimaryAntibodyInjection),
                SecondaryAntibodyInjection = InjectionTypeAndIndexAndSubInjectionTemplateMapper.MapToModel(entity.SecondaryAntibodyInjection),
                AntigenInjection = InjectionTypeAndIndexAndSubInjectionTemplateMapper.MapToModel(entity.AntigenInjection),
            };
        }

        [NotNull]
        public static EpitopeBinningAssignableInjectionsEntity MapToEntity([NotNull] EpitopeBinningAssignableInjectionsTemplateModel model)
        {
            if (model == null) { throw new ArgumentNullException(nameof(model)); }

            // Builds a new entity on each call, mapping the three slots the same way as
            // MapToModel.
            return new EpitopeBinningAssignableInjectionsEntity
            {
                PrimaryAntibodyInjection = InjectionTypeAndIndexAndSubInjectionTemplateMapper.MapToEntity(model.PrimaryAntibodyInjection),
                SecondaryAntibodyInjection = InjectionTypeAndIndexAndSubInjectionTemplateMapper.MapToEntity(model.SecondaryAntibodyInjection),
                AntigenInjection = InjectionTypeAndIndexAndSubInjectionTemplateMapper.MapToEntity(model.AntigenInjection),
            };
        }
    }
}
