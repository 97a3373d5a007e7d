/*
 * Machine learning state for one series, stored directly in a SeriesMachineLearningEntity. Each
 * property reads and writes the entity, so changes are held there and not in this object.
 * Classifications wraps the entity's classification data. The Kd ratio can be set only through the
 * clear and update methods, and the update delegates to the injected calculator.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.MachineLearning;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Interfaces;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.DataModels
{
    public class SeriesMachineLearningModel : IExpectedRmaxProvider
    {
        private readonly IKdFittedRmaxDividedByKdConstantRmaxCalculator _kdFittedRmaxDividedByKdConstantRmaxCalculator;
        private readonly SeriesMachineLearningEntity _entity;

        public SeriesClassificationsModel Classifications { get; }

        /// <summary>
        /// The setters are internal, so only this assembly can change these values.
        /// </summary>
        public double? ExpectedRmax
        {
            get => _entity.ExpectedRmax;
            internal set => _entity.ExpectedRmax = value;
        }

        public double? AcceptanceCertainty
        {
            get => _entity.AcceptanceCertainty;
            internal set => _entity.AcceptanceCertainty = value;
        }

        public double? BaselineDifference
        {
            get => _entity.BaselineDifference;
            internal set => _entity.BaselineDifference = value;
        }
        
        public double? KdFittedRmaxDividedByKdConstantRmax
        {
            get => _entity.KdFittedRmaxDividedByKdConstantRmax;
            private set => _entity.KdFittedRmaxDividedByKdConstantRmax = value;
        }

        public SeriesMachineLearningModel(IKdFittedRmaxDividedByKdConstantRmaxCalculator kdFittedRmaxDividedByKdConstantRmaxCalculator, IVisibleClassificationsModifier visibleClassificationsModifier, SeriesMachineLearningEntity entity)
        {
            _kdFittedRmaxDividedByKdConstantRmaxCalculator = kdFittedRmaxDividedByKdConstantRmaxCalculator;
            _entity = entity;
            Classifications = new SeriesClassificationsModel(visibleClassificationsModifier, entity.Classifications);
        }

        public void ClearKdFittedRmaxDividedByKdConstantRmax()
        {
            // Sets the stored ratio to null; it stays null until one of the update methods
            // recomputes it.
            KdFittedRmaxDividedByKdConstantRmax = null;
        }

        public void UpdateKdFittedRmaxDividedByKdConstantRmax(SeriesModel seriesModel)
        {
            KdFittedRmaxDividedByKdConstantRmax = _kdFittedRmaxDividedByKdConstantRmaxCalculator.Calculate(seriesModel);
        }

        /// <summary>
        /// Recalculates only when MachineLearningFitModelCreator reports that the series' base fit
        /// settings changed; otherwise the stored ratio is kept.
        /// </summary>
        public void UpdateKdFittedRmaxDividedByKdConstantRmaxIfRequired(SeriesModel seriesModel)
        {
            if (MachineLearning.Providers.MachineLearningFitModelCreator.IsBaseFitSettingsChanged(seriesModel))
            {
                UpdateKdFittedRmaxDividedByKdConstantRmax(seriesModel);
            }
        }

        /// <summary>
        /// Starts with default classifications and null ExpectedRmax and AcceptanceCertainty.
        /// BaselineDifference and the Kd ratio are not set here and keep the entity's own initial
        /// values.
        /// </summary>
        public static SeriesMachineLearningEntity CreateDefaultEntity()
        {
            return new SeriesMachineLearningEntity
            {
                Classifications = SeriesClassificationsModel.CreateDefaultEntity(),
                ExpectedRmax = null,
                AcceptanceCertainty = null
            };
        }
    }
}
