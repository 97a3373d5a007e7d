using System.Diagnostics;
using System.Windows.Forms;

namespace Solrato.InstrumentTerminal
{
    /// <summary>
    /// Opens local files in the desktop programs that show them.
    /// </summary>
    static class Utilities
    {
        public static Process StartNotepad(IWin32Window owner, string fileName)
        {
            return Start(owner, "notepad.exe", fileName);
        }

        public static Process StartExcel(IWin32Window owner, string fileName)
        {
            return Start(owner, "excel.exe", fileName);
        }

        /// <summary>
        /// A program that cannot be started shows the system error dialog over the owner and
        /// throws.
        /// </summary>
        private static Process Start(IWin32Window owner, string program, string fileName)
        {
            ProcessStartInfo startInfo = new ProcessStartInfo(program, "\"" + fileName + "\"");
            startInfo.UseShellExecute = true;
            startInfo.ErrorDialog = true;
            if (owner != null)
            {
                startInfo.ErrorDialogParentHandle = owner.Handle;
            }
            return Process.Start(startInfo);
        }
    }
}
