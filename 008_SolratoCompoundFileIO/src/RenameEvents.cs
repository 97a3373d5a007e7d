namespace Solrato.CompoundFile.IO
{
	/// <summary>
	/// The type of event handler that responds to changes in the names of substorages and streams in an open structured storage file.
	/// <para>
	/// <b>Required Namespace(s):</b> System.Runtime.InteropServices
	/// </para>
	/// <para>
	/// <b>See Also:</b> <see cref="IStorage"/>
	/// </para>
	/// </summary>
	public delegate void RenameHandler(object o, RenameEventArgs e);
}
