/*
 * Thin wrapper over System.IO.File behind IFileUtilities. Its static Default can be replaced, so
 * code that takes the default can run against another implementation.
 */
using System.IO;

namespace Solrato.Platform20.Control.InstrumentManagement.Utilities
{
    public class FileUtilities : IFileUtilities
    {
        public static IFileUtilities Default { get; private set; } = new FileUtilities();
        public static void InstallAlternativeImplementationForTest(IFileUtilities alternativeImplementation)
        {
            // Affects only callers that read Default afterwards; objects that already captured it
            // keep the previous one.
            Default = alternativeImplementation;
        }

        public bool Exists(string fileName)
        {
            return File.Exists(fileName);
        }

        public void Move(string source, string destination)
        {
            File.Move(source, destination);
        }
        
        public void DeleteIfExists(string fileName)
        {
            if(File.Exists(fileName))
                File.Delete(fileName);
        }

        public void WriteAllText(string fileName, string content, System.Text.Encoding encoding)
        {
            File.WriteAllText(fileName, content, encoding);
        }
    }
}
