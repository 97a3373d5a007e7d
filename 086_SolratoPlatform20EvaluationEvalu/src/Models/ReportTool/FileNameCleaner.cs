/*
 * Strips every character that Path.GetInvalidFileNameChars lists from a name, so Q1/Q2 becomes
 * Q1Q2.
 */
using System.Linq;
using System.IO;

namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.Models.ReportTool
{
    public class FileNameCleaner
    {
        public string NameWithLegalCharactersOnly(string fileName)
        {
            return Path.GetInvalidFileNameChars().Aggregate(fileName, (current, c) => current.Replace(c.ToString(), string.Empty));
        }
    }
}
