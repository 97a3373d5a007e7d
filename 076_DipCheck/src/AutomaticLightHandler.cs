using System.Threading;
using Solrato.InstrumentCommunication;

namespace DipCheck {
    public class AutomaticLightHandler {
        public static string SimulatorWaitCommand = "Wait -i 0.5";


        public AutomaticLightHandler() {

        }

        public static void SetAutomaticLightLevel(object dipLinkExitCodeLockObject, InstrumentLink dipLinkJack1, InstrumentHandler instrumentHandler) {


            // Holding the lock for the whole exchange stops other exit-code handling from using
            // the link part-way through. The first wait makes sure the link is idle before the
            // command is sent.
            lock(dipLinkExitCodeLockObject) {
                
                while(dipLinkJack1.IsBusy) {
                    Thread.Sleep(100);
                }

                dipLinkJack1.StartCommand(instrumentHandler.GetCommand("AutomaticLight"));

                if (dipLinkJack1.ConnectionData.IsSimulator) {
                    /*If it's a simulator we need to queue the command (simulating that it was sent from 
                     * the instrument daemon) to ensure that we get a command reply, else the 
                     * instrument will be busy
                    */
                    dipLinkJack1.QueueCommand(SimulatorWaitCommand);
                }

                // Blocks until the command has completed, with no timeout.
                while (dipLinkJack1.IsBusy) {
                    Thread.Sleep(100);
                }
            }
        }
    }
}
