/*
 * Builds a ComposedVolumeCalculator from an IInstrumentCommandConfiguration and forwards both
 * volume queries to it. Each command kind gets a calculator built from its configuration section,
 * mostly together with the shared S-position configuration. It differs from
 * Series1InjectVolumeCalculator in using AbaVolumeCalculator with the Aba configuration and in
 * having no InjectAndEluteVolumeCalculator.
 */
using Solrato.Platform20.Common.MethodBuilder.Configuration;
using Solrato.Platform20.Common.MethodBuilderModel;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Commands;
using Solrato.Platform20.Common.MethodBuilderModel.Visitor;
using Solrato.Platform20.Control.VolumeCalculations.Calculators;

namespace Solrato.Platform20.Control.VolumeCalculations
{
    public class Series8InjectVolumeCalculator : IInjectVolumeCalculator
    {
        /// <summary>
        /// Assigned only in the constructor.
        /// </summary>
        private ComposedVolumeCalculator Calculator { get; }

        public Series8InjectVolumeCalculator(IInstrumentCommandConfiguration configuration)
        {
            Calculator = new ComposedVolumeCalculator();
            // The sample configuration serves both analyte registrations, for AnalyteCommand here
            // and for GeneralCommand below.
            Calculator.Add(new AnalyteVolumeCalculator<AnalyteCommand>(configuration.SampleCommandConfiguration, configuration.SPositionConfiguration));
            // Here the Aba calculator reads AbaCommandConfiguration instead of the one-needle
            // section.
            Calculator.Add(new AbaVolumeCalculator(configuration.AbaCommandConfiguration, configuration.SPositionConfiguration));
            Calculator.Add(new CarryOverVolumeCalculator(configuration.CarryOverCommandConfiguration, configuration.SPositionConfiguration));
            Calculator.Add(new CaptureVolumeCalculator(configuration.CaptureCommandConfiguration, configuration.SPositionConfiguration));
            Calculator.Add(new DualVolumeCalculator(configuration.DualCommandConfiguration, configuration.SPositionConfiguration));
            // The Dual configuration is shared with the calculator registered just above.
            Calculator.Add(new DualPartVolumeCalculator(configuration.DualCommandConfiguration, configuration.SPositionConfiguration));
            Calculator.Add(new EnhancementVolumeCalculator(configuration.EnhancementCommandConfiguration, configuration.SPositionConfiguration));
            Calculator.Add(new AnalyteVolumeCalculator<GeneralCommand>(configuration.SampleCommandConfiguration, configuration.SPositionConfiguration));
            Calculator.Add(new RegenerationVolumeCalculator(configuration.RegenerationCommandConfiguration, configuration.SPositionConfiguration));
            Calculator.Add(new SingleCycleKineticsVolumeCalculator(configuration.SingleCycleKineticsCommandConfiguration, configuration.SPositionConfiguration));
            Calculator.Add(new SolventCorrectionClassicVolumeCalculator(configuration.SolventCorrectionClassicCommandConfiguration, configuration.SPositionConfiguration));
            // The wait calculator takes no configuration.
            Calculator.Add(new WaitVolumeCalculator());
            Calculator.Add(new WashVolumeCalculator(configuration.WashCommandConfiguration, configuration.SPositionConfiguration));
            Calculator.Add(new InjectImmobilizationVolumeCalculator(configuration.ImmobilizationCommandConfiguration, configuration.SPositionConfiguration));
            // The wash configuration is reused for immobilization washes.
            Calculator.Add(new WashImmobilizationVolumeCalculator(configuration.WashCommandConfiguration, configuration.SPositionConfiguration));
            Calculator.Add(new LigandTestInjectionImmobilizationVolumeCalculator(configuration.ImmobilizationLigandTestInjectCommandConfiguration, configuration.SPositionConfiguration));
            Calculator.Add(new LigandAimForImmobilizationCommandConfiguration(configuration.ImmobilizationLigandAimForCommandConfiguration, configuration.SPositionConfiguration));
            // Only the S-position configuration is passed here; the Poly part calculator below
            // also takes the Poly configuration.
            Calculator.Add(new PolyVolumeCalculator(configuration.SPositionConfiguration));
            Calculator.Add(new PolyPartVolumeCalculator(configuration.PolyCommandConfiguration, configuration.SPositionConfiguration));
            // EjectTrayCommand uses the shared no-volume instance.
            Calculator.Add(NoVolumeCalculator<EjectTrayCommand>.Instance);
            // Uses the immobilization configuration, like InjectImmobilizationVolumeCalculator.
            Calculator.Add(new LigandTestInjectSurfaceWashCommandVolumeCalculator(configuration.ImmobilizationCommandConfiguration, configuration.SPositionConfiguration));
        }

        /// <summary>
        /// Forwarded unchanged to the composed calculator.
        /// </summary>
        public double GetS1Volume(BaseCommand command, CommandVolumeCalculationParameters parameters)
        {
            return Calculator.GetS1Volume(command, parameters);
        }

        /// <summary>
        /// Forwarded unchanged to the composed calculator.
        /// </summary>
        public double GetVolume(BaseCommand command, CommandVolumeCalculationParameters parameters)
        {
            return Calculator.GetVolume(command, parameters);
        }
    }
}
