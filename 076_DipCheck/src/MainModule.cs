/*
 * Entry point that picks one form from switches found in the raw command line. /FILE opens the
 * saved-file view with its FILE= and RUNNAME= values, /DIPCHECK reads dips from the instrument,
 * /DETECTORVIEW opens the detector view, and anything else opens the main form. Switches are found
 * by substring search on upper-cased text, in that order, so /FILE wins when several are given.
 * Each form runs modally and Main returns once it closes. Any exception, including one raised
 * inside a form, is shown through ExceptionMessage.Show.
 */
using System;
using System.Windows.Forms;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace DipCheck
{
    #region Main

    /**
     * @mainpage Chart API main page
     */

    /*!
    \namespace DipCheck
    \brief The Method package.
    The methods of this module implements the visual presentation of SPR dip data for locating SPR detector channel intensity maximum...   
    */
    [StandardModule]
    sealed internal class MainModule
    {
        [STAThread] // VB gave Sub Main this itself; the forms' file dialogs need it
        static public void Main()
        {
         
            try
            {
                // Set before any branch, so it holds whichever form opens.
                global::Solrato.InstrumentCommunication.Settings.Default.Deployment.VersionPolicy = global::Solrato.InstrumentCommunication.VersionPolicy.None;
                // InStr gives a 1-based position or 0 when absent, so "/FILEX" also matches here.
                if (Strings.InStr(Environment.CommandLine.ToUpper(), "/FILE", CompareMethod.Binary) != 0)
                {
                    string viewFilePath = "";
                    string runName = "";
                    ViewFromFileForm DipCheckMenuForm = new ViewFromFileForm();
                    // Values cannot contain '/': in "/FILE=C:/a.dip" the piece after the second
                    // '/' is separate and the path becomes "C:".
                    string[] tmpstr = Environment.CommandLine.Split('/');
                    int tmpIndex = 0;
                    do
                    {
                        if (Strings.InStr(tmpstr[tmpIndex].ToUpper(), "FILE=", CompareMethod.Binary) != 0)
                        {
                            // Takes everything after the first '=' in the piece, trimmed; a later
                            // FILE= piece overwrites an earlier one.
                            viewFilePath = Strings.Mid(tmpstr[tmpIndex], Strings.InStr(tmpstr[tmpIndex], "=", CompareMethod.Binary) + 1);
                            viewFilePath = viewFilePath.Trim();
                        }
                        if (Strings.InStr(tmpstr[tmpIndex].ToUpper(), "RUNNAME=", CompareMethod.Binary) != 0)
                        {
                            runName = Strings.Mid(tmpstr[tmpIndex], Strings.InStr(tmpstr[tmpIndex], "=", CompareMethod.Binary) + 1);
                            runName = runName.Trim();
                        }
                        tmpIndex += 1;
                    }
                    while (!(tmpIndex > tmpstr.GetUpperBound(0)));
                    // Both values stay empty strings when their switch is missing.
                    DipCheckMenuForm.LoadFile(viewFilePath, runName);
                    DipCheckMenuForm.ShowDialog();
                }

                else if (Strings.InStr(Environment.CommandLine.ToUpper(), "/DIPCHECK", CompareMethod.Binary) != 0)
                {
                    ReadDipsFromInstrumentForm DipCheck = new ReadDipsFromInstrumentForm();
                    DipCheck.ShowDialog();
                }

                else if (Strings.InStr(Environment.CommandLine.ToUpper(), "/DETECTORVIEW", CompareMethod.Binary) != 0)
                {
                    DetectorViewForm DetectorView = new DetectorViewForm();
                    DetectorView.ShowDialog();
                }

                else
                {
                    MainForm MainDipProcessForm = new MainForm();
                    MainDipProcessForm.ShowDialog();
                }
            }
            catch (Exception ex)
            {
                ExceptionMessage.Show(ex);
            }
        }                  
    }
    #endregion

}
