/*
 * Holds a password as a settable SecureString rather than a plain string.
 */
using System.Security;

namespace Solrato.Platform20.Common.Resources.Components.PasswordView;

public interface IEnterPasswordViewModel
{
    SecureString Password { get; set; }
}
