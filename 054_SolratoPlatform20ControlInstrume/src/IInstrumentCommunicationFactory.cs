using Solrato.InstrumentCommunication;

namespace Solrato.Platform20.Control.InstrumentManagement
{
	/// <summary>
	/// Factory  class with a single method that returns object for handling communication with instrument.
	/// This enables different implementations which makes testing easier.
	/// </summary>
	public interface IInstrumentCommunicationFactory
	{
		/// <summary>
		/// Creation method. Creates new instance of class that implements <see cref="IInstrumentRun"/>
		/// </summary>
		/// <returns/>
		IInstrumentRun CreateRunner();
	}
}
