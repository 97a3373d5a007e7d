using System;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;

namespace Solrato.BelbeZo.SafeHandles
{
    /// <summary>
    /// Unmanaged block of curve values (single or double) passed to the native routines as a
    /// fixed memory handle, or taken over from them. The block is freed when the handle is disposed.
    /// NoPoints may be lowered after a native call that removed points.
    /// </summary>
    internal class GlobalMemoryHandle : SafeHandleZeroOrMinusOneIsInvalid
    {
        private readonly DataType _dataType;
        private int _noPoints;

        public GlobalMemoryHandle(double[] values) : this(Marshal.AllocHGlobal(values.Length * sizeof(double)), values.Length, DataType.BDT_DBL)
        {
            Marshal.Copy(values, 0, handle, values.Length);
        }

        public GlobalMemoryHandle(float[] values) : this(Marshal.AllocHGlobal(values.Length * sizeof(float)), values.Length, DataType.BDT_SINGLE)
        {
            Marshal.Copy(values, 0, handle, values.Length);
        }

        /// <summary>
        /// Takes over a block holding noPoints values of dataType, e.g. one the native side allocated.
        /// </summary>
        public GlobalMemoryHandle(IntPtr memory, int noPoints, DataType dataType) : base(true)
        {
            SetHandle(memory);
            _noPoints = noPoints;
            _dataType = dataType;
        }

        public int NoPoints
        {
            get { return _noPoints; }
            set { _noPoints = value; }
        }

        public DataType DataType
        {
            get { return _dataType; }
        }

        public IntPtr ToIntPtr
        {
            get { return DangerousGetHandle(); }
        }

        public double[] ToDoubleArray()
        {
            var values = new double[_noPoints];
            Marshal.Copy(handle, values, 0, _noPoints);
            return values;
        }

        public float[] ToSingleArray()
        {
            var values = new float[_noPoints];
            Marshal.Copy(handle, values, 0, _noPoints);
            return values;
        }

        protected override bool ReleaseHandle()
        {
            Marshal.FreeHGlobal(handle);
            return true;
        }
    }
}
