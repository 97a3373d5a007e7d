/*
 * Boot options read by SimulatorBootstrap: automatic safe boot is on by default and forced safe
 * boot is off.
 */
namespace Solrato.InstrumentCommunication.Simulator
{
    class SimulatorParameters
    {
        public bool EnableAutomaticSafeboot { get; set; }
        public bool ForceSafeBoot { get; set; }

        public SimulatorParameters()
        {
            EnableAutomaticSafeboot = true;
            ForceSafeBoot = false;
        }
    }
}
