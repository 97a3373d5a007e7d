/*
 * Checks a set of folders against an embedded reference hash: each VerifyIntegrity call rereads
 * and concatenates their files, hashes the result with SHA-512 and compares it with the resource
 * named by integrityResource.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Common.Integrity
{
    public sealed class FolderIntegrityCheck : IIntegrityCheck
    {
        public FolderIntegrityCheck(String integrityResource, IEnumerable<String> foldersToCheck)
        {
            IntegrityResource = integrityResource ?? throw new ArgumentNullException(nameof(integrityResource));
            // The folders are copied once here, so later changes to the caller's sequence don't
            // change which folders are checked.
            List<String> list = foldersToCheck?.ToList();
            if (list == null)
            {
                throw new ArgumentNullException(nameof(foldersToCheck));
            }

            FoldersToCheck = list;
        }

        private String IntegrityResource { get; }
        private IEnumerable<String> FoldersToCheck { get; }

        #region Implementation of IIntegrityCheck

        public Boolean VerifyIntegrity()
        {
            return IntegrityChecker.VerifyHash(IntegrityChecker.GetHash(IntegrityChecker.GetHashableStreamFromFolders(FoldersToCheck)), IntegrityResource);
        }

        #endregion
    }
}
