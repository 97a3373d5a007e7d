/*
 * Tray location. Upper and Lower share the values of Shelf1 and Shelf2.
 */
namespace InstrumentSimulator.Model
{
	public enum TrayInSampleCompartment
	{
		Undefined = -1,
		None = 0,
		Upper = 1,
		Lower = 2,
		Shelf1 = 1,
		Shelf2 = 2,
		Shelf3 = 3,
		Shelf4 = 4,
		Shelf5 = 5,
		Shelf6 = 6,
	}
}
