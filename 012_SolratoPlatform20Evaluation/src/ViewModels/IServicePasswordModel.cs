using System.Security;

namespace Solrato.Platform20.Evaluation.ViewModels
{
    /// <summary>
    /// Callbacks after typing the service password in order to open a GxP evaluation.
    /// </summary>
    public interface IServicePasswordModel
    {
        /// <summary>
        /// Continue opening the evaluation file, with service password now typed in.
        /// </summary>
        /// <param name="password">The password.</param>
        /// <returns>True if it ended opening the evaluation file succesfully.</returns>
        bool OkRequested(SecureString password);

        /// <summary>
        /// Cancel operation of providing service password in order to open the evaluation file.
        /// </summary>
        void CancelRequested();
    }
}
