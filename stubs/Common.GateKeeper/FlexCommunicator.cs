// Stand-in for the Common.GateKeeper licence client, which always refuses: the FLEXlm calls it wraps.
// No licence server or library is present, so no job opens, nothing can be checked out and no list can be read.
using System;

namespace Common.GateKeeper
{
    public interface IFlexInterface
    {
    }

    public enum LM_CONST
    {
        LM_E_NONE = 0,
        LM_CANTCONNECT = -15
    }

    public class FLEX_Communicator
    {
        public int NewJob(out IntPtr jobHandle, string licenseHostOrPath)
        {
            jobHandle = IntPtr.Zero;
            return (int)LM_CONST.LM_CANTCONNECT;
        }

        public void ReleaseJobHandle(IntPtr jobHandle)
        {
        }

        public int CheckoutFeature(IntPtr jobHandle, string feature, string version, int howMany, int flags) => (int)LM_CONST.LM_CANTCONNECT;

        public int CheckinFeature(IntPtr jobHandle, string feature, int keep) => (int)LM_CONST.LM_CANTCONNECT;

        public int CheckinAllFeaturesOnHost(IntPtr jobHandle, string feature, string user, string host, string display) => (int)LM_CONST.LM_CANTCONNECT;

        public int Heartbeat(IntPtr jobHandle, ref int timeChanged, int minutes) => (int)LM_CONST.LM_CANTCONNECT;

        public int GetFeatureInfo(IntPtr jobHandle, string feature, string version, ref int inUse, ref int configured, ref int queued) => (int)LM_CONST.LM_CANTCONNECT;

        public IntPtr GetFeatureList(IntPtr jobHandle) => IntPtr.Zero;

        public IntPtr GetFeature(IntPtr featureList, int index) => IntPtr.Zero;

        public IntPtr GetUserList(IntPtr jobHandle, string feature) => IntPtr.Zero;

        public IntPtr NextUser(IntPtr user) => IntPtr.Zero;

        public IntPtr GetUserName(IntPtr user) => IntPtr.Zero;

        public IntPtr GetHostName(IntPtr user) => IntPtr.Zero;

        public int GetNumberOfCheckoutLicenses(IntPtr user) => 0;
    }
}
