/*
 * Translates the storage error codes (HRESULT) carried by a CompoundFileException into
 * BlrFileImportError values, so that the import can rethrow them as a BlrFileImportException. The
 * named constants fill a static lookup table. The ToError extension method reads that table and
 * returns Unknown for any code the table does not list. The table has no state apart from the
 * constants and is only read, never written.
 */
using System.Collections.Generic;
using Solrato.CompoundFile.IO;

namespace Solrato.Platform20.Common.Import
{
    internal static class BlrFileImportErrorConverter
    {
        /// <summary>
        /// Each hex literal here is above int.MaxValue and so has type uint; the unchecked cast is
        /// what lets the compiler accept it as a negative int constant.
        /// </summary>
        private const int StgEFileNotFound = unchecked((int)0x80030002);
        private const int StgEPathNotFound = unchecked((int)0x80030003);
        private const int StgEAccessDenied = unchecked((int)0x80030005);
        private const int StgEInvalidHandle = unchecked((int)0x80030006);
        private const int StgEInsufficientMemory = unchecked((int)0x80030008);
        private const int StgEInvalidPointer = unchecked((int)0x80030009);
        private const int StgEDiskIsWriteProtected = unchecked((int)0x80030013);
        private const int StgESeekError = unchecked((int)0x80030019);
        private const int StgEWriteFault = unchecked((int)0x8003001D);
        private const int StgEReadFault = unchecked((int)0x8003001E);
        private const int StgEShareViolation = unchecked((int)0x80030020);
        private const int StgELockViolation = unchecked((int)0x80030021);
        private const int StgEFileAlreadyExists = unchecked((int)0x80030050);
        private const int StgEInvalidParameter = unchecked((int)0x80030057);
        private const int StgEMediumFull = unchecked((int)0x80030070);
        private const int StgEInvalidName = unchecked((int)0x800300FC);
        /// <summary>
        /// In Map this code is mapped to InvalidParameterValue, not to an error with its own name.
        /// </summary>
        private const int StgEInvalidFlag = unchecked((int)0x800300FF);
        private const int StgEInUse = unchecked((int)0x80030100);
        private const int StgEReverted = unchecked((int)0x80030102);
        private const int StgEShareRequired = unchecked((int)0x80030106);

        /// <summary>
        /// see categorization: 
        ///     https://msdn.microsoft.com/en-us/library/windows/desktop/aa378137(v=vs.85).aspx
        ///
        /// and codes:
        /// https://msdn.microsoft.com/en-us/library/windows/desktop/ms680582(v=vs.85).aspx
        /// </summary>
        private static readonly Dictionary<HRESULT, BlrFileImportError> Map = unchecked(new Dictionary<HRESULT, BlrFileImportError>
        {
            #region OLE Storage Errors Codes

            { (HRESULT)StgEFileNotFound, BlrFileImportError.FileNotFound },
            { (HRESULT)StgEPathNotFound, BlrFileImportError.PathNotFound },
            { (HRESULT)StgEAccessDenied, BlrFileImportError.AccessDenied },
            { (HRESULT)StgEInvalidHandle, BlrFileImportError.InvalidHandle },
            { (HRESULT)StgEInsufficientMemory, BlrFileImportError.InsufficientMemory },
            { (HRESULT)StgEInvalidPointer, BlrFileImportError.InvalidPointer },
            { (HRESULT)StgEDiskIsWriteProtected, BlrFileImportError.DiskIsWriteProtected },
            { (HRESULT)StgESeekError, BlrFileImportError.SeekError },
            { (HRESULT)StgEWriteFault, BlrFileImportError.WriteFault },
            { (HRESULT)StgEReadFault, BlrFileImportError.ReadFault },
            { (HRESULT)StgEShareViolation, BlrFileImportError.ShareViolation },
            { (HRESULT)StgELockViolation, BlrFileImportError.LockViolation },
            { (HRESULT)StgEFileAlreadyExists, BlrFileImportError.FileAlreadyExists },
            { (HRESULT)StgEInvalidParameter, BlrFileImportError.InvalidParameter },
            { (HRESULT)StgEMediumFull, BlrFileImportError.MediumFull },
            { (HRESULT)StgEInvalidName, BlrFileImportError.InvalidName },
            { (HRESULT)StgEInvalidFlag, BlrFileImportError.InvalidParameterValue },
            { (HRESULT)StgEInUse, BlrFileImportError.InUse },
            { (HRESULT)StgEReverted, BlrFileImportError.Reverted },
            { (HRESULT)StgEShareRequired, BlrFileImportError.ShareRequired },

            #endregion
        });

        /// <summary>
        /// Looks the code up in the static Map, which is built once when the class is initialized.
        /// A duplicate key in that initializer would throw during initialization, and then every
        /// call here would fail.
        /// </summary>
        public static BlrFileImportError ToError(this HRESULT result)
        {
            BlrFileImportError blrFileImportError;

            // TryGetValue leaves the out variable at its default when the key is missing, so the
            // result is not used on that path.
            if (!Map.TryGetValue(result, out blrFileImportError))
            {
                // A code that Map does not list, including any that is not a storage error,
                // becomes Unknown rather than throwing.
                return BlrFileImportError.Unknown;
            }

            return blrFileImportError;
        }
    }
}
