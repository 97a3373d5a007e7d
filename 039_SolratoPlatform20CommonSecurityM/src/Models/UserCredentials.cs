/*
 * Value type that pairs a user name with a SecureString password. Equality compares the user names
 * and the password contents, while the hash uses only the password length. CleartextPassword turns
 * the password back into a plain string each time it is read.
 */
using System;
using System.Collections.Generic;
using System.Security;
using Solrato.Platform20.Common.Formatting;

namespace Solrato.Platform20.Common.SecurityManagement.Models
{
    public struct UserCredentials : IEquatable<UserCredentials>
    {
        /// <summary>
        /// Builds a new instance on each read, with both parts empty, so IsPossiblyValid is false
        /// for it.
        /// </summary>
        public static UserCredentials InvalidCredentials =>
            new UserCredentials("", SecureStringTranslator.StringToSecureString(""));

        public UserCredentials(string userName, SecureString password)
        {
            UserName = userName;
            // The password is copied, so later changes to the caller's SecureString do not affect
            // these credentials. A null password throws here.
            Password = password.Copy();
        }

        /// <summary>
        /// The login user name.
        /// </summary>
        public string UserName { get; }

        /// <summary>
        /// The password.
        /// </summary>
        public SecureString Password { get; }

        /// <summary>
        /// Each read converts the SecureString into a new plain string.
        /// </summary>
        public string CleartextPassword => SecureStringTranslator.SecureStringToString(Password);

        /// <summary>
        /// Password can be null in default(UserCredentials), which never runs the constructor; that
        /// case is treated as invalid rather than throwing.
        /// </summary>
        public bool IsPossiblyValid => !string.IsNullOrEmpty(UserName) &&
                                       Password != null &&
                                       Password.Length > 0;

        public override bool Equals(object obj)
        {
            return obj is UserCredentials && Equals((UserCredentials) obj);
        }

        public bool Equals(UserCredentials other)
        {
            // User names are compared with ordinal, case-sensitive string equality.
            return UserName == other.UserName && SecureStringEquality.AreEqual(Password, other.Password);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                var hashCode = 568732665;
                hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(UserName);
                // Only the password length enters the hash. Equal passwords have equal lengths, so
                // the hash stays consistent with Equals without reading the secret.
                hashCode = hashCode * -1521134295 + (Password?.Length ?? 0);
                return hashCode;
            }
        }

        public static bool operator ==(UserCredentials credentials1, UserCredentials credentials2)
        {
            return credentials1.Equals(credentials2);
        }

        public static bool operator !=(UserCredentials credentials1, UserCredentials credentials2)
        {
            return !(credentials1 == credentials2);
        }
    }
}
