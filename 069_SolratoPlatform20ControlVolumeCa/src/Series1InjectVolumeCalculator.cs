/*
 * Builds a ComposedVolumeCalculator from an IInstrumentCommandConfiguration and forwards GetVolume
 * and GetS1Volume to it. One calculator is registered per command kind, each given its section of
 * the configuration and usually the shared S-position configuration. Compared with
 * Series8InjectVolumeCalculator, this set uses AbaOneNeedleVolumeCalculator and also registers
 * InjectAndEluteVolumeCalculator; the other registrations are the same.
 */
using Solrato.Platform20.Common.MethodBuilder.Configuration;
using Solrato.Platform20.Common.MethodBuilderModel;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Commands;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Immobilization;
using Solrato.Platform20.Common.MethodBuilderModel.Visitor;
using Solrato.Platform20.Control.VolumeCalculations.Calculators;

namespace Solrato.Platform20.Control.VolumeCalculations
{
    public class Series1InjectVolumeCalculator : IInjectVolumeCalculator
    {
        /// <summary>
        /// Assigned once in the constructor and never replaced.
        /// </summary>
        private ComposedVolumeCalculator Calculator { get; }

        public Series1InjectVolumeCalculator(IInstrumentCommandConfiguration configuration)
        {
            Calculator = new ComposedVolumeCalculator();
            // The analyte calculator is registered twice, here for AnalyteCommand and again below
            // for GeneralCommand, and both use the sample configuration.
            Calculator.Add(new AnalyteVolumeCalculator<AnalyteCommand>(configuration.SampleCommandConfiguration, configuration.SPositionConfiguration));
            // The Aba one-needle calculator reads its own one-needle configuration section.
            Calculator.Add(new AbaOneNeedleVolumeCalculator(configuration.AbaOneNeedleCommandConfiguration, configuration.SPositionConfiguration));
            Calculator.Add(new CarryOverVolumeCalculator(configuration.CarryOverCommandConfiguration, configuration.SPositionConfiguration));
            Calculator.Add(new CaptureVolumeCalculator(configuration.CaptureCommandConfiguration, configuration.SPositionConfiguration));
            Calculator.Add(new DualVolumeCalculator(configuration.DualCommandConfiguration, configuration.SPositionConfiguration));
            // The Dual and DualPart calculators share one Dual configuration section.
            Calculator.Add(new DualPartVolumeCalculator(configuration.DualCommandConfiguration, configuration.SPositionConfiguration));
            Calculator.Add(new EnhancementVolumeCalculator(configuration.EnhancementCommandConfiguration, configuration.SPositionConfiguration));
            Calculator.Add(new AnalyteVolumeCalculator<GeneralCommand>(configuration.SampleCommandConfiguration, configuration.SPositionConfiguration));
            Calculator.Add(new RegenerationVolumeCalculator(configuration.RegenerationCommandConfiguration, configuration.SPositionConfiguration));
            Calculator.Add(new SingleCycleKineticsVolumeCalculator(configuration.SingleCycleKineticsCommandConfiguration, configuration.SPositionConfiguration));
            Calculator.Add(new SolventCorrectionClassicVolumeCalculator(configuration.SolventCorrectionClassicCommandConfiguration, configuration.SPositionConfiguration));
            // The wait calculator is built with no configuration.
            Calculator.Add(new WaitVolumeCalculator());
            Calculator.Add(new WashVolumeCalculator(configuration.WashCommandConfiguration, configuration.SPositionConfiguration));
            Calculator.Add(new InjectImmobilizationVolumeCalculator(configuration.ImmobilizationCommandConfiguration, configuration.SPositionConfiguration));
            // The wash-immobilization calculator reuses the plain wash configuration.
            Calculator.Add(new WashImmobilizationVolumeCalculator(configuration.WashCommandConfiguration, configuration.SPositionConfiguration));
            Calculator.Add(new LigandTestInjectionImmobilizationVolumeCalculator(configuration.ImmobilizationLigandTestInjectCommandConfiguration, configuration.SPositionConfiguration));
            Calculator.Add(new LigandAimForImmobilizationCommandConfiguration(configuration.ImmobilizationLigandAimForCommandConfiguration, configuration.SPositionConfiguration));
            // PolyVolumeCalculator gets only the S-position configuration, while
            // PolyPartVolumeCalculator also gets the Poly configuration.
            Calculator.Add(new PolyVolumeCalculator(configuration.SPositionConfiguration));
            Calculator.Add(new PolyPartVolumeCalculator(configuration.PolyCommandConfiguration, configuration.SPositionConfiguration));
            // EjectTrayCommand is registered with the shared NoVolumeCalculator instance.
            Calculator.Add(NoVolumeCalculator<EjectTrayCommand>.Instance);
            // This registration appears only in this composition.
            Calculator.Add(new InjectAndEluteVolumeCalculator(configuration.InjectAndEluteCommandConfiguration, configuration.SPositionConfiguration));
            // The surface-wash calculator uses the same immobilization section as
            // InjectImmobilizationVolumeCalculator.
            Calculator.Add(new LigandTestInjectSurfaceWashCommandVolumeCalculator(configuration.ImmobilizationCommandConfiguration, configuration.SPositionConfiguration));
        }

        /// <summary>
        /// Pure delegation; any command-specific behaviour comes from the composed calculator.
        /// </summary>
        public double GetS1Volume(BaseCommand command, CommandVolumeCalculationParameters parameters)
        {
            return Calculator.GetS1Volume(command, parameters);
        }

        /// <summary>
        /// Pure delegation to the composed calculator, like GetS1Volume.
        /// </summary>
        public double GetVolume(BaseCommand command, CommandVolumeCalculationParameters parameters)
        {
            return Calculator.GetVolume(command, parameters);
        }
    }
}
