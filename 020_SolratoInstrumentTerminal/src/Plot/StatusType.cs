/*
 * Value kinds, from none through Boolean, numeric and string to ExitCode.
 */
namespace Solrato.InstrumentTerminal.Plot
{
	public enum StatusType
	{
		None,
		Boolean,
		Integer,
		UInt,
		Double,
		String,
		ExitCode,
	}
}
