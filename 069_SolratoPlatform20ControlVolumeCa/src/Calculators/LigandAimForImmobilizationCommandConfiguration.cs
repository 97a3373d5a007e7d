/*
 * Computes the volume a ligand aim-for immobilization command draws from each kind of position
 * row. It splits rows the same way as the other immobilization calculators, but its base volume is
 * the configured AimForVolume rather than a value from contact time and flow rate. Each call
 * builds two adapters, one over the inject pulse preparation configuration and one over the mix
 * configuration. The extra inject volume is always zero, and the S1 volume comes from the
 * S-position configuration.
 */
using System;
using Solrato.Platform20.Common.MethodBuilder.Configuration;
using Solrato.Platform20.Common.MethodBuilderModel;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Immobilization;
using Solrato.Platform20.Common.Positioning;

namespace Solrato.Platform20.Control.VolumeCalculations.Calculators
{
  public class LigandAimForImmobilizationCommandConfiguration : ICommandVolumeCalculator<LigandAimForImmobilizationCommand>
  {
    private readonly ISPositionConfiguration _sBlockConfiguration;

    public IImmobilizationLigandAimForCommandConfiguration Configuration { get; }

    public LigandAimForImmobilizationCommandConfiguration(IImmobilizationLigandAimForCommandConfiguration configuration, ISPositionConfiguration sBlockConfiguration)
    {
      Configuration = configuration;
      _sBlockConfiguration = sBlockConfiguration;
    }

    /// <inheritdoc />
    public double UsedVolume(CommandVolumeCalculationParameters<LigandAimForImmobilizationCommand> args)
    {
      var instance = args.Command;
      var row = args.PositionRow;
      if (row == null) throw new ArgumentNullException(nameof(args), "args.PositionRow is null");

      double totalVolume = 0;
      int mixFraction = 0;
      double totalVolumeMix = 0;

      InjectConfigurationAdapter<LigandAimForImmobilizationCommand> injectConfiguration =
        new InjectConfigurationAdapter<LigandAimForImmobilizationCommand>(Configuration.InjectPulsePreparation);

      InjectConfigurationAdapter<LigandAimForImmobilizationCommand> mixInjectConfiguration = new InjectConfigurationAdapter<LigandAimForImmobilizationCommand>(Configuration.Mix.MixInjectConfiguration);

      if (instance.IsMix)
      {
        mixFraction = instance.IsMixFractionVariable ? row.MixFraction : instance.MixFraction;
        // Here the mix total is only AimForVolume plus the mix extra; the inject pulse preparation
        // adapter adds nothing to it.
        totalVolumeMix = Configuration.AimForVolume + mixInjectConfiguration.InjectExtraVolumeMix(instance, row);
      }

      // Rows of other types return 0, and so does a MixPosition row when the command does not mix.
      switch (row.PositionRowType)
      {
        case PositionRowType.Injection:
          // Without mixing, the injection row takes AimForVolume alone, with no inject extra. With
          // mixing and a fraction of 25, it gets 75 of 100 parts of the mix total plus the mix
          // adapter's inject extra.
          totalVolume = instance.IsMix
            ? BasicVolumeCalculations.CalculateVolume(totalVolumeMix, 100 - mixFraction, 100) + mixInjectConfiguration.InjectExtraVolume(instance, row)
            : Configuration.AimForVolume;
          // The predip extra is added here only when the command does not use its own predip
          // position.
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
          totalVolume = instance.IsMix ? mixInjectConfiguration.PredipInjectExtraVolume(instance, row) : injectConfiguration.PredipInjectExtraVolume(instance, row);

          break;
      }

      return totalVolume;
    }

    /// <inheritdoc />
    public double InjectExtraVolume(CommandVolumeCalculationParameters<LigandAimForImmobilizationCommand> args) => 0;

    /// <inheritdoc />
    public double S1Volume(CommandVolumeCalculationParameters<LigandAimForImmobilizationCommand> args) => BasicVolumeCalculations.GetS1Volume(args, _sBlockConfiguration);
  }
}
