/*
 * Writes the first filtered detector read as a detector-viewer text file. A header gives the row
 * range, the dip rows, the AD count and the pixel count, and a [DATA] section follows with one
 * tab-separated line per detector row. Row limits and the AD count come from the detector read
 * provider, and the dips from the read model provider.
 */
using System.IO;
using System.Linq;
using Solrato.Platform20.Common.Export;
using Solrato.Platform20.Common.Export.File;

namespace Solrato.Platform20.Control.ApplicationManagement.Models.Dip
{
    public class DipChartDetectorViewFormatExport : IDataExport
    {
        private readonly IDetectorReadModelProvider _readProvider;
        private readonly IDetectorReadProvider _detectorReadProvider;

        public DipChartDetectorViewFormatExport(IDetectorReadModelProvider readProvider, IDetectorReadProvider detectorReadProvider)
        {
            _readProvider = readProvider;
            _detectorReadProvider = detectorReadProvider;
        }

        public void SaveTo(Stream stream)
        {
            var readModel = _readProvider.GetDetectorReadModels().FirstOrDefault();
            if (readModel == null)
            {
                // With no read model, nothing is written and the stream is left open.
                return;
            }

            // The pixel count comes from the first dip only, or is 0 when the first read has no dips.
            var pixels = readModel.Dips.FirstOrDefault()?.YValues.Count ?? 0;

            // Disposing the StreamWriter also closes the stream passed in.
            using (var sw = new StreamWriter(stream))
            {
                sw.WriteLine("[DETECTOR VIEWER]");
                sw.WriteLine("FirstRow=" + _detectorReadProvider.GetDetectionRowMin());
                sw.WriteLine("LastRow=" + _detectorReadProvider.GetDetectionRowMax());
                // Lists the DiodeRow of every dip, in list order, joined by commas.
                sw.WriteLine("Rows=" + string.Join(",", readModel.Dips.Select(x => x.DiodeRow)));
                sw.WriteLine("AdCount=" + _detectorReadProvider.GetDetectionAdCount());
                sw.WriteLine("SubRows=");
                sw.WriteLine("Pixels=" + pixels);
                sw.WriteLine("[DATA]");

                var lastRow = _detectorReadProvider.GetDetectionRowMax();
                // A row without a dip is written as one -1 per pixel; for example, 3 pixels gives
                // "-1\t-1\t-1".
                var emptyRow = string.Join("\t", Enumerable.Repeat("-1", pixels));
                // The loop always starts at 1 and ignores RowMin, so with the default RowMax it
                // writes 252 data lines.
                for (var currentDetectorRow = 1; currentDetectorRow <= lastRow; currentDetectorRow++) // hotel detector rows start at 1
                {
                    // If several dips share a row, only the first one is written.
                    var dip = readModel.Dips.FirstOrDefault(x => x.DiodeRow == currentDetectorRow);
                    if (dip == null)
                    {
                        sw.WriteLine(emptyRow);
                        continue;
                    }

                    sw.WriteLine(string.Join("\t", dip.YValues));
                }
            }
        }
    }
}
