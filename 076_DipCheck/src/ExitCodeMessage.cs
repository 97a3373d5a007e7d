/*
 * Turns an instrument exit code into readable text, using an exit-code list file next to the
 * running assembly when one exists. FindExitCodeList picks the file name from the instrument type
 * and searches two folders for it. GenerateErrorMessage passes the path it finds to
 * ExitCodeDecoder, or falls back to the bare exit code when there is no file.
 */
using System;
using System.Reflection;
using System.IO;
using System.Text;
using Solrato.InstrumentCommunication;

namespace DipCheck {
    public class ExitCodeMessage {
        public ExitCodeMessage() {

        }

        private static string FindExitCodeList(string instrumentType) {
            string returnValue;
            string exitCodeListFile = "Solrato8KExitCodeList.txt";
            // A '1' anywhere in the type string selects the second list; a null type throws here.
            if (instrumentType.Contains("1")) {
                exitCodeListFile = "Solrato1KExitCodeList.txt";
            }

            //new location for System files >3.1 release
            string assemblyPath = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
            // The System subfolder is tried before the assembly folder itself; null means neither
            // folder holds the file.
            string exitCodeListLocation1 = Path.Combine(assemblyPath, "System", exitCodeListFile);
            if (File.Exists(exitCodeListLocation1)) {
                returnValue = exitCodeListLocation1;
            } else {
                //old location
                string exitCodeListLocation2 = Path.Combine(assemblyPath, exitCodeListFile);
                if (File.Exists(exitCodeListLocation2)) {
                    returnValue = exitCodeListLocation2;
                } else {
                    returnValue = null;
                }


            }
            return returnValue;
        }

        public static string GenerateErrorMessage(ExitCode exitCode, string instrumentType) {
            string returnValue;
            string errorFile = FindExitCodeList(instrumentType);
            var returnValueBuilder = new StringBuilder();
            
            // The fallback text is the exit code's string form, a blank line, then a fixed notice.
            if (errorFile == null) {
                returnValueBuilder.AppendLine(exitCode.ToString());
                returnValueBuilder.AppendLine("");
                returnValueBuilder.AppendLine("Error description not available");
                returnValue = returnValueBuilder.ToString();
            } else {       
                returnValue = new ExitCodeDecoder(exitCode, errorFile).ToString();
            }
            
            return returnValue;

        }
    }
}
