using System.Runtime.InteropServices;

namespace Solrato.CompoundFile.IO
{
	/// <summary>
	/// Indicates whether a statistics call should return the element name in the STATSTG structure.
	/// <para>
	/// <b>Required Namespace(s):</b> System.Runtime.InteropServices
	/// </para>
	/// </summary>
	public enum STATFLAG : uint
	{
		/// <summary>
		/// The STATSTG.pwcsName member points to a string allocated by the callee.
		/// </summary>
		STATFLAG_DEFAULT = 0x00000000,
		/// <summary>
		/// The STATSTG.pwcsName member must be NULL.
		/// </summary>
		STATFLAG_NONAME = 0x00000001,
		/// <summary>
		/// Not implemented; should not be used.
		/// </summary>
		STATFLAG_NOOPEN = 0x00000002,
	}
}
