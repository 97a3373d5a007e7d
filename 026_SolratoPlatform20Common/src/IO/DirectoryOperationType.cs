/*
 * Chooses whether a directory operation also descends into subdirectories.
 */
namespace Solrato.Platform20.Common.IO
{
    public enum DirectoryOperationType
    {
        Recursive,
        NonRecursive
    }
}
