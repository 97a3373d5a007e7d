/*
 * Bundles the settings the method builder needs for each instrument command into one object behind
 * IInstrumentCommandConfiguration. Every value arrives through the constructor and is not changed
 * afterwards: the private setters are used only by the constructor, and four properties have no
 * setter at all. The reader fills it either from configuration text or, through
 * ReadNullConfiguration, with null for every sub-configuration and only the bottle minimum volume
 * set. No argument is checked, so a null passed in is exactly what callers later read back from
 * the matching property.
 */
using Solrato.Platform20.Common.MethodBuilder.Configuration;

namespace Solrato.Platform20.Control.Configuration.InstrumentCommandConfiguration
{
    public class InstrumentCommandConfiguration : IInstrumentCommandConfiguration
    {
        public ISampleCommandConfiguration SampleCommandConfiguration { get; private set; }
        public IRegenerationCommandConfiguration RegenerationCommandConfiguration { get; private set; }
        /// <summary>
        /// Shares its type with RegenerationCommandConfiguration, so the constructor cannot tell
        /// the two apart: swapping the ninth and tenth arguments still compiles but silently
        /// exchanges normal and high-viscosity regeneration settings.
        /// </summary>
        public IRegenerationCommandConfiguration RegenerationHighViscosityCommandConfiguration { get; private set; }
        public IAbaCommandConfiguration AbaCommandConfiguration { get; private set; }
        public IAbaOneNeedleCommandConfiguration AbaOneNeedleCommandConfiguration { get; private set; }
        public IDualCommandConfiguration DualCommandConfiguration { get; private set; }
        /// <summary>
        /// Shares its type with WashCommandConfiguration, so the two are told apart only by
        /// position: carry-over is the 11th constructor argument and wash is the 14th.
        /// </summary>
        public IInjectConfiguration CarryOverCommandConfiguration { get; private set; }
        public IEnhancementCommandConfiguration EnhancementCommandConfiguration { get; private set; }
        public ICaptureCommandConfiguration CaptureCommandConfiguration { get; private set; }
        public ISingleCycleKineticsCommandConfiguration SingleCycleKineticsCommandConfiguration { get; private set; }
        public ISolventCorrectionClassicCommandConfiguration SolventCorrectionClassicCommandConfiguration { get; private set; }
        public IInjectConfiguration WashCommandConfiguration { get; private set; }
        public IWaitCommandConfiguration WaitCommandConfiguration { get; private set; }
        public IImmobilizationCommandConfiguration ImmobilizationCommandConfiguration { get; private set; }
        public ITempsConfiguration TempsConfiguration { get; private set; }
        public IFlowCommandConfiguration FlowCommandConfiguration { get; private set; }
        public ISPositionConfiguration SPositionConfiguration { get; private set; }
        public IChangeAllConfiguration ChangeAllConfiguration { get; private set; }
        /// <summary>
        /// A plain integer rather than a sub-configuration; the reader passes a fixed 100000 here
        /// in both Read and ReadNullConfiguration instead of reading it from text.
        /// </summary>
        public int BottleMinVolume { get; private set; }
        /// <summary>
        /// This property and the three after it have no setter, so only the constructor can assign
        /// them; the private-set properties above could still be reassigned from inside the class.
        /// </summary>
        public IImmobilizationLigandAimForCommandConfiguration ImmobilizationLigandAimForCommandConfiguration { get; }
        public IImmobilizationLigandTestInjectCommandConfiguration ImmobilizationLigandTestInjectCommandConfiguration { get; }
        public IPolyCommandConfiguration PolyCommandConfiguration { get; }
        public IInjectAndEluteCommandConfiguration InjectAndEluteCommandConfiguration { get; }
        /// <summary>
        /// The parameter order differs from both the property declaration order and the assignment
        /// order below, so callers must follow this parameter list. Several parameters share an
        /// interface type, so a misplaced argument is not caught by the compiler; the reader's
        /// calls are written in this exact order.
        /// </summary>
        public InstrumentCommandConfiguration(IImmobilizationCommandConfiguration immobilizationCommandConfiguration,
                                              ISampleCommandConfiguration sampleCommandConfiguration,
                                              IAbaCommandConfiguration abaCommandConfiguration,
                                              IAbaOneNeedleCommandConfiguration abaOneNeedleCommandConfiguration,
                                              IDualCommandConfiguration dualCommandConfiguration,
                                              ICaptureCommandConfiguration captureCommandConfiguration,
                                              IEnhancementCommandConfiguration enhancementCommandConfiguration,
                                              IInjectAndEluteCommandConfiguration injectAndEluteCommandConfiguration,
                                              IRegenerationCommandConfiguration regenerationCommandConfiguration,
                                              IRegenerationCommandConfiguration regenerationHighViscosityCommandConfiguration,
                                              IInjectConfiguration carryOverCommandConfiguration,
                                              ISingleCycleKineticsCommandConfiguration singleCycleKineticsCommandConfiguration,
                                              ISolventCorrectionClassicCommandConfiguration solventCorrectionClassicCommandConfiguration,
                                              IInjectConfiguration washCommandConfiguration,
                                              IWaitCommandConfiguration waitCommandConfiguration,
                                              ITempsConfiguration tempsConfiguration,
                                              IFlowCommandConfiguration flowCommandConfiguration,
                                              ISPositionConfiguration sPositionConfiguration,
                                              IChangeAllConfiguration changeAllConfiguration,
                                              int bottleMinVolume,
                                              IImmobilizationLigandAimForCommandConfiguration immobilizationLigandAimForCommandConfiguration,
                                              IImmobilizationLigandTestInjectCommandConfiguration immobilizationLigandTestInjectCommandConfiguration,
                                              IPolyCommandConfiguration polyCommandConfiguration)
        {
            ImmobilizationCommandConfiguration = immobilizationCommandConfiguration;
            SampleCommandConfiguration = sampleCommandConfiguration;
            AbaCommandConfiguration = abaCommandConfiguration;
            AbaOneNeedleCommandConfiguration = abaOneNeedleCommandConfiguration;
            DualCommandConfiguration = dualCommandConfiguration;
            RegenerationCommandConfiguration = regenerationCommandConfiguration;
            RegenerationHighViscosityCommandConfiguration = regenerationHighViscosityCommandConfiguration;
            CarryOverCommandConfiguration = carryOverCommandConfiguration;
            EnhancementCommandConfiguration = enhancementCommandConfiguration;
            CaptureCommandConfiguration = captureCommandConfiguration;
            SingleCycleKineticsCommandConfiguration = singleCycleKineticsCommandConfiguration;
            SolventCorrectionClassicCommandConfiguration = solventCorrectionClassicCommandConfiguration;
            WashCommandConfiguration = washCommandConfiguration;
            WaitCommandConfiguration = waitCommandConfiguration;
            TempsConfiguration = tempsConfiguration;
            FlowCommandConfiguration = flowCommandConfiguration;
            SPositionConfiguration = sPositionConfiguration;
            ChangeAllConfiguration = changeAllConfiguration;
            BottleMinVolume = bottleMinVolume;
            ImmobilizationLigandAimForCommandConfiguration = immobilizationLigandAimForCommandConfiguration;
            ImmobilizationLigandTestInjectCommandConfiguration = immobilizationLigandTestInjectCommandConfiguration;
            PolyCommandConfiguration = polyCommandConfiguration;
            // Passed as the eighth argument but assigned last; the order of assignment has no
            // effect because no assignment reads another property.
            InjectAndEluteCommandConfiguration = injectAndEluteCommandConfiguration;
        }
    }
}
