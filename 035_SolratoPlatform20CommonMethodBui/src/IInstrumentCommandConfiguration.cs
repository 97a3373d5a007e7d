/*
 * Gathers the per-command configuration objects into one root, so a caller holding it can reach
 * each command's inject settings and ParameterRange limits through its properties. Some interfaces
 * are reused for different commands. RegenerationCommandConfiguration and
 * RegenerationHighViscosityCommandConfiguration share IRegenerationCommandConfiguration.
 * CarryOverCommandConfiguration and WashCommandConfiguration each expose a bare
 * IInjectConfiguration. BottleMinVolume is the only plain value at this level.
 */
namespace Solrato.Platform20.Common.MethodBuilder.Configuration
{
    public interface IInstrumentCommandConfiguration
    {
        ISampleCommandConfiguration SampleCommandConfiguration { get; }
        IRegenerationCommandConfiguration RegenerationCommandConfiguration { get; }
        /// <summary>
        /// Has the same shape as the regular regeneration settings, so the two sets can differ only
        /// in their values.
        /// </summary>
        IRegenerationCommandConfiguration RegenerationHighViscosityCommandConfiguration { get; }
        IAbaCommandConfiguration AbaCommandConfiguration { get; }
        IAbaOneNeedleCommandConfiguration AbaOneNeedleCommandConfiguration { get; }
        IDualCommandConfiguration DualCommandConfiguration { get; }
        IInjectConfiguration CarryOverCommandConfiguration { get; }
        IEnhancementCommandConfiguration EnhancementCommandConfiguration { get; }
        ICaptureCommandConfiguration CaptureCommandConfiguration { get; }
        ISingleCycleKineticsCommandConfiguration SingleCycleKineticsCommandConfiguration { get; }
        ISolventCorrectionClassicCommandConfiguration SolventCorrectionClassicCommandConfiguration { get; }
        IInjectConfiguration WashCommandConfiguration { get; }
        IWaitCommandConfiguration WaitCommandConfiguration { get; }
        IImmobilizationCommandConfiguration ImmobilizationCommandConfiguration { get; }
        ITempsConfiguration TempsConfiguration { get; }
        IFlowCommandConfiguration FlowCommandConfiguration { get; }
        ISPositionConfiguration SPositionConfiguration { get; }
        IChangeAllConfiguration ChangeAllConfiguration { get; }
        int BottleMinVolume { get; }
        IImmobilizationLigandAimForCommandConfiguration ImmobilizationLigandAimForCommandConfiguration { get; }
        IImmobilizationLigandTestInjectCommandConfiguration ImmobilizationLigandTestInjectCommandConfiguration { get; }
        IPolyCommandConfiguration PolyCommandConfiguration { get; }
        IInjectAndEluteCommandConfiguration InjectAndEluteCommandConfiguration { get; }
    }
}
