/*
 * Owns a native fit handle: zero or -1 count as invalid, and release passes the handle to
 * mFitEndEx, ignoring its error code.
 */
using Microsoft.Win32.SafeHandles;

namespace Solrato.BelbeZo.SafeHandles
{
    internal class FitSafeHandle : SafeHandleZeroOrMinusOneIsInvalid
    {
        public FitSafeHandle(System.IntPtr handle) : base(true)
        {
            SetHandle(handle);
        }

        public System.IntPtr ToIntPtr()
        {
            return DangerousGetHandle();
        }

        protected override bool ReleaseHandle()
        {
            int err = 0;
            NativeMethods.mFitEndEx(handle, ref err);
            return true;
        }
    }
}
