using System.IO;
using System.Text;
using System.Windows;
using Mimera.GALSATIX.Chart.Properties;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Linq;
using Mimera.GALSATIX.Chart;
using Mimera.GALSATIX.Chart.Data;
using System.Windows.Controls;

namespace Mimera.GALSATIX.Chart
{
    /// <summary>
    /// This class helps to export the data of Curves.
    /// </summary>
    internal class ChartExportHelper : IDisposable
    {
        #region Members

        /// <summary>
        /// The copy of drawing handler which points to the same chart (on which we have right clicked to export).
        /// </summary>
        private readonly IUIDrawingHandler drawingHandler;

        /// <summary>
        /// The file stream to create a file whose data needs to export. 
        /// </summary>
        private FileStream file;

        /// <summary>
        /// A queue to store empty lines at the end. 
        /// So that we can discard empty lines at the end because some curves may have different number of points.
        /// </summary>
        private readonly Queue<StringBuilder> queuedStrings;

        /// <summary>
        /// Stream writer which is used to write to file.
        /// </summary>
        private StreamWriter writer;

        /// <summary>
        /// Indicates whether object is already being disposed, if true, prevent recursion
        /// </summary>
        private bool disposed = false;

        #endregion

        /// <summary>
        /// To initialize instance of
        /// <see cref="ChartExportHelper"/> class.
        /// </summary>
        /// <param name="dh">
        /// The handler that can measure and draw (IN).
        /// </param>
        public ChartExportHelper(IUIDrawingHandler dh)
        {
            drawingHandler = dh;
            queuedStrings = new Queue<StringBuilder>();
        }

        /// <summary>
        /// Export the data.
        /// </summary>
        public void Export()
        {
            // The handler may not implement the internal interface; then dh is null and only the
            // header row, which is empty, is written.
            var dh = drawingHandler as IUIDrawingHandlerInternal;
            var saveFileDialog = new SaveFileDialog
            {
                Title = "Export chart data",
                InitialDirectory = Environment.SpecialFolder.Recent.ToString(),
                Filter = "Text (*.TXT)|*.txt|All Files (*.*)|*.*",
                FilterIndex = 1
            };

            //If dialog is not shown due to any reason we will stop execution
            var isDialogShown = saveFileDialog.ShowDialog();
            // ShowDialog returns a nullable bool; both false (cancel) and null stop the export
            // before any file is created.
            if (isDialogShown != true)
                return;

            var path = saveFileDialog.FileName;
            if (path != null && string.IsNullOrEmpty(path))
                return;

            try
            {
                // Create text in file.
                file = new FileStream(path, FileMode.Create, FileAccess.Write);
                writer = new StreamWriter(file);

                var exportInformations = new List<ExportCurveInformation>();

                //There are chances that some curves have more number of points than others.
                // This variable helps to track max number of points in a curve.
                var maxCount = 0;

                if (dh != null)
                    foreach (var curve in dh.ChartContainer.Series)
                    {
                        // Null entries in Series are skipped, so they add no columns and do not
                        // affect maxCount.
                        if (curve == null) continue;
                        var curveValidPoints = curve.GetCurveValidPoints();
                        // Rows run to the longest curve; shorter curves pad their columns with
                        // empty cells, e.g. curves of 3 and 5 points give 5 data rows.
                        maxCount = Math.Max(curveValidPoints.Count, maxCount);
                        exportInformations.Add(new ExportCurveInformation(curve.CurveName, curveValidPoints));
                    }

                // Writing header
                var sb = new StringBuilder();
                foreach (var info in exportInformations)
                {
                    // A tab goes only between curves, so each curve takes two columns, Name_X and
                    // Name_Y, with no leading tab.
                    if (sb.Length != 0)
                    {
                        sb.Append("\t");
                    }
                    sb.Append(info.GetName());
                    sb.Append("_X");
                    sb.Append("\t");
                    sb.Append(info.GetName());
                    sb.Append("_Y");
                }
                WriteToFile(sb);

                //Writing data
                var hasStartedWriteToFile = false;
                for (int i = 0; i < maxCount; i++)
                {
                    sb.Clear();
                    var isLastDataValid = false;
                    foreach (var info in exportInformations)
                    {
                        if (sb.Length != 0)
                        {
                            sb.Append("\t");
                        }
                        sb.Append(info.GetPoint(i));
                        // A row counts as data if at least one curve gave a valid point at this
                        // index; IsLastDataValid reflects only the latest GetPoint call.
                        isLastDataValid = isLastDataValid || info.IsLastDataValid;
                    }
                    // If values are valid then writing into file
                    // Or else adding into queue
                    if (isLastDataValid)
                    {
                        if (!hasStartedWriteToFile)
                        {
                            hasStartedWriteToFile = true;
                            // Rows with no valid value before the first valid row are dropped, so
                            // the file does not start with blank rows after the header.
                            if (queuedStrings.Count != 0)
                            {
                                queuedStrings.Clear();
                            }
                        }
                        else
                            if (queuedStrings.Count != 0)
                        {
                            // Queued blank rows that sit between valid rows are written in order,
                            // keeping row positions aligned with point indexes.
                            while (queuedStrings.Count != 0)
                            {
                                WriteToFile(queuedStrings.Dequeue());
                            }
                        }
                        WriteToFile(sb);
                    }
                    else
                    {
                        // A copy is queued because sb is cleared and reused for the next row.
                        queuedStrings.Enqueue(new StringBuilder(sb.ToString()));
                    }

                }

                //Closing all our resources.
                writer.Close();
                file.Close();
            }
            catch (PathTooLongException ex)
            {
                // Errors are shown to the user and swallowed; writer and file then stay open until
                // Dispose runs.
                MessageBox.Show(ex.Message, Properties.Resources.ErrorText, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch (IOException ex)
            {
                MessageBox.Show(ex.Message, Properties.Resources.ErrorText, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch (UnauthorizedAccessException ex)
            {
                MessageBox.Show(ex.Message, Properties.Resources.ErrorText, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Helper to write data to file.
        /// </summary>
        /// <param name="text">
        /// Text to write (IN).
        /// </param>
        private void WriteToFile(StringBuilder text)
        {
            // Writes are ignored once Dispose has cleared the stream fields.
            if (file == null || writer == null) return;
            writer.WriteLine(text);
        }

        #region Dispose

        /// <summary>
        /// Perform application-defined tasks associated with freeing,
        /// releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The dispose.
        /// </summary>
        /// <param name="disposing">
        /// The disposing.
        /// </param>
        protected virtual void Dispose(bool disposing)
        {
            if (disposed) return;

            if (disposing)
            {
                // dispose managed resources
                if (file != null)
                {
                    file.Dispose();
                }

                if (writer != null)
                {
                    // The writer is disposed after the file it wraps; disposing an already closed
                    // stream is allowed.
                    writer.Dispose();
                }
            }

            file = null;
            writer = null;
            disposed = true;
        }
        #endregion
    }  // End of class ChartExportHelper

    /// <summary>
    /// Help to exports the curve information.
    /// </summary>
    internal class ExportCurveInformation
    {
        #region Members

        /// <summary>
        /// Curve name.
        /// </summary>
        private readonly string name;

        /// <summary>
        /// Points.
        /// </summary>
        private readonly List<Point> points;

        /// <summary>
        /// Exporting number specific number format info.
        /// </summary>
        private readonly System.Globalization.NumberFormatInfo provider;

        /// <summary>
        /// A flag to indicate data is valid or not.
        /// </summary>
        public bool IsLastDataValid { get { return isLastDataValid; } }

        /// <summary>
        /// A flag to indicate data is valid or not.
        /// </summary>
        private bool isLastDataValid = false;

        #endregion

        /// <summary>
        /// To initialize instance of
        /// <see cref="ExportCurveInformation"/> class.
        /// </summary>
        /// <param name="name">
        /// The curve name.
        /// </param>
        /// <param name="points">
        /// The points.
        /// </param>
        public ExportCurveInformation(string name, List<Point> points)
        {
            this.name = name;
            this.points = points;
            System.Globalization.CultureInfo ci = System.Globalization.CultureInfo.CurrentCulture;
            this.provider = ci.NumberFormat;
        }

        /// <summary>
        /// To get point wrt to index.
        /// </summary>
        /// <param name="index">
        /// The index.
        /// </param>
        /// <returns>
        /// The <see cref="string"/>.
        /// </returns>
        public string GetPoint(int index)
        {
            string exportString;
            if (index < points.Count)
            {

                //string items
                string tmpYstr = "", tmpXstr = "";
                // Equals is used rather than == because NaN == NaN is false; Double.Equals treats
                // NaN as equal to NaN.
                if (!points[index].X.Equals(Double.NaN))
                {
                    // Up to six decimals in the current culture, e.g. 1.23456789 becomes
                    // "1.234568" and 2 becomes "2"; a comma decimal culture gives "1,234568".
                    tmpXstr = points[index].X.ToString("#0.######", provider);
                    this.isLastDataValid = true;
                }
                else
                {
                    this.isLastDataValid = false;
                }

                if (!points[index].Y.Equals(Double.NaN))
                {
                    tmpYstr = points[index].Y.ToString("#0.######", provider);
                    this.isLastDataValid = true;
                }
                else
                {
                    // The flag follows the Y check, so a point with a valid X but NaN Y counts as
                    // invalid, and NaN X with a valid Y counts as valid.
                    this.isLastDataValid = false;
                }

                exportString = tmpXstr + "\t" + tmpYstr;
            }

            else
                exportString = "\t";

            return exportString;
        }

        /// <summary>
        /// To get name of curve.
        /// </summary>
        /// <returns>
        /// The <see cref="string"/>.
        /// </returns>
        public string GetName()
        {
            return this.name;
        }
    }
}
