/*
 * Converts evaluation item templates between their persisted entity form and their in-memory model
 * form. Each direction type-tests the input against five item kinds: sensorgram,
 * kinetics/affinity, plot, concentration and epitope binning. It then delegates to that kind's own
 * template mapper. Both directions test the kinds in the same order. Any other type is rejected
 * with an ArgumentException.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Sensorgram;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.Settings;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Concentration;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EpitopeBinning;
using Solrato.Platform20.Evaluation.EvaluationManagement.Item;
using Solrato.Platform20.Evaluation.SensorgramBusiness.Models.Template;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings.Template;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.Template;
using Solrato.Platform20.Evaluation.ConcentrationBusiness.Template;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Template;
using System;

namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.Models.Template
{
    public static class EvaluationItemTemplateMapper
    {
        /// <summary>
        /// The first matching type check wins. Adding a new item kind needs a branch here and a
        /// matching one in MapToEntity, or round trips for that kind will throw.
        /// </summary>
        public static EvaluationItemBaseTemplateModel MapToModel(ItemEntityBase itemEntity)
        {
            if (itemEntity is SensorgramEntity sensorgramEntity)
            {
                return SensorgramTemplateMapper.MapToModel(sensorgramEntity);
            }

            if (itemEntity is KineticsEntity kineticsEntity)
            {
                return KineticsAffinityTemplateMapper.MapToModel(kineticsEntity);
            }

            if (itemEntity is PlotEntity plotEntity)
            {
                return PlotTemplateMapper.MapToModel(plotEntity);
            }

            if (itemEntity is ConcentrationEntity concentrationEntity)
            {
                return ConcentrationTemplateMapper.MapToModel(concentrationEntity);
            }

            if (itemEntity is EpitopeBinningEntity epitopeBinningEntity)
            {
                return EpitopeBinningTemplateMapper.MapToModel(epitopeBinningEntity);
            }

            // A null entity matches no `is` pattern, so it also ends up here rather than raising a
            // NullReferenceException.
            throw new ArgumentException("Entity type not supported.", nameof(itemEntity));
        }

        /// <summary>
        /// This mirrors MapToModel. Each template model type maps to the entity type that
        /// MapToModel accepts for the same kind.
        /// </summary>
        public static ItemEntityBase MapToEntity(EvaluationItemBaseTemplateModel itemModel)
        {
            if (itemModel is SensorgramTemplateModel sensorgramModel)
            {
                return SensorgramTemplateMapper.MapToEntity(sensorgramModel);
            }

            if (itemModel is KineticsAffinityTemplateModel kineticsModel)
            {
                return KineticsAffinityTemplateMapper.MapToEntity(kineticsModel);
            }

            if (itemModel is PlotTemplateModel plotModel)
            {
                return PlotTemplateMapper.MapToEntity(plotModel);
            }

            if (itemModel is ConcentrationTemplateModel concentrationModel)
            {
                return ConcentrationTemplateMapper.MapToEntity(concentrationModel);
            }

            if (itemModel is EpitopeBinningTemplateModel epitopeBinningModel)
            {
                return EpitopeBinningTemplateMapper.MapToEntity(epitopeBinningModel);
            }

            // A null model also reaches this throw, because every `is` check fails on null.
            throw new ArgumentException("Model type not supported.", nameof(itemModel));
        }
    }
}
