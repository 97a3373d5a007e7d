/*
 * Converts between stored evaluation item entities and their template models in both directions.
 * It does so by testing the runtime type and handing the object to the mapper for that item kind:
 * sensorgram, kinetics/affinity, plot, concentration or epitope binning. Each direction supports
 * these five kinds, and any other type is rejected with an ArgumentException.
 */
using System;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Concentration;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EpitopeBinning;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.Settings;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Sensorgram;
using Solrato.Platform20.Evaluation.ConcentrationBusiness.Template;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Template;
using Solrato.Platform20.Evaluation.EvaluationManagement.Item;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings.Template;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.Template;
using Solrato.Platform20.Evaluation.SensorgramBusiness.Models.Template;
using EvKineticsAffinityBusiness = Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings.Template.KineticsAffinityTemplateMapper;

namespace Solrato.Platform20.Evaluation.EvaluationMethodBusiness.Models.Template
{
    /// <summary>
    /// Adding an item kind needs a branch in both methods, or round trips fail for that kind.
    /// </summary>
    public static class EvaluationItemTemplateMapper
    {
        /// <summary>
        /// The type tests run in order and the first match wins. A type that derives from another
        /// listed type must therefore be tested before it.
        /// </summary>
        public static EvaluationItemBaseTemplateModel MapToModel(ItemEntityBase itemEntity)
        {
            if (itemEntity is SensorgramEntity sensorgramEntity)
            {
                return SensorgramTemplateMapper.MapToModel(sensorgramEntity);
            }

            if (itemEntity is KineticsEntity kineticsEntity)
            {
                return EvKineticsAffinityBusiness.MapToModel(kineticsEntity);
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

            // A null entity fails every type test, so it also ends here as an ArgumentException
            // instead of an ArgumentNullException.
            throw new ArgumentException("Entity type not supported.", nameof(itemEntity));
        }

        /// <summary>
        /// This is the reverse of MapToModel, and it follows the same ordered type tests and
        /// first-match rule.
        /// </summary>
        public static ItemEntityBase MapToEntity(EvaluationItemBaseTemplateModel itemModel)
        {
            if (itemModel is SensorgramTemplateModel sensorgramModel)
            {
                return SensorgramTemplateMapper.MapToEntity(sensorgramModel);
            }
            
            if (itemModel is KineticsAffinityTemplateModel kineticsModel)
            {
                return EvKineticsAffinityBusiness.MapToEntity(kineticsModel);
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

            // Reached for null models as well as for unknown model types.
            throw new ArgumentException("Model type not supported.", nameof(itemModel));
        }
    }
}
