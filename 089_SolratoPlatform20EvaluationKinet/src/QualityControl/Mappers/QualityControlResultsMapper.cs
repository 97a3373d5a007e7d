/*
 * Copies quality-control results between the business model and its persistence entity, in both
 * directions. MapToEntity and MapToModel each write into an instance the caller already holds, so
 * any member they do not list keeps its earlier value. Plain values, which are IsValid and the two
 * residual limits, are assigned directly. Every color and message goes through
 * EnumConverter.MapByName into the enum type of the other side. Both methods list the same
 * fourteen members in mirrored order, so a member added to one must be added to the other or it
 * will not survive a save and reload.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.QualityControl;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.QualityControl.Models;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.QualityControl.Mappers
{
    internal static class QualityControlResultsMapper
    {
        /// <summary>
        /// Fills the entity from the model; the model itself is only read.
        /// </summary>
        public static void MapToEntity(QualityControlResults results, QualityControlResultsEntity entity)
        {
            entity.IsValid = results.IsValid;
            // Model colors of type QualityControlResultStatus become QualityControlResultColorDal,
            // and messages, including UValueAdvice, become QualityControlMessageDal.
            entity.InstrumentLimitsColor = EnumConverter.MapByName<QualityControlResultColorDal>(results.InstrumentLimitsColor);
            entity.InstrumentLimitsMessage = EnumConverter.MapByName<QualityControlMessageDal>(results.InstrumentLimitsMessage);
            entity.UValueColor = EnumConverter.MapByName<QualityControlResultColorDal>(results.UValueColor);
            entity.UValueMessage = EnumConverter.MapByName<QualityControlMessageDal>(results.UValueMessage);
            entity.UValueAdvice = EnumConverter.MapByName<QualityControlMessageDal>(results.UValueAdvice);
            entity.RIColor = EnumConverter.MapByName<QualityControlResultColorDal>(results.RIColor);
            entity.RIMessage = EnumConverter.MapByName<QualityControlMessageDal>(results.RIMessage);
            entity.CurvatureColor = EnumConverter.MapByName<QualityControlResultColorDal>(results.CurvatureColor);
            entity.CurvatureMessage = EnumConverter.MapByName<QualityControlMessageDal>(results.CurvatureMessage);
            entity.ResidualsColor = EnumConverter.MapByName<QualityControlResultColorDal>(results.ResidualsColor);
            entity.ResidualsMessage = EnumConverter.MapByName<QualityControlMessageDal>(results.ResidualsMessage);
            entity.ResidualLimitHigh = results.ResidualLimitHigh;
            entity.ResidualLimitLow = results.ResidualLimitLow;
        }

        /// <summary>
        /// Reverse of MapToEntity; SummaryColor is not stored, because QualityControlResults
        /// derives it from the five colors on each read.
        /// </summary>
        public static void MapToModel(QualityControlResultsEntity entity, QualityControlResults model)
        {
            model.IsValid = entity.IsValid;
            model.InstrumentLimitsColor = EnumConverter.MapByName<QualityControlResultStatus>(entity.InstrumentLimitsColor);
            model.InstrumentLimitsMessage = EnumConverter.MapByName<QualityControlMessage>(entity.InstrumentLimitsMessage);
            model.UValueColor = EnumConverter.MapByName<QualityControlResultStatus>(entity.UValueColor);
            model.UValueMessage = EnumConverter.MapByName<QualityControlMessage>(entity.UValueMessage);
            model.UValueAdvice = EnumConverter.MapByName<QualityControlMessage>(entity.UValueAdvice);
            model.RIColor = EnumConverter.MapByName<QualityControlResultStatus>(entity.RIColor);
            model.RIMessage = EnumConverter.MapByName<QualityControlMessage>(entity.RIMessage);
            model.CurvatureColor = EnumConverter.MapByName<QualityControlResultStatus>(entity.CurvatureColor);
            model.CurvatureMessage = EnumConverter.MapByName<QualityControlMessage>(entity.CurvatureMessage);
            model.ResidualsColor = EnumConverter.MapByName<QualityControlResultStatus>(entity.ResidualsColor);
            model.ResidualsMessage = EnumConverter.MapByName<QualityControlMessage>(entity.ResidualsMessage);
            // Residual limits are doubles on both sides and copy through unchanged.
            model.ResidualLimitHigh = entity.ResidualLimitHigh;
            model.ResidualLimitLow = entity.ResidualLimitLow;
        }
    }
}
