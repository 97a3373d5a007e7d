using System;

namespace Solrato.CompoundFile.IO
{
	/// <summary>
	/// STGM_xxx flags that give the access, sharing and creation mode of a storage or stream.
	/// </summary>
	[Flags]
	public enum STGM : uint
	{
		/// <summary>
		/// Direct mode; also the value of STGM_READ.
		/// </summary>
		DIRECT = 0x00000000,
		READWRITE = 0x00000002,
		SHARE_EXCLUSIVE = 0x00000010,
		/// <summary>
		/// An existing element of the same name is replaced.
		/// </summary>
		CREATE = 0x00001000,
	}
}
