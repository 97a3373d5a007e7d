namespace Solrato.CompoundFile.IO
{
	/// <summary>
	/// Defines the storage file format.
	/// <para>
	/// <b>Required Namespace(s):</b> System.Runtime.InteropServices
	/// </para>
	/// </summary>
	public enum STGFMT
	{
		/// <summary>
		/// The storage file is a new file, which will be of the format previously created. Can also be any Microsoft® Access file and any other summary-info-based file.
		/// <para>
		/// <b>Required Namespace(s):</b> System.Runtime.InteropServices
		/// </para>
		/// </summary>
		STGFMT_STORAGE = 0,
		/// <summary>
		/// The storage file is going to be used as a stream, in which case the enumerators will not be used. 
		/// </summary>
		STGFMT_FILE = 3,
		/// <summary>
		/// Reserved; do not use.
		/// </summary>
		STGFMT_ANY = 4,
		/// <summary>
		/// Reserved; do not use.
		/// </summary>
		STGFMT_DOCFILE = 5,
	}
}
