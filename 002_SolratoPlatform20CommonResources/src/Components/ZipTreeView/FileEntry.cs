/*
 * Holds one archive entry's full path, its last path segment and its whole content as text, fixed
 * at construction and compared by reference.
 */
namespace Solrato.Platform20.Common.Resources.Components.ZipTreeView
{
    public class FileEntry
    {
        public FileEntry(string fullName, string name, string file)
        {
            FullName = fullName;
            Name = name;
            File = file;
        }

        public string FullName { get; }
        public string Name { get; }
        public string File { get; }
    }
}
