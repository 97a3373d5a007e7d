using System.Text;

namespace Solrato.Platform20.Control.InstrumentManagement.Utilities
{
	/// <summary>
	/// This interface wraps a few file system operations and can be mocked out for
	/// unit testing purposes.
	/// </summary>
	public interface IFileUtilities
	{
		/// <summary>
		/// Checks if a file exists with a given file name.
		/// </summary>
		/// <param name="fileName">The file name to check. Full path is preferred but not required.</param>
		/// <returns>True if the file is found, false if not.</returns>
		bool Exists(string fileName);

		/// <summary>
		/// Wraps <see cref="System.IO.File.Move(string,string)"/> for optional unit testing purposes.
		/// </summary>
		/// <param name="source">The source path.</param>
		/// <param name="destination">The destination path.</param>
		void Move(string source, string destination);

		/// <summary>
		/// Deletes a file if it exists.
		/// </summary>
		/// <param name="fileName">The file name to delete. Full path is preferred but not required.</param>
		void DeleteIfExists(string fileName);

		/// <summary>
		/// Writes the given text content to a file using the given encoding. If the files does not exist, it will be created. If the file does exist, it will be overwritten.
		/// </summary>
		/// <param name="fileName">The file name to write to. Full path is preferred but not required.</param>
		/// <param name="content">The content to write to the file</param>
		/// <param name="encoding">The encoding to use to write the content</param>
		void WriteAllText(string fileName, string content, Encoding encoding);
	}
}
