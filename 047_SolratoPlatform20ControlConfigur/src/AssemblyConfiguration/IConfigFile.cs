using System.Diagnostics.CodeAnalysis;

namespace Solrato.Platform20.Control.Configuration.AssemblyConfiguration
{
    /// <summary>
    /// Interface for a config file.
    /// </summary>
	public interface IConfigFile
	{
        /// <summary>
        /// Gets the path to the file in the file system, if exists.
        /// </summary>
        string FilePath { get; }

        /// <summary>
        /// Gets the entry string for a path.
        /// </summary>
        /// <param name="path">The path (relative to the config file root)</param>
        /// <returns>The string entry if found; otherwise null</returns>
        string GetEntry(string path);

        /// <summary>
        /// Gets the sub section defined at a path as a IConfigFile
        /// </summary>
        /// <param name="path">The path of the subsection</param>
        /// <returns>A new config file that contains the subsection</returns>
        IConfigFile GetSubsectionAsConfigFile(string path);

        /// <summary>
        /// Gets the file name of the file without its path.
        /// </summary>
        string FileName { get; }

		/// <summary>
		/// Returns a text copy of the file.
		/// </summary>
		/// <returns></returns>
		[SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
		string GetAsText();
	}
	
}
