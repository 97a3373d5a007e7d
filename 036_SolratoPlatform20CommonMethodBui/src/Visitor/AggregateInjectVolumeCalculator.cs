/*
 * Computes liquid volumes for method commands by routing each concrete command type to the
 * configuration object that sizes it. Fifteen configurations, one per command type, are supplied
 * once through the constructor and held in read-only properties. Each public GetVolume or
 * GetS1Volume overload picks the matching property and hands off to one of two private generic
 * helpers. Those helpers combine the command with the caller's cycle data and position row into a
 * typed parameter object. The configuration then produces the figure, through UsedVolume for
 * GetVolume and through S1Volume for GetS1Volume.
 */
using Solrato.Platform20.Common.MethodBuilderModel.Models.Commands;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Immobilization;

namespace Solrato.Platform20.Common.MethodBuilderModel.Visitor
{
    /// <summary>
    /// Derived classes only choose which configurations to pass to the base constructor, and none
    /// of these methods is virtual, so all dispatch lives here. Adding a command type means a new
    /// property, a constructor parameter and an overload in both sets.
    /// </summary>
    public class AggregateInjectVolumeCalculator : IInjectVolumeCalculator
    {
        /// <summary>
        /// Each property is set only in the constructor and exposed read-only, so the mapping from
        /// command type to configuration is fixed for the calculator's lifetime. Nothing checks for
        /// null, so a missing configuration fails with a NullReferenceException in the generic
        /// helper the first time that command type is sized.
        /// </summary>
        public ICommandConfiguration<AnalyteCommand> Analyte { get; }
        public ICommandConfiguration<AbaCommand> Aba { get; }
        public ICommandConfiguration<CarryOverCommand> CarryOver { get; }
        public ICommandConfiguration<CaptureCommand> Capture { get; }
        public ICommandConfiguration<DualCommand> Dual { get; }
        public ICommandConfiguration<DualPartACommand> DualA { get; }
        public ICommandConfiguration<EnhancementCommand> Enhancement { get; }
        public ICommandConfiguration<GeneralCommand> General { get; }
        public ICommandConfiguration<RegenerationCommand> Regeneration { get; }
        public ICommandConfiguration<SingleCycleKineticsCommand> SingleCycleKinetics { get; }
        public ICommandConfiguration<SolventCorrectionClassicCommand> SolventCorrection { get; }
        public ICommandConfiguration<WaitCommand> Wait { get; }
        public ICommandConfiguration<WashCommand> Wash { get; }
        public ICommandConfiguration<InjectImmobilizationCommand> ImmobilizationInject { get; }
        public ICommandConfiguration<WashImmobilizationCommand> ImmobilizationWash { get; }

        /// <summary>
        /// Parameters are assigned to the properties of matching generic type, and derived classes
        /// must follow this parameter order in their base call.
        /// </summary>
        public AggregateInjectVolumeCalculator(
            ICommandConfiguration<AnalyteCommand> analyte,
            ICommandConfiguration<AbaCommand> aba,
            ICommandConfiguration<CarryOverCommand> carryOver,
            ICommandConfiguration<CaptureCommand> capture,
            ICommandConfiguration<DualCommand> dual,
            ICommandConfiguration<DualPartACommand> dualA,
            ICommandConfiguration<EnhancementCommand> enhancement,
            ICommandConfiguration<GeneralCommand> general,
            ICommandConfiguration<RegenerationCommand> regeneration,
            ICommandConfiguration<SingleCycleKineticsCommand> singleCycleKinetics,
            ICommandConfiguration<SolventCorrectionClassicCommand> solventCorrection,
            ICommandConfiguration<WaitCommand> wait,
            ICommandConfiguration<WashCommand> wash,
            ICommandConfiguration<InjectImmobilizationCommand> immobilizationInject,
            ICommandConfiguration<WashImmobilizationCommand> immobilizationWash)
        {
            Analyte = analyte;
            Aba = aba;
            CarryOver = carryOver;
            Capture = capture;
            Dual = dual;
            DualA = dualA;
            Enhancement = enhancement;
            General = general;
            Regeneration = regeneration;
            SingleCycleKinetics = singleCycleKinetics;
            SolventCorrection = solventCorrection;
            Wait = wait;
            Wash = wash;
            ImmobilizationInject = immobilizationInject;
            ImmobilizationWash = immobilizationWash;
        }

        /// <summary>
        /// As in every overload below, the static type of the command picks the configuration at
        /// compile time, so a command held only as a base type cannot reach these overloads.
        /// </summary>
        public double GetVolume(AbaCommand command, CommandVolumeCalculationParameters parameters)
        {
            return GetVolume(Aba, command, parameters);
        }

        public double GetVolume(AnalyteCommand command, CommandVolumeCalculationParameters parameters)
        {
            return GetVolume(Analyte, command, parameters);
        }

        public double GetVolume(CarryOverCommand command, CommandVolumeCalculationParameters parameters)
        {
            return GetVolume(CarryOver, command, parameters);
        }

        public double GetVolume(CaptureCommand command, CommandVolumeCalculationParameters parameters)
        {
            return GetVolume(Capture, command, parameters);
        }

        public double GetVolume(DualCommand command, CommandVolumeCalculationParameters parameters)
        {
            return GetVolume(Dual, command, parameters);
        }

        public double GetVolume(EnhancementCommand command, CommandVolumeCalculationParameters parameters)
        {
            return GetVolume(Enhancement, command, parameters);
        }

        /// <summary>
        /// GeneralCommand has its own property, although the derived calculator fills it with the
        /// same configuration class it uses for analytes.
        /// </summary>
        public double GetVolume(GeneralCommand command, CommandVolumeCalculationParameters parameters)
        {
            return GetVolume(General, command, parameters);
        }

        public double GetVolume(RegenerationCommand command, CommandVolumeCalculationParameters parameters)
        {
            return GetVolume(Regeneration, command, parameters);
        }

        public double GetVolume(SingleCycleKineticsCommand command, CommandVolumeCalculationParameters parameters)
        {
            return GetVolume(SingleCycleKinetics, command, parameters);
        }

        public double GetVolume(SolventCorrectionClassicCommand command, CommandVolumeCalculationParameters parameters)
        {
            return GetVolume(SolventCorrection, command, parameters);
        }

        public double GetVolume(WaitCommand command, CommandVolumeCalculationParameters parameters)
        {
            return GetVolume(Wait, command, parameters);
        }

        public double GetVolume(WashCommand command, CommandVolumeCalculationParameters parameters)
        {
            return GetVolume(Wash, command, parameters);
        }

        /// <summary>
        /// Immobilization inject and wash commands use their own properties rather than the
        /// ordinary Wash configuration.
        /// </summary>
        public double GetVolume(InjectImmobilizationCommand command, CommandVolumeCalculationParameters parameters)
        {
            return GetVolume(ImmobilizationInject, command, parameters);
        }

        public double GetVolume(WashImmobilizationCommand command, CommandVolumeCalculationParameters parameters)
        {
            return GetVolume(ImmobilizationWash, command, parameters);
        }
        
        /// <summary>
        /// DualPartACommand is sized through DualA, a configuration object separate from the one
        /// used for DualCommand.
        /// </summary>
        public double GetVolume(DualPartACommand command, CommandVolumeCalculationParameters parameters)
        {
            return GetVolume(DualA, command, parameters);
        }

        /// <summary>
        /// Builds a typed parameter object from the command and the two values of the untyped
        /// parameters, then asks the configuration for the used volume. The parameters argument
        /// must not be null, because its CycleData and PositionRow are read directly. TCommand is
        /// inferred from the property passed in, so the command and configuration types always
        /// agree.
        /// </summary>
        private static double GetVolume<TCommand>(ICommandConfiguration<TCommand> config, TCommand command, CommandVolumeCalculationParameters parameters)
        {
            // A new parameter object is allocated on every call, carrying the same cycle data and
            // position row references that were passed in.
            return config.UsedVolume(new CommandVolumeCalculationParameters<TCommand>(command, parameters.CycleData, parameters.PositionRow));
        }
        
        /// <summary>
        /// The S1 overloads mirror the GetVolume set one for one and use the same configuration
        /// properties. They differ only in calling S1Volume on the configuration.
        /// </summary>
        public double GetS1Volume(AbaCommand command, CommandVolumeCalculationParameters parameters)
        {
            return GetS1Volume(Aba, command, parameters);
        }

        public double GetS1Volume(AnalyteCommand command, CommandVolumeCalculationParameters parameters)
        {
            return GetS1Volume(Analyte, command, parameters);
        }

        public double GetS1Volume(CarryOverCommand command, CommandVolumeCalculationParameters parameters)
        {
            return GetS1Volume(CarryOver, command, parameters);
        }

        public double GetS1Volume(CaptureCommand command, CommandVolumeCalculationParameters parameters)
        {
            return GetS1Volume(Capture, command, parameters);
        }

        public double GetS1Volume(DualCommand command, CommandVolumeCalculationParameters parameters)
        {
            return GetS1Volume(Dual, command, parameters);
        }

        public double GetS1Volume(EnhancementCommand command, CommandVolumeCalculationParameters parameters)
        {
            return GetS1Volume(Enhancement, command, parameters);
        }

        public double GetS1Volume(GeneralCommand command, CommandVolumeCalculationParameters parameters)
        {
            return GetS1Volume(General, command, parameters);
        }

        public double GetS1Volume(RegenerationCommand command, CommandVolumeCalculationParameters parameters)
        {
            return GetS1Volume(Regeneration, command, parameters);
        }

        public double GetS1Volume(SingleCycleKineticsCommand command, CommandVolumeCalculationParameters parameters)
        {
            return GetS1Volume(SingleCycleKinetics, command, parameters);
        }

        public double GetS1Volume(SolventCorrectionClassicCommand command, CommandVolumeCalculationParameters parameters)
        {
            return GetS1Volume(SolventCorrection, command, parameters);
        }

        public double GetS1Volume(WaitCommand command, CommandVolumeCalculationParameters parameters)
        {
            return GetS1Volume(Wait, command, parameters);
        }

        public double GetS1Volume(WashCommand command, CommandVolumeCalculationParameters parameters)
        {
            return GetS1Volume(Wash, command, parameters);
        }

        public double GetS1Volume(InjectImmobilizationCommand command, CommandVolumeCalculationParameters parameters)
        {
            return GetS1Volume(ImmobilizationInject, command, parameters);
        }

        public double GetS1Volume(WashImmobilizationCommand command, CommandVolumeCalculationParameters parameters)
        {
            return GetS1Volume(ImmobilizationWash, command, parameters);
        }
        
        public double GetS1Volume(DualPartACommand command, CommandVolumeCalculationParameters parameters)
        {
            return GetS1Volume(DualA, command, parameters);
        }

        /// <summary>
        /// Packs its arguments exactly as the GetVolume helper does, so both results for one
        /// command are computed from identical inputs; only the configuration method differs.
        /// </summary>
        private static double GetS1Volume<TCommand>(ICommandConfiguration<TCommand> config, TCommand command, CommandVolumeCalculationParameters parameters)
        {
            return config.S1Volume(new CommandVolumeCalculationParameters<TCommand>(command, parameters.CycleData, parameters.PositionRow));
        }
    }
}
