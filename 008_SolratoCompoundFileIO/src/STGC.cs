namespace Solrato.CompoundFile.IO
{
	/// <summary>
	/// A list of enumeration STGC_xxx values that identify specialized behaviors that the commit operation can provide. 
	/// <para>
	/// <b>Required Namespace(s):</b> System.Runtime.InteropServices
	/// </para>
	/// </summary>
	public enum STGC
	{
		/// <summary>
		/// Normal flags for storage commit.
		/// </summary>
		STGC_DEFAULT = 0,
		/// <summary>
		/// Meaningful only for transacted implementations, this flag directs the commit method to commit changes even if another user has committed changes since the opening of this storage.
		/// </summary>
		STGC_OVERWRITE = 1,
		/// <summary>
		/// Meaningful only for transacted implementations, this flag directs the commit method to return an error (STG_E_NOTCURRENT) if another user has committed changes to this storage since the opening of the storage. 
		/// Note  
		/// If multiple users have this storage open, the first call to the commit method that specifies this flag commits changes immediately. Subsequent calls return an STG_E_NOTCURRENT error. 
		/// 
		/// </summary>
		STGC_ONLYIFCURRENT = 2,
		/// <summary>
		/// This flag is not currently implemented and a call using this constant succeeds but has no effect, not even to update the buffer cache. 
		/// </summary>
		STGC_DANGEROUSLYCOMMITMERELYTODISKCACHE = 4,
		/// <summary>
		/// This flag is an optimization flag for use with the exclusive transacted mode. It requests that the storage implementation attempt to write prologues in their final positions, to be overwritten later with the actual data. 
		/// </summary>
		STGC_CONSOLIDATE = 8,
	}
}
