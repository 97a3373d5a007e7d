/*
 * Exception that carries only a BlrFileImportError code, which the import raises for format,
 * missing-file and compound-file failures.
 */
using System;

namespace Solrato.Platform20.Common.Import
{
    public class BlrFileImportException : Exception
    {
        public BlrFileImportError BlrFileImportError { get; }

        public BlrFileImportException(BlrFileImportError blrFileImportError)
        {
            BlrFileImportError = blrFileImportError;
        }
    }
}
