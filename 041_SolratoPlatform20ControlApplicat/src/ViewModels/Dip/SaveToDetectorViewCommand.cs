/*
 * Command that asks for a file path through a save dialog and writes the injected exporter's
 * output to that file. The command can always run.
 */
using System;
using System.IO;
using System.Windows.Input;
using Solrato.Platform20.Common.Export.File;
using Microsoft.Win32;

namespace Solrato.Platform20.Control.ApplicationManagement.ViewModels.Dip
{
    public class SaveToDetectorViewCommand : ICommand
    {
        private readonly IDataExport _dataExport;

        public SaveToDetectorViewCommand(IDataExport dataExport)
        {
            _dataExport = dataExport;
        }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            var saveD = new SaveFileDialog { Filter = "Detector view File | *.det", AddExtension = true };

            var dialogResult = saveD.ShowDialog();
            // A cancelled or closed dialog yields false or null, and nothing is written.
            if (dialogResult == null || !dialogResult.Value)
                return;

            var filename = saveD.FileName;

            var extension = Path.GetExtension(filename);
            // The extension check ignores case, so ".DET" is kept as it is. Any other or missing
            // extension gets ".det" appended, so data.txt becomes data.txt.det.
            if (!".det".ToUpperInvariant().Equals(extension?.ToUpperInvariant()))
                filename += ".det";

            // FileMode.Create overwrites an existing file, and the using block closes the stream
            // even if SaveTo throws.
            using (var fileStream = new FileStream(filename, FileMode.Create))
            {
                _dataExport.SaveTo(fileStream);
            }
        }

        public event EventHandler CanExecuteChanged;


        protected virtual void OnCanExecuteChanged()
        {
            var handler = CanExecuteChanged;
            handler?.Invoke(this, EventArgs.Empty);
        }
    }
}
