/*
 * Converts report point definitions between the evaluation model and the persisted entity form,
 * copying fields one to one. Enum fields are translated by member name through
 * EnumConverter.MapByName, so matching member names on both sides are what keep values
 * round-tripping. The model's RelativePosition is stored in the entity's RelativePositionDal
 * property.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Enums;
using Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointDefinition;
using EntityReportPointDefinition = Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.ReportPointDefinition;

namespace Solrato.Platform20.Evaluation.Services.ReportPointGeneration
{
    internal class ReportPointDefinitionsMapper
    {
        /// <summary>
        /// A null model or a null definition list yields null instead of an empty list, so callers
        /// must handle null.
        /// </summary>
        internal static List<EntityReportPointDefinition.ReportPointDefinitionEntity>? ToEntities(ReportPointDefinitionsModel model)
        {
            return model?.ReportPointDefinitions?.Select(CreateReportPointDefinitionEntity).ToList();
        }

        /// <summary>
        /// Each enum is mapped by name, so a model enum member without a same-named DAL member
        /// cannot be translated.
        /// </summary>
        private static EntityReportPointDefinition.ReportPointDefinitionEntity CreateReportPointDefinitionEntity(ReportPointDefinitionModel m)
        {
            return new EntityReportPointDefinition.ReportPointDefinitionEntity
            {
                Baseline = m.Baseline,
                InjectionType = EnumConverter.MapByName<InjectionTypeDal>(m.InjectionType),
                NamedSubInjection = EnumConverter.MapByName<NamedSubInjectionTypeDal>(m.NamedSubInjection),
                IsUsed = m.IsUsed,
                IsPredefined = m.IsPredefined,
                Name = m.Name,
                RelativePositionDal = EnumConverter.MapByName<RelativePositionDal>(m.RelativePosition),
                RelativeReportPointName = m.RelativeReportPointName,
                RelativeTime = m.RelativeTime,
                Window = m.Window
            };
        }

        /// <summary>
        /// Unlike ToEntities, there is no null guard here; a null list makes Select throw
        /// ArgumentNullException.
        /// </summary>
        internal static ReportPointDefinitionsModel ToModel(List<EntityReportPointDefinition.ReportPointDefinitionEntity> entities)
        {
            return new ReportPointDefinitionsModel(entities.Select(CreateReportPointDefinitionModel));
        }

        /// <summary>
        /// Named arguments keep the constructor order independent of the entity's property order,
        /// which matters because several parameters share the same types.
        /// </summary>
        private static ReportPointDefinitionModel CreateReportPointDefinitionModel(EntityReportPointDefinition.ReportPointDefinitionEntity e)
        {
            return new ReportPointDefinitionModel(
                name: e.Name,
                relativeTime: e.RelativeTime,
                window: e.Window,
                baseline: e.Baseline,
                injectionType: EnumConverter.MapByName<EvaluationManagement.DataModels.InjectionDataModelType>(e.InjectionType),
                namedSubInjection: EnumConverter.MapByName<EvaluationManagement.DataModels.NamedSubInjectionType>(e.NamedSubInjection),
                relativePosition: EnumConverter.MapByName<RelativePosition>(e.RelativePositionDal),
                relativeReportPointName: e.RelativeReportPointName,
                isPredefined: e.IsPredefined,
                isUsed: e.IsUsed);
        }
    }
}
