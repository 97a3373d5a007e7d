/*
 * Computes the volumes an enhancement command needs at one position row. The extra inject volume
 * comes from an adapter over the enhancement inject configuration, and the S1 volume comes from
 * the S-position configuration. The used volume is handed to a shared helper, which receives this
 * calculator itself.
 */
using Solrato.Platform20.Common.MethodBuilder.Configuration;
using Solrato.Platform20.Common.MethodBuilderModel;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Commands;
using Solrato.Platform20.Common.Positioning;

namespace Solrato.Platform20.Control.VolumeCalculations.Calculators
{
  public class EnhancementVolumeCalculator : ICommandVolumeCalculator<EnhancementCommand>
  {
    private readonly IEnhancementCommandConfiguration _configuration;
    private readonly ISPositionConfiguration _sBlockConfiguration;

    public EnhancementVolumeCalculator(IEnhancementCommandConfiguration configuration, ISPositionConfiguration sBlockConfiguration)
    {
      _configuration = configuration;
      _sBlockConfiguration = sBlockConfiguration;
    }

    /// <inheritdoc />
    public double InjectExtraVolume(CommandVolumeCalculationParameters<EnhancementCommand> args)
    {
      EnhancementCommand instance = args.Command;
      ICommandPositionRow row = args.PositionRow;

      InjectConfigurationAdapter<EnhancementCommand> injection = new InjectConfigurationAdapter<EnhancementCommand>(_configuration.EnhancementInjectConfiguration);

      double sample1Volume = injection.InjectExtraVolume(instance, row);
      double predipVolume = injection.PredipInjectExtraVolume(instance, row);

      // A predip row needs only the predip extra. For example, with a sample extra of 20 and a
      // predip extra of 5, this returns 5.
      if (row.PositionRowType == PositionRowType.Predip) return predipVolume;

      // Every other row takes the sample extra. It also carries the predip extra unless the
      // command uses its own predip position: with 20 and 5 that gives 25, or 20 when
      // UsePredipPosition is set.
      return sample1Volume + (instance.UsePredipPosition ? 0 : predipVolume);
    }

    /// <inheritdoc />
    public double S1Volume(CommandVolumeCalculationParameters<EnhancementCommand> args) => BasicVolumeCalculations.GetS1Volume(args, _sBlockConfiguration);

    /// <inheritdoc />
    public double UsedVolume(CommandVolumeCalculationParameters<EnhancementCommand> args) => BasicVolumeCalculations.UsedVolume(args, this);
  }
}
