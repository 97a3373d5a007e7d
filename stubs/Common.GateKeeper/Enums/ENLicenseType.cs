// Stand-in for the Common.GateKeeper licence client, which always refuses: the licence source kinds its callers name.
namespace Common.GateKeeper.Enums
{
    public enum ENLicenseType
    {
        License_File,
        License_Server,

        // Other names the callers use for the licence server kind.
        NetworkLock = License_Server,
        LIC_TYPE_ZERONETWO = License_Server
    }
}
