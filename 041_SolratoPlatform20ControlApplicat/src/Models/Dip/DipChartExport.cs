/*
 * Exports every dip of the filtered detector reads as a column table through ArrayToTextConverter,
 * using the current culture. The first dip found supplies the shared Pixel column from its X
 * values. Each dip then adds one Y column, headed by the read name and diode row, plus flow
 * channel and flow cell when it has a spot.
 */
using System;
using System.Globalization;
using System.IO;
using Solrato.Platform20.Common.Export;
using Solrato.Platform20.Common.Export.CurveExport;
using Solrato.Platform20.Common.Export.File;

namespace Solrato.Platform20.Control.ApplicationManagement.Models.Dip
{
    public class DipChartExport : IDataExport
    {
        private readonly IDetectorReadModelProvider _readProvider;

        public DipChartExport(IDetectorReadModelProvider readProvider)
        {
            _readProvider = readProvider;
        }

        public void SaveTo(Stream stream)
        {
            CultureInfo defaultCulture = CultureInfo.CurrentCulture;
            ArrayToTextConverter converter = new ArrayToTextConverter(defaultCulture);
            bool isFirstColum = true;

            foreach (DipDetectorReadModel detectorReadModel in _readProvider.GetDetectorReadModels())
            {
                // Reads with null Dips are skipped, and the Pixel column then comes from the next
                // read that has dips.
                if (detectorReadModel.Dips == null) continue;
                foreach (DipCurveModel dip in detectorReadModel.Dips)
                {
                    if (isFirstColum)
                    {
                        isFirstColum = false;
                        converter.AddColumn("Pixel", dip.XValues);
                    }

                    // construct a unique header fileld for each dip
                    string headerField = String.Format(defaultCulture, "{0}-Row={1}", detectorReadModel.Name, dip.DiodeRow);
                    if (dip.Spot != null)
                    {
                        headerField += String.Format(defaultCulture, ",Ch={0},Fc={1}", dip.Spot.FlowChannel, dip.Spot.FlowCell);
                    }
                    converter.AddColumn(headerField, dip.YValues);
                }
            }
            // When there are no dips at all, the converter is exported with no columns.
            converter.ExportTo(stream);
        }    
    }
}
