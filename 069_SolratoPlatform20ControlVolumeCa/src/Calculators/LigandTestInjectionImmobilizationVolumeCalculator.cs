/*
 * Computes the volume a ligand test inject command draws from each kind of position row. The base
 * volume comes from contact time and flow rate, read from the row when the command marks them
 * variable. An adapter over the ligand configuration adds the inject and predip extras. When the
 * command mixes, a mix total is split by the mix fraction between the mix solution and injection
 * rows, and a second adapter over the mix configuration supplies their extras. The extra inject
 * volume is always zero, and the S1 volume comes from the S-position configuration.
 */
using System;
using Solrato.Platform20.Common.MethodBuilder.Configuration;
using Solrato.Platform20.Common.MethodBuilderModel;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Immobilization;
using Solrato.Platform20.Common.Positioning;

namespace Solrato.Platform20.Control.VolumeCalculations.Calculators
{
  public class LigandTestInjectionImmobilizationVolumeCalculator : ICommandVolumeCalculator<LigandTestInjectCommand>
  {
    private readonly ISPositionConfiguration _sBlockConfiguration;

    public IImmobilizationLigandTestInjectCommandConfiguration Configuration { get; }

    public LigandTestInjectionImmobilizationVolumeCalculator(IImmobilizationLigandTestInjectCommandConfiguration configuration, ISPositionConfiguration sBlockConfiguration)
    {
      Configuration = configuration;
      _sBlockConfiguration = sBlockConfiguration;
    }

    /// <inheritdoc />
    public double UsedVolume(CommandVolumeCalculationParameters<LigandTestInjectCommand> args)
    {
      var instance = args.Command;
      var row = args.PositionRow;
      if (row == null) throw new ArgumentNullException(nameof(args), "args.PositionRow is null");

      int contactTime = instance.IsContactTimeVariable ? row.ContactTime : instance.ContactTime;
      int flowRate = instance.IsFlowRateVariable ? row.FlowRate : instance.FlowRate;

      double totalVolume = 0;
      int mixFraction = 0;
      double totalVolumeMix = 0;

      // The ligand configuration is used for every command type; there is no choice between
      // analyte and low sample consumption.
      InjectConfigurationAdapter<LigandTestInjectCommand> injectConfiguration = new InjectConfigurationAdapter<LigandTestInjectCommand>(Configuration.LigandConfiguration);

      InjectConfigurationAdapter<LigandTestInjectCommand> mixInjectConfiguration = new InjectConfigurationAdapter<LigandTestInjectCommand>(Configuration.Mix.MixInjectConfiguration);

      if (instance.IsMix)
      {
        mixFraction = instance.IsMixFractionVariable ? row.MixFraction : instance.MixFraction;
        // The mix total counts the ligand adapter's inject and predip extras as well as the mix
        // extra, so these flow into both shares below.
        totalVolumeMix = BasicVolumeCalculations.CalculateVolume(contactTime, flowRate) + mixInjectConfiguration.InjectExtraVolumeMix(instance, row) +
                         injectConfiguration.InjectExtraVolume(instance, row) + injectConfiguration.PredipInjectExtraVolume(instance, row);
      }

      // Unlisted row types leave the total at 0.
      switch (row.PositionRowType)
      {
        case PositionRowType.Injection:
          totalVolume = instance.IsMix
            ? BasicVolumeCalculations.CalculateVolume(totalVolumeMix, 100 - mixFraction, 100) + mixInjectConfiguration.InjectExtraVolume(instance, row)
            : BasicVolumeCalculations.CalculateVolume(contactTime, flowRate) + injectConfiguration.InjectExtraVolume(instance, row);
          // The predip extra comes from the mix adapter when the command mixes and from the ligand
          // adapter otherwise. It is skipped when UsePredipPosition is set.
          totalVolume += instance.UsePredipPosition ? 0 : (instance.IsMix ? mixInjectConfiguration : injectConfiguration).PredipInjectExtraVolume(instance, row);

          break;
        case PositionRowType.MixPosition:
          totalVolume = totalVolumeMix;

          break;
        case PositionRowType.MixSolution:
          totalVolume = BasicVolumeCalculations.CalculateVolume(totalVolumeMix, mixFraction, 100) + mixInjectConfiguration.InjectExtraVolume2(instance, row);
          totalVolume += mixInjectConfiguration.PredipInjectExtraVolume2(instance, row);

          break;
        case PositionRowType.Predip:
          // A predip row returns only the predip extra, whether or not the command uses its own
          // predip position.
          totalVolume = instance.IsMix ? mixInjectConfiguration.PredipInjectExtraVolume(instance, row) : injectConfiguration.PredipInjectExtraVolume(instance, row);

          break;
      }

      return totalVolume;
    }

    /// <inheritdoc />
    public double InjectExtraVolume(CommandVolumeCalculationParameters<LigandTestInjectCommand> args) => 0;

    /// <inheritdoc />
    public double S1Volume(CommandVolumeCalculationParameters<LigandTestInjectCommand> args) => BasicVolumeCalculations.GetS1Volume(args, _sBlockConfiguration);
  }
}
