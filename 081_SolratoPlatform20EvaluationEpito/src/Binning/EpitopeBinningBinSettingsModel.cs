/*
 * Exposes binning settings kept in an EpitopeBinningBinSettingsEntity as
 * IEpitopeBinningParameters, converting enum values between the business and data-layer enum
 * types. Each setter writes the converted value to the entity first and then fires the
 * EpitopeBinningBinSettingsChanged trigger, so anything reacting to the trigger reads the new
 * value.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EpitopeBinning;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.UpdateHandling;
using EpitopeBinningBinAcceptanceCriteriaDal = Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EpitopeBinning.EpitopeBinningBinAcceptanceCriteria;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Binning
{
    public class EpitopeBinningBinSettingsModel : IEpitopeBinningParameters
    {
        public EpitopeBinningBinSettingsModel(EpitopeBinningBinSettingsEntity entity,
            IUpdateModule updater)
        {
            Entity = entity;
            Updater = updater;
        }

        /// <summary>
        /// Missing-data handling is not stored in the entity; it always reads
        /// FillOutMissingDataAsSymmetric and has no setter.
        /// </summary>
        public EpitopeBinningMissingDataHandling AsymmetricHandling => EpitopeBinningMissingDataHandling.FillOutMissingDataAsSymmetric;

        public EpitopeBinningBinAcceptanceCriteria BinAcceptance
        {
            // Read from the entity on every access, so a change made directly on the entity shows
            // here without any trigger being fired.
            get => EnumConverter.MapByName<EpitopeBinningBinAcceptanceCriteria>(Entity.BinAcceptanceCriteria);
            set
            {
                Entity.BinAcceptanceCriteria = EnumConverter.MapByName<EpitopeBinningBinAcceptanceCriteriaDal>(value);
                // The trigger fires on every assignment, even when the new value equals the old
                // one.
                Updater.Trigger(UpdateTriggers.EpitopeBinningBinSettingsChanged);
            }
        }

        public EpitopeBinningTreatUncertainAsOption BlockingDefinition
        {
            get => EnumConverter.MapByName<EpitopeBinningTreatUncertainAsOption>(Entity.UncertainHandling);
            set
            {
                Entity.UncertainHandling = EnumConverter.MapByName<EpitopeBinningTreatUncertainAsOptionDal>(value);
                Updater.Trigger(UpdateTriggers.EpitopeBinningBinSettingsChanged);
            }
        }
        private EpitopeBinningBinSettingsEntity Entity { get; }
        private IUpdateModule Updater { get; }
    }
}
