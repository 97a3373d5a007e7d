using System;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.PlateLayout
{
    using Solrato.Platform20.Common.PropertyChangedSupport;
    using Control.MethodBuilderModel;

    /// <summary>
    /// The view model for displaying buffer consumption.
    /// </summary>
    /// <summary xml:lang="de">
    /// Das ViewModel zur Darstellung des Pufferverbrauchs.
    /// </summary>
    public class BufferBottleViewModel : PropertyChangedNotifier
    {
        private int _estimatedBufferConsumption;
        private readonly MethodBuilderConfiguration _methodBuilderConfiguration;

        /// <summary>
        /// Adds the minimum bottle volume to the estimated consumption, then rounds up in steps of
        /// 100000 and scales each step to 100. Example: 20000 plus 150000 gives 170000, which
        /// rounds up to 2 steps, so 200.
        /// </summary>
        public int Volume => (int)(Math.Ceiling((_methodBuilderConfiguration.MethodBuilderInstrumentConfiguration.CommandConfiguration.BottleMinVolume + _estimatedBufferConsumption) / 100000d) * 100);
        /// <summary>
        /// A consumption of zero or below counts as empty, without the minimum volume.
        /// </summary>
        public bool IsEmpty => _estimatedBufferConsumption <= 0;

        public int EstimatedBufferConsumption
        {
            get { return _estimatedBufferConsumption;}
            set
            {
                if (_estimatedBufferConsumption == value)
                {
                    return;
                }
                _estimatedBufferConsumption = value;
                // Volume and IsEmpty are raised, so bindings to both are told when the consumption
                // changes.
                RaisePropertyChanged(() => Volume);
                RaisePropertyChanged(() => IsEmpty);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BufferBottleViewModel"/> class.
        /// </summary>
        /// <param name="methodBuilderConfiguration">The method builder configuration.</param>
        /// <summary xml:lang="de">
        /// Initialisiert eine neue Instanz der <see cref="BufferBottleViewModel"/> Klasse.
        /// </summary>
        /// <param name="methodBuilderConfiguration">Die method builder konfiguration.</param>
        public BufferBottleViewModel(MethodBuilderConfiguration methodBuilderConfiguration)
        {
            _methodBuilderConfiguration = methodBuilderConfiguration;
        }
    }
}
