using System;
using System.IO;
using Solrato.CompoundFile.IO;
using Solrato.Platform20.Common.Import.Processor;
using Solrato.Platform20.Common.Import.Reader;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Common.Import
{
    /// <summary>
    /// Entry point that turns a BLR file into a Run and reports read failures only as
    /// BlrFileImportException carrying an import error code.
    /// </summary>
    public static class BlrFileImport
    {
        /// <summary>
        /// Reads a BLR file into a <see cref="Run"/> object.
        /// </summary>
        /// <param name="fileName">The full path and file name of the BLR file.</param>
        /// <exception cref="ArgumentNullException"><paramref name="fileName"/> is <c>null</c>.</exception>
        /// <exception cref="ArgumentException"><paramref name="fileName"/> is empty or contains invalid path chars.</exception>
        /// <exception cref="PathTooLongException">Path exceeds maximum length.</exception>
        /// <exception cref="BlrFileImportException">File is not found and/or could not be read.</exception>
        public static Run Import(string fileName)
        {
            // Declared outside the try so the Run can be returned after the catch blocks, which
            // all rethrow.
            BlrFileReaderResults blrFileReaderResults;

            try
            {
                // First read entities from file to memory and thus preparing for a fast transaction to database.
                blrFileReaderResults = BlrFileReader.Read(fileName);

                // The fallback provider is chosen from the run's application type, so the run must
                // be read before processing starts.
                var fallbackProvider = FallbackProviderFactory.Create(blrFileReaderResults.Run.RunType.ApplicationType);

                // Do the import of that particular run
                BlrFileProcessor.Process(blrFileReaderResults.Run, blrFileReaderResults.ApplicationData, fallbackProvider);
            }
            catch (FormatException)
            {
                // Any FormatException during reading or processing is reported as an unrecognized
                // format.
                throw new BlrFileImportException(BlrFileImportError.UnrecognizedFormat);
            }
            catch (FileNotFoundException)
            {
                throw new BlrFileImportException(BlrFileImportError.FileNotFound);
            }
            catch (CompoundFileException e)
            {
                // Storage-level failures carry an HRESULT; codes absent from the map become
                // Unknown.
                throw new BlrFileImportException(e.ErrorCode.ToError());
            }

            // Reached only when reading and processing both succeeded, so the variable is assigned
            // here.
            return blrFileReaderResults.Run;
        }
    }
}
