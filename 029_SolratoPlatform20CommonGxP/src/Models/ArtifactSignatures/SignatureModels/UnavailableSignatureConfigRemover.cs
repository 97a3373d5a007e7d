/*
 * Narrows an artifact's signature configurations to those still actionable, according to an
 * ActiveSignaturesFilter, the current user and the identity name of whoever modified the artifact.
 * It first prunes each config's AuthorizedUsers in place, then for CurrentUser drops configs left
 * with no users, and finally returns an empty list when no signature is active. The passed config
 * objects are mutated, not copied; only the sequence holding them is copied. Users are matched by
 * IdentityName with case-sensitive string equality.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.GxP.Models.ArtifactSignatures.Configuration;
using Solrato.Platform20.Common.GxP.Models.ArtifactSignatures.Signing;

namespace Solrato.Platform20.Common.GxP.Models.ArtifactSignatures.SignatureModels
{
    public static class UnavailableSignatureConfigRemover
    {
        public static IEnumerable<SignatureConfigModelBase> RemoveUnavailableConfigsBasedOnUsers(ActiveSignaturesFilter activeSignaturesFilter, IEnumerable<SignatureConfigModelBase> signatureConfigs, SignatureUser currentUser, string modifiedByUserIdentityName)
        {
            // ToList runs the lazy Where from RemoveUnavailableConfigs once, so the Any checks and
            // the returned list see the same configs.
            var availableConfigList = RemoveUnavailableConfigs(activeSignaturesFilter, signatureConfigs, currentUser, modifiedByUserIdentityName).ToList();
            if (!IsActiveSignature(activeSignaturesFilter, availableConfigList, currentUser, modifiedByUserIdentityName))
                return new List<SignatureConfigModelBase>();
            return availableConfigList;
        }

        private static bool IsActiveSignature(ActiveSignaturesFilter activeSignaturesFilter, IEnumerable<SignatureConfigModelBase> availableConfigs, SignatureUser currentUser, string modifiedByUserIdentityName)
        {
            switch (activeSignaturesFilter)
            {
                case ActiveSignaturesFilter.CurrentUser:
                    // For CurrentUser, a current user who modified the artifact gets nothing to
                    // sign, even if configs remain.
                    return !IsModifiedByCurrentUser(currentUser, modifiedByUserIdentityName) && availableConfigs.Any();
                case ActiveSignaturesFilter.OtherUsers: 
                    // For OtherUsers, configs emptied of users still count, so this is false only
                    // when there were no configs at all.
                    return availableConfigs.Any(); 
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        private static bool IsModifiedByCurrentUser(SignatureUser currentUser, string modifiedByUserIdentityName)
        {
            return modifiedByUserIdentityName == currentUser.IdentityName;
        }

        private static IEnumerable<SignatureConfigModelBase> RemoveUnavailableConfigs(ActiveSignaturesFilter activeSignaturesFilter, IEnumerable<SignatureConfigModelBase> signatureConfigs, SignatureUser currentUser, string modifiedByUserIdentityName)
        {
            var configList = signatureConfigs.ToList();
            RemoveUnavailableAuthorizedUsers(activeSignaturesFilter, configList, currentUser, modifiedByUserIdentityName);

            // Example for CurrentUser: a config with users P and Q, current user P and modifier Q
            // keeps only P and survives. With modifier P it keeps Q and survives here, but
            // IsActiveSignature then makes the result empty.
            if (activeSignaturesFilter == ActiveSignaturesFilter.CurrentUser)
                return configList.Where(config => config.AuthorizedUsers.Any());

            return configList;
        }

        private static void RemoveUnavailableAuthorizedUsers(ActiveSignaturesFilter activeSignaturesFilter, IEnumerable<SignatureConfigModelBase> signatureConfigList, SignatureUser currentUser, string modifiedByUserIdentityName)
        {
            foreach (var signatureConfig in signatureConfigList)
            {
                // The users come back as a list built before Clear, because the filters enumerate
                // this same AuthorizedUsers list; clearing first would leave nothing to add.
                var availableAuthorizedUsers = ExtractAvailableAuthorizedUsers(activeSignaturesFilter, signatureConfig, currentUser, modifiedByUserIdentityName);
                signatureConfig.AuthorizedUsers.Clear();
                signatureConfig.AuthorizedUsers.AddRange(availableAuthorizedUsers);
            }
        }

        private static IEnumerable<SignatureUser> ExtractAvailableAuthorizedUsers(ActiveSignaturesFilter activeSignaturesFilter, SignatureConfigModelBase config, SignatureUser currentUser, string modifiedByUserIdentityName)
        {
            switch (activeSignaturesFilter)
            {
                case ActiveSignaturesFilter.CurrentUser:
                    return AuthorizedUsersForCurrentUser(config, currentUser, modifiedByUserIdentityName).ToList();
                case ActiveSignaturesFilter.OtherUsers:
                    return AuthorizedUsersForOtherUsers(config, currentUser, modifiedByUserIdentityName).ToList();
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        private static IEnumerable<SignatureUser> AuthorizedUsersForCurrentUser(SignatureConfigModelBase config, SignatureUser currentUser, string modifiedByUserIdentityName)
        {
            // If the current user is not authorised for this config, all its users are dropped;
            // otherwise only the modifier is removed.
            if (!config.AuthorizedUsers.Any(u => u.IdentityName == currentUser.IdentityName))
            {
                IEnumerable<SignatureUser> emptyUserList = new List<SignatureUser>();
                return emptyUserList;
            }
            return config.AuthorizedUsers.Where(u => u.IdentityName != modifiedByUserIdentityName);
        }
        private static IEnumerable<SignatureUser> AuthorizedUsersForOtherUsers(SignatureConfigModelBase config, SignatureUser currentUser, string modifiedByUserIdentityName)
        {
            // Removes both the modifier and the current user, leaving only the others who could
            // sign.
            return config.AuthorizedUsers.Where(u => u.IdentityName != modifiedByUserIdentityName && u.IdentityName != currentUser.IdentityName);
        }
    }
}
