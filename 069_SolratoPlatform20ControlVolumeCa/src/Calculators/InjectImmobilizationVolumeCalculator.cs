/*
 * Computes the volume an immobilization inject command draws from each kind of position row. When
 * the command mixes, this includes the split between a mix position, a mix solution and the
 * injection row. Each call builds two inject adapters: one over the ligand or
 * low-sample-consumption configuration, chosen by command type, and one over the mix
 * configuration. A mix total is computed once and then divided between rows by the mix fraction.
 * The extra inject volume is always zero, and the S1 volume comes from the S-position
 * configuration.
 */
using System;
using Solrato.Platform20.Common.MethodBuilder.Configuration;
using Solrato.Platform20.Common.MethodBuilderModel;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Immobilization;
using Solrato.Platform20.Common.Positioning;

namespace Solrato.Platform20.Control.VolumeCalculations.Calculators
{
  public class InjectImmobilizationVolumeCalculator : ICommandVolumeCalculator<InjectImmobilizationCommand>
  {
    private readonly IImmobilizationCommandConfiguration _configuration;
    private readonly ISPositionConfiguration _sBlockConfiguration;

    public InjectImmobilizationVolumeCalculator(IImmobilizationCommandConfiguration configuration, ISPositionConfiguration sBlockConfiguration)
    {
      _configuration = configuration;
      _sBlockConfiguration = sBlockConfiguration;
    }

    /// <inheritdoc />
    public double InjectExtraVolume(CommandVolumeCalculationParameters<InjectImmobilizationCommand> args) => 0;

    /// <inheritdoc />
    public double S1Volume(CommandVolumeCalculationParameters<InjectImmobilizationCommand> args) => BasicVolumeCalculations.GetS1Volume(args, _sBlockConfiguration);

    /// <inheritdoc />
    public double UsedVolume(CommandVolumeCalculationParameters<InjectImmobilizationCommand> args)
    {
      var instance = args.Command;
      var row = args.PositionRow;
      if (row == null) throw new ArgumentNullException(nameof(args), "args.PositionRow is null");

      int contactTime = instance.IsContactTimeVariable ? row.ContactTime : instance.ContactTime;
      int flowRate = instance.IsFlowRateVariable ? row.FlowRate : instance.FlowRate;

      double totalVolume = 0;
      int mixFraction = 0;
      double totalVolumeMix = 0;

      // Analyte commands use the ligand inject configuration, and every other command type uses
      // the low sample consumption one.
      InjectConfigurationAdapter<InjectImmobilizationCommand> injectConfiguration = new InjectConfigurationAdapter<InjectImmobilizationCommand>(instance.CommandType == CommandType.Analyte
        ? _configuration.LigandInjectConfiguration
        : _configuration.LowSampleConsumption
      );

      InjectConfigurationAdapter<InjectImmobilizationCommand> mixInjectConfiguration = new InjectConfigurationAdapter<InjectImmobilizationCommand>(_configuration.Mix.MixInjectConfiguration);

      // The mix total holds the contact-time volume plus the mix extra and the main adapter's
      // inject and predip extras. Without mixing it stays 0, so a MixPosition row then yields 0.
      if (instance.IsMix)
      {
        mixFraction = instance.IsMixFractionVariable ? row.MixFraction : instance.MixFraction;
        totalVolumeMix = BasicVolumeCalculations.CalculateVolume(contactTime, flowRate) + mixInjectConfiguration.InjectExtraVolumeMix(instance, row) +
                         injectConfiguration.InjectExtraVolume(instance, row) + injectConfiguration.PredipInjectExtraVolume(instance, row);
      }

      // Row types not listed here return 0.
      switch (row.PositionRowType)
      {
        case PositionRowType.Injection:
          // The Injection and MixSolution rows take complementary shares of the mix total. With a
          // mix fraction of 30, this row passes 70 of 100 and the mix solution row passes 30 of
          // 100.
          totalVolume = instance.IsMix
            ? BasicVolumeCalculations.CalculateVolume(totalVolumeMix, 100 - mixFraction, 100) + mixInjectConfiguration.InjectExtraVolume(instance, row)
            : BasicVolumeCalculations.CalculateVolume(contactTime, flowRate) + injectConfiguration.InjectExtraVolume(instance, row);
          // When the command has no separate predip position, the injection row is also charged
          // the predip extra, taken from the mix adapter if the command mixes.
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
  }
}
