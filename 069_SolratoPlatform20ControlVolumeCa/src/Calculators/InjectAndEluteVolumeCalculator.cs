/*
 * Computes volumes for an inject-and-elute command, where the used volume depends on the kind of
 * position row being asked about. Contact time, flow rate and deposition volume come from the row
 * when the command marks them variable, and otherwise from the command. An adapter over the
 * inject-and-elute injection configuration adds the extra volume for each row. The extra inject
 * volume is always zero, and the S1 volume comes from the S-position configuration.
 */
using Solrato.Platform20.Common.MethodBuilder.Configuration;
using Solrato.Platform20.Common.MethodBuilderModel;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Commands;
using Solrato.Platform20.Common.Positioning;

namespace Solrato.Platform20.Control.VolumeCalculations.Calculators
{
  public class InjectAndEluteVolumeCalculator : ICommandVolumeCalculator<InjectAndEluteCommand>
  {
    private readonly IInjectAndEluteCommandConfiguration _configuration;
    
    private readonly ISPositionConfiguration _sBlockConfiguration;

    public InjectAndEluteVolumeCalculator(IInjectAndEluteCommandConfiguration configuration, ISPositionConfiguration sBlockConfiguration)
    {
      _configuration = configuration;
      _sBlockConfiguration = sBlockConfiguration;
    }

    /// <inheritdoc />
    public double InjectExtraVolume(CommandVolumeCalculationParameters<InjectAndEluteCommand> args) => 0;

    /// <inheritdoc />
    public double S1Volume(CommandVolumeCalculationParameters<InjectAndEluteCommand> args) => BasicVolumeCalculations.GetS1Volume(args, _sBlockConfiguration);

    /// <inheritdoc />
    public double UsedVolume(CommandVolumeCalculationParameters<InjectAndEluteCommand> args)
    {
      InjectAndEluteCommand instance = args.Command;
      ICommandPositionRow row = args.PositionRow;

      InjectConfigurationAdapter<InjectAndEluteCommand> injectVolumes = new InjectConfigurationAdapter<InjectAndEluteCommand>(_configuration.InjectAndEluteInjectionConfiguration);
      
      // Each Is...Variable flag makes the row's value win over the command's, so rows of one
      // command can use different values.
      int contactTime = instance.IsContactTimeVariable ? row.ContactTime : instance.ContactTime;
      int flowRate = instance.IsFlowRateVariable ? row.FlowRate : instance.FlowRate;
      int depositionVolume = instance.IsDepositionVolumeVariable ? row.DepositionVolume : instance.DepositionVolume;
      int repetitions = instance.Repetitions;

      switch (row.PositionRowType)
      {
        case PositionRowType.Elution:
          return injectVolumes.InjectExtraVolume2(instance, row);
        case PositionRowType.Wash:
          return injectVolumes.InjectExtraVolume4(instance, row);
        case PositionRowType.Deposition:
          return depositionVolume + injectVolumes.InjectExtraVolume3(instance, row);
        case PositionRowType.ReturnPosition:
          // Repetitions scale only the fifth extra, not the deposition volume. A deposition of 50,
          // three repetitions and an extra of 2 give 56.
          return depositionVolume + repetitions * injectVolumes.InjectExtraVolume5(instance, row);
        case PositionRowType.Injection:
          // Injection rows repeat the contact-time volume once per repetition but add the inject
          // extra only once.
          return BasicVolumeCalculations.CalculateVolume(contactTime, flowRate) * repetitions + injectVolumes.InjectExtraVolume(instance, row);
        default:
          // Any other row type gets a single pass, with no repetition factor.
          return BasicVolumeCalculations.CalculateVolume(contactTime, flowRate) + injectVolumes.InjectExtraVolume(instance, row);
      }
    }
  }
}
