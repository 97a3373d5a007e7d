/*
 * Holds one settable flag, FreezeUpdates, and nothing else.
 */
namespace Solrato.Platform20.Control.MethodRun
{
    public class ClientUpdateRegulator
    {
        public bool FreezeUpdates { get; set; }

        public ClientUpdateRegulator()
        {
        }
    }
}
