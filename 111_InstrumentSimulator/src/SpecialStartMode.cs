/*
 * How the simulator starts: normally, set to exit, or set to restart.
 */
namespace InstrumentSimulator
{
	public enum SpecialStartMode
	{
		None,
		Exit,
		Restart
	}
}
