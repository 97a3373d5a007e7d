// Stand-in for the Common.GateKeeper licence client, which always refuses: the licence server or file cannot be read.
using System;

namespace Common.GateKeeper.Exceptions
{
    public class LicenseSourceUnavailableException : ApplicationException
    {
        public LicenseSourceUnavailableException() : base("The license source is not available.")
        {
        }
    }
}
