/*
 * Instrument models with explicit values; Unknown is 0 and the enum default.
 */
namespace InstrumentSimulator.Model
{
	public enum InstrumentTypeId
	{
		Unknown = 0,
		Solrato8K = 1,
		Solrato8KModel2018 = 2,
		Solrato8kPlus = 3,
		Solrato1K = 4,
		Solrato1kPlus = 5,
		Solrato1sPlus = 6,
		RUdolf = 7,
		RUdolfPlus = 8
	}
}
