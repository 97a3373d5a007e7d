namespace Solrato.Platform20.Common.MethodBuilderModel.Visitor
{
	using Solrato.Platform20.Common.MethodBuilderModel.Models;

	/// <summary>
	/// Gives the inject volume and the S1 volume of a command; implementations dispatch on the
	/// command's runtime type.
	/// </summary>
	public interface IInjectVolumeCalculator
	{
		double GetVolume(BaseCommand command, CommandVolumeCalculationParameters parameters);

		double GetS1Volume(BaseCommand command, CommandVolumeCalculationParameters parameters);
	}
}
