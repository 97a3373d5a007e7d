/*
 * Looks up an instrument configuration by instrument type, and can check whether one exists.
 */
namespace Solrato.Platform20.Common.MethodBuilderModel.Visitor
{
	using Solrato.Platform20.DAL.Entity.Models;

	public interface IInstrumentConfigurations
	{
		bool HasConfigurationForInstrument(InstrumentType instrumentType);

		InstrumentConfiguration GetConfiguration(InstrumentType instrumentType);

	}
}
