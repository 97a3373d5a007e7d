using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using FILETIME = System.Runtime.InteropServices.ComTypes.FILETIME;
using STATSTG = System.Runtime.InteropServices.ComTypes.STATSTG;

namespace Solrato.CompoundFile.IO
{
	/// <summary>
	/// The OLE structured storage interface (IStorage). Calls go through vtable slots in
	/// declaration order, so the members follow the native interface exactly.
	/// </summary>
	[ComImport]
	[Guid("0000000b-0000-0000-C000-000000000046")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IStorage
	{
		void CreateStream([MarshalAs(UnmanagedType.LPWStr)] string pwcsName, uint grfMode, uint reserved1, uint reserved2, out IStream ppstm);
		void OpenStream([MarshalAs(UnmanagedType.LPWStr)] string pwcsName, IntPtr reserved1, uint grfMode, uint reserved2, out IStream ppstm);
		void CreateStorage([MarshalAs(UnmanagedType.LPWStr)] string pwcsName, uint grfMode, uint reserved1, uint reserved2, out IStorage ppstg);
		void OpenStorage([MarshalAs(UnmanagedType.LPWStr)] string pwcsName, IStorage pstgPriority, uint grfMode, IntPtr snbExclude, uint reserved, out IStorage ppstg);
		void CopyTo(uint ciidExclude, [MarshalAs(UnmanagedType.LPArray)] Guid[] rgiidExclude, IntPtr snbExclude, IStorage pstgDest);
		void MoveElementTo([MarshalAs(UnmanagedType.LPWStr)] string pwcsName, IStorage pstgDest, [MarshalAs(UnmanagedType.LPWStr)] string pwcsNewName, uint grfFlags);
		void Commit(STGC grfCommitFlags);
		void Revert();
		void EnumElements(uint reserved1, IntPtr reserved2, uint reserved3, out IEnumSTATSTG ppenum);
		void DestroyElement([MarshalAs(UnmanagedType.LPWStr)] string pwcsName);
		void RenameElement([MarshalAs(UnmanagedType.LPWStr)] string pwcsOldName, [MarshalAs(UnmanagedType.LPWStr)] string pwcsNewName);
		void SetElementTimes([MarshalAs(UnmanagedType.LPWStr)] string pwcsName, FILETIME pctime, FILETIME patime, FILETIME pmtime);
		void SetClass([In] ref Guid clsid);
		void SetStateBits(uint grfStateBits, uint grfMask);
		void Stat(out STATSTG pstatstg, uint grfStatFlag);
	}

	/// <summary>
	/// Enumerator of the elements of a storage (IEnumSTATSTG); only its first slot, Next, is called.
	/// </summary>
	[ComImport]
	[Guid("0000000d-0000-0000-C000-000000000046")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IEnumSTATSTG
	{
		/// <summary>
		/// Returns 0 (S_OK) while celt elements were fetched, 1 (S_FALSE) at the end.
		/// </summary>
		[PreserveSig]
		uint Next(uint celt, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 0), Out] STATSTG[] rgelt, out uint pceltFetched);
	}
}
