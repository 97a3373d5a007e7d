/*
 * Which reagent rack is selected: none, ReagA or ReagB.
 */
namespace InstrumentSimulator
{
	public enum Series1Rack
	{
		None,
		ReagA,
		ReagB
	}
}
