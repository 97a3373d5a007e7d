/*
 * Exported through MEF as the factory that makes instrument runners for one assigned instrument.
 * AssignInstrument has to be called before InstrumentAddress or CreateRunner is used, because both
 * read the address from that instrument.
 */
using System.ComponentModel.Composition;

using Solrato.InstrumentCommunication;
using Solrato.Platform20.Control.Interfaces;

namespace Solrato.Platform20.Control.InstrumentManagement
{
    [Export(typeof(IInstrumentCommunicationFactory))]
    public class InstrumentCommunicationFactory : IInstrumentCommunicationFactory
    {        
        IInstrument _instrument;

        [ImportingConstructor]
        public InstrumentCommunicationFactory()
        {
        }

        ///<inheritdoc cref="IInstrumentCommunicationFactory.AssignInstrument "/>
        public void AssignInstrument(IInstrument instrument)
        {
            _instrument = instrument;
        }

        public InstrumentAddress InstrumentAddress
        {
            get
            {
                return _instrument.Address;
            }
        }

        /// <summary>
        /// Each call returns a new InstrumentRun bound to the address read at the time of the call.
        /// </summary>
        public IInstrumentRun CreateRunner()
        {
            return new InstrumentRun(InstrumentAddress);
        }
    }
}
