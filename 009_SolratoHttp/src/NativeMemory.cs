/*
 * Owns one HGlobal block sized for at least one T, with Value marshaling a T into and out of it;
 * implicit conversions let an instance pass as an IntPtr or be read as a T. Dispose or the
 * finalizer frees the block once.
 */
using System;
using System.Runtime.InteropServices;

namespace Solrato.Http
{
	sealed class NativeMemory<T> : IDisposable
	{
		public NativeMemory(int size = 0)
		{
			this.Size = Math.Max(size, Marshal.SizeOf<T>());
			this.Pointer = Marshal.AllocHGlobal(this.Size);
		}

		public NativeMemory(T value, int size = 0)
			: this(size)
		{
			this.Value = value;
		}

		/// <summary>
		/// Takes ownership of an existing block; Size stays 0.
		/// </summary>
		public NativeMemory(IntPtr pointer)
		{
			this.Pointer = pointer;
		}

		public IntPtr Pointer { get; private set; }

		public int Size { get; }

		public T Value
		{
			get => Marshal.PtrToStructure<T>(this.Pointer);
			set => Marshal.StructureToPtr(value, this.Pointer, false);
		}

		public void Dispose()
		{
			if (Pointer == IntPtr.Zero)
				return;
			Marshal.FreeHGlobal(this.Pointer);
			this.Pointer = IntPtr.Zero;
			GC.SuppressFinalize(this);
		}

		~NativeMemory()
		{
			this.Dispose();
		}

		public static implicit operator T(NativeMemory<T> pointer) => pointer.Value;
		public static implicit operator IntPtr(NativeMemory<T> pointer) => pointer.Pointer;
	}
}
