/*
 * Maps a model name to its folder under the machine-wide application data directory and empties
 * such folders. Both delete methods do nothing when the folder is missing. They remove its files
 * and, recursively, its subfolders, but leave the folder itself in place.
 */
namespace Solrato.Platform20.Evaluation.MachineLearning.Api.Helpers
{
    using System;
    using System.IO;

    public static class DirectoryHelper
    {
        public static string CreateDirectoryName(string modelName)
        {
            // The trailing empty segment makes the returned path end with a directory separator.
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Solrato", "ML", "Models", modelName, "");
        }

        public static void DeleteAllForDirectoryName(string directoryName)
        {
            var dirInfo = new DirectoryInfo(directoryName);
            if (!dirInfo.Exists)
            {
                return;
            }

            DeleteAll(dirInfo);
        }

        public static void DeleteAllForModelName(string modelName)
        {
            var dirInfo = new DirectoryInfo(CreateDirectoryName(modelName));
            if (!dirInfo.Exists)
            {
                return;
            }

            DeleteAll(dirInfo);
        }

        private static void DeleteAll(DirectoryInfo directory)
        {
            foreach (var file in directory.GetFiles())
            {
                file.Delete();
            }

            foreach (var dir in directory.GetDirectories())
            {
                dir.Delete(true);
            }
        }
    }
}
