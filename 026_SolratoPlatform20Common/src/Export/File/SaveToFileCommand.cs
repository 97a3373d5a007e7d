/*
 * WPF command that asks the user for a file name and lets the injected IDataExport write into a
 * newly created file. It is always executable and never raises CanExecuteChanged on its own;
 * subclasses can raise it through OnCanExecuteChanged.
 */
using System;
using System.IO;
using System.Windows.Input;
using Microsoft.Win32;

namespace Solrato.Platform20.Common.Export.File
{
    public class SaveToFileCommand : ICommand
    {
        public SaveToFileCommand(IDataExport dataExport)
        {
            _dataExport = dataExport;
        }

        #region ICommand Members

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public event EventHandler CanExecuteChanged;

        public void Execute(object parameter)
        {
            SaveFileDialog sfd = new SaveFileDialog { Filter = "Text File | *.txt", AddExtension = true };

            // A cancelled or closed dialog yields false or null, and nothing is written.
            if (sfd.ShowDialog().GetValueOrDefault(false))
            {
                var filename = sfd.FileName;

                // The upper-case comparison keeps "DATA.TXT" unchanged, while "data.csv" becomes
                // "data.csv.txt".
                var extension = Path.GetExtension(filename)?.ToUpperInvariant();
                if (!".txt".ToUpperInvariant().Equals(extension))
                {
                    filename += ".txt";
                }

                // FileMode.Create overwrites an existing file, and the using block closes the
                // stream even if SaveTo throws.
                using (FileStream writeStream = new FileStream(filename, FileMode.Create))
                {
                    _dataExport.SaveTo(writeStream);
                }
            }
        }

        #endregion

        #region Private methods

        private readonly IDataExport _dataExport;

        protected virtual void OnCanExecuteChanged()
        {
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }

        #endregion
    }
}
