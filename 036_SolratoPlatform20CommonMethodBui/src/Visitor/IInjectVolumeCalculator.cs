namespace Solrato.Platform20.Common.MethodBuilderModel.Visitor
{
	using Solrato.Platform20.Common.MethodBuilderModel.Models.Commands;
	using Solrato.Platform20.Common.MethodBuilderModel.Models.Immobilization;

	/// <summary>
	/// Holds one overload per command type, so the overload picked follows the static type of the
	/// argument. A new command type needs both a GetVolume and a GetS1Volume overload here.
	/// </summary>
	public interface IInjectVolumeCalculator
	{
		/// <summary>
		/// Returns the inject volume for the command as a double. Each type is handled by its own
		/// overload.
		/// </summary>
		double GetVolume(AbaCommand command, CommandVolumeCalculationParameters parameters);

		double GetVolume(AnalyteCommand command, CommandVolumeCalculationParameters parameters);

		double GetVolume(CarryOverCommand command, CommandVolumeCalculationParameters parameters);

		double GetVolume(CaptureCommand command, CommandVolumeCalculationParameters parameters);

		double GetVolume(DualCommand command, CommandVolumeCalculationParameters parameters);

		double GetVolume(DualPartACommand command, CommandVolumeCalculationParameters parameters);

		double GetVolume(EnhancementCommand command, CommandVolumeCalculationParameters parameters);

		double GetVolume(GeneralCommand command, CommandVolumeCalculationParameters parameters);

		double GetVolume(RegenerationCommand command, CommandVolumeCalculationParameters parameters);

		double GetVolume(SingleCycleKineticsCommand command, CommandVolumeCalculationParameters parameters);

		double GetVolume(SolventCorrectionClassicCommand command, CommandVolumeCalculationParameters parameters);

		double GetVolume(WaitCommand command, CommandVolumeCalculationParameters parameters);

		double GetVolume(WashCommand command, CommandVolumeCalculationParameters parameters);

		double GetVolume(InjectImmobilizationCommand command, CommandVolumeCalculationParameters parameters);

		double GetVolume(WashImmobilizationCommand command, CommandVolumeCalculationParameters parameters);

		/// <summary>
		/// The S1 overloads cover the same command types as GetVolume and give the S1 volume for
		/// each one.
		/// </summary>
		double GetS1Volume(AbaCommand command, CommandVolumeCalculationParameters parameters);

		double GetS1Volume(AnalyteCommand command, CommandVolumeCalculationParameters parameters);

		double GetS1Volume(CarryOverCommand command, CommandVolumeCalculationParameters parameters);

		double GetS1Volume(CaptureCommand command, CommandVolumeCalculationParameters parameters);

		double GetS1Volume(DualCommand command, CommandVolumeCalculationParameters parameters);

		double GetS1Volume(DualPartACommand command, CommandVolumeCalculationParameters parameters);

		double GetS1Volume(EnhancementCommand command, CommandVolumeCalculationParameters parameters);

		double GetS1Volume(GeneralCommand command, CommandVolumeCalculationParameters parameters);

		double GetS1Volume(RegenerationCommand command, CommandVolumeCalculationParameters parameters);

		double GetS1Volume(SingleCycleKineticsCommand command, CommandVolumeCalculationParameters parameters);

		double GetS1Volume(SolventCorrectionClassicCommand command, CommandVolumeCalculationParameters parameters);

		double GetS1Volume(WaitCommand command, CommandVolumeCalculationParameters parameters);

		double GetS1Volume(WashCommand command, CommandVolumeCalculationParameters parameters);

		double GetS1Volume(InjectImmobilizationCommand command, CommandVolumeCalculationParameters parameters);

		double GetS1Volume(WashImmobilizationCommand command, CommandVolumeCalculationParameters parameters);

	}
}
