/*
 * Keeps an in-memory map from identity name to platform user, loaded from the signature service,
 * and converts between those users and SignatureUser values. FillUserCache clears the map and
 * reloads it. Lookups by SignatureUser use the map and fall back to the service for names that are
 * not cached, while GetAllUsers lists only cached users.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.DAL.Data.Service;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Common.GxP.Models.ArtifactSignatures
{
    public class SignatureUserProvider : ISignatureUserProvider
    {
        private readonly ArtifactSignatureService _artifactSignatureService;
        /// <summary>
        /// Keys are identity names compared with the default string comparer, which is ordinal and
        /// case-sensitive.
        /// </summary>
        private readonly Dictionary<string, SolratoUser> _userCache;

        public SignatureUserProvider(ArtifactSignatureService artifactSignatureService)
        {
            _userCache = new Dictionary<string, SolratoUser>();
            _artifactSignatureService = artifactSignatureService ?? throw new ArgumentNullException(nameof(artifactSignatureService));
        }

        public void FillUserCache()
        {
            ClearUserCache();
            foreach (var user in _artifactSignatureService.GetAllUsers())
            {
                // If the service returns the same identity name twice, the first user is kept and
                // the duplicate is skipped without an exception.
                AddUserToCache(user.IdentityName, user);
            }
        }

        public void ClearUserCache()
        {
            _userCache.Clear();
        }

        public SolratoUser GetSolratoUser(SignatureUser signatureUser)
        {
            var identityName = signatureUser.IdentityName;
            if (!HasUserInCache(identityName))
            {
                // A name that is not cached is fetched from the service on every call and never
                // added to the cache.
                return _artifactSignatureService.GetUser(identityName);
            }

            return GetUserFromCache(identityName);
        }

        public SignatureUser GetSignatureUser(SolratoUser solratoUser)
        {
            return new SignatureUser(solratoUser.IdentityName, solratoUser.FullName);
        }

        public IEnumerable<SignatureUser> GetAllUsers()
        {
            // The result is lazy and reflects the cache when it is enumerated; it is empty until
            // FillUserCache has run.
            return _userCache.Values.Select(u => new SignatureUser(u.IdentityName, u.FullName));
        }

        private void AddUserToCache(string identityName, SolratoUser user)
        {
            if (!HasUserInCache(identityName))
            {
                _userCache.Add(identityName, user);
            }
        }

        private bool HasUserInCache(string identityName)
        {
            return _userCache.ContainsKey(identityName);
        }

        private SolratoUser GetUserFromCache(string identityName)
        {
            return _userCache.TryGetValue(identityName, out var user) ? user : null;
        }
    }
}
