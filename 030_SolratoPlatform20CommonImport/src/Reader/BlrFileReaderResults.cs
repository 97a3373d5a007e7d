/*
 * Read-only pair of the Run and the ApplicationData read from a BLR file, handed from the reader
 * on to the processor.
 */
using Solrato.Platform20.Common.Import.Parsers;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Common.Import.Reader
{
    internal class BlrFileReaderResults
    {
        public Run Run { get; }
        public ApplicationData ApplicationData { get; }

        public BlrFileReaderResults(Run run, ApplicationData applicationData)
        {
            Run = run;
            ApplicationData = applicationData;
        }
    }
}
