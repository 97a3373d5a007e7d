/*
 * Prepends a five-unit WAIT line to sequence files on the instrument. It reads each file back
 * through a list command, then downloads the changed text under the same name.
 */
using System;
using System.Text;
using System.Globalization;
using Solrato.InstrumentCommunication;

namespace InstrumentSimulator
{
  public class SandbagFiles
  {
    private readonly InstrumentRun _runner;
    private const int SandbagTime = 5;

    public SandbagFiles(InstrumentRun runner)
    {
      _runner = runner;
    }

    public void AddSandbagToFile(string fileName)
    {
      ExitCode exitCode;
      string fileBody;
      // Uses a 10000 timeout; any failure throws with the exit code and no write is attempted.
      if (!_runner.TryRunCommand(string.Format(CultureInfo.InvariantCulture, "list {0}", fileName), 10000, out exitCode, out fileBody))
        throw new Exception(string.Format(CultureInfo.InvariantCulture, "Failed to read sandbag file {0}, exitCode: {1}", fileName, exitCode.ToString()));

      // Each call prepends another line, so running Sandbag twice adds two waits per file.
      fileBody = "WAIT 5\r\n" + fileBody;
      byte[] oldFileData = Encoding.Unicode.GetBytes(fileBody);
      if (!_runner.TryDownloadBinaryFileToInstrument(oldFileData, fileName, 10000, out exitCode))
        throw new Exception(string.Format(CultureInfo.InvariantCulture, "Failed to write sandbag file {0}, exitCode: {1}", fileName, exitCode.ToString()));
    }

    public void Sandbag()
    {
      AddSandbagToFile("openDoor.seq");
      AddSandbagToFile("light.seq");
    }
  }
}
