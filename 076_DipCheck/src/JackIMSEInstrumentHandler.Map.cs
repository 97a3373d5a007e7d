using System.Collections.Generic;

namespace DipCheck
{
    public partial class JackIMSEInstrumentHandler
    {
        /// <summary>
        /// Detector row (key) to logical row (value) of the current binning; built by AddSpotMapRows.
        /// </summary>
        private Dictionary<int, int> _detectorRowToLogicalMap;

        /// <summary>
        /// Pixels read out per row of the IMSE chip, the detector's column count.
        /// </summary>
        private static int ImsePixelCount
        {
            get { return My.MySettingsProperty.Settings.noOfDetectorColumns; }
        }
    }
}
