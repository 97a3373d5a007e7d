using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Cryptography;
using System.Text;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;

namespace Solrato.Platform20.Evaluation.Services
{
    /// <summary>
    /// Service mode is a flag that only a matching password hash can set, while turning it off
    /// always succeeds and needs no password.
    /// </summary>
    public class ServiceModeManager : IServiceModeManager
    {
        // SHA-256 hash of the UTF-8 encoded service mode password
        private static readonly byte[] serviceModePassword = new byte[32];

        public event EventHandler<EventArgs> ServiceModeChanged;

        /// <summary>
        /// returns whether or not we are currently in service mode
        /// </summary>
        public bool IsServiceMode { get; private set; }

        /// <summary>
        /// turns off service mode
        /// </summary>
        public void TurnOffServiceMode()
        {
            IsServiceMode = false;
            RaiseServicemodeChanged();
        }

        /// <summary>
        /// Tries to turn on service mode.
        /// </summary>
        /// <param name="password">The entered password.</param>
        /// <returns>Whether or not turning of service mode succeeded, i.e. whether or not the given password was correct.</returns>
        public bool TurnOnServiceMode(SecureString password)
        {
            // The entered text is hashed and compared byte by byte with the stored hash; on a
            // mismatch the current state is returned unchanged, so a wrong password never turns
            // service mode off.
            if (serviceModePassword.SequenceEqual(HashString(password)))
            {
                IsServiceMode = true;
                RaiseServicemodeChanged();
            }
            return IsServiceMode;
        }

        private static IReadOnlyCollection<byte> HashString(SecureString text)
        {
            // The BSTR holds the plain password in unmanaged memory, so it is zeroed and freed in
            // the finally block even if hashing throws.
            var bstr = Marshal.SecureStringToBSTR(text);
            try
            {
                var sha = new SHA256Managed();
                return sha.ComputeHash(Encoding.UTF8.GetBytes(Marshal.PtrToStringUni(bstr) ?? ""));
            }
            finally
            {
                Marshal.ZeroFreeBSTR(bstr);
            }
        }

        /// <summary>
        /// Raised on every turn-off and every successful turn-on, even when the state does not
        /// actually change.
        /// </summary>
        private void RaiseServicemodeChanged()
        {
            ServiceModeChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
