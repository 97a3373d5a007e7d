/*
 * Contract for reading a process id from text output; it returns false when no id is found.
 */
namespace InstrumentSimulator.ErrorSimulation
{
	public interface IProcessIdFinder
	{
		bool TryFindProcessId(string output, out int processId);
	}
}
