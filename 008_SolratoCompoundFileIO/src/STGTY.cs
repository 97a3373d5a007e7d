using System;

namespace Solrato.CompoundFile.IO
{
	/// <summary>
	/// Type of storage element responsible for save. 
	/// <para>
	/// <b>Required Namespace(s):</b> System.Runtime.InteropServices
	/// </para>
	/// <para>
	/// <b>See Also:</b> <see cref="IStorage"/>, <see cref="EnumStatStg"/>
	/// </para>
	/// </summary>
	public enum STGTY
	{
		/// <summary>
		/// Element is a storage object.
		/// </summary>
		STGTY_STORAGE = 1,
		/// <summary>
		/// Element is a stream object.
		/// </summary>
		STGTY_STREAM = 2,
		/// <summary>
		/// Element is an ILockBytes object.
		/// </summary>
		STGTY_LOCKBYTES = 3,
		/// <summary>
		/// Element is an IPropertySetStorage object.
		/// </summary>
		STGTY_PROPERTY = 4,
	}
}
