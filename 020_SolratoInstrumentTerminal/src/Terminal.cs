using System.Windows.Forms;
using Solrato.InstrumentCommunication;

namespace Solrato.InstrumentTerminal
{
    /// <summary>
    /// Opens terminal windows; the entry used by the hosting applications.
    /// </summary>
    public static class Terminal
    {
        /// <summary>
        /// Folder last chosen for captured output, shared by all terminal windows.
        /// </summary>
        public static string CaptureOutputDirectory { get; set; } = "";

        public static void Show(InstrumentAddress address, string title)
        {
            Show(null, address, title);
        }

        /// <summary>
        /// Opens a modeless terminal window. A null address uses the last address in the settings.
        /// </summary>
        public static void Show(IWin32Window owner, InstrumentAddress address, string title)
        {
            TerminalForm form = new TerminalForm(address, title);
            form.Show(owner);
        }
    }
}
