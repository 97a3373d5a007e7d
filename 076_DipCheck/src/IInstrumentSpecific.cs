/*
 * Declares what an instrument handler provides: rawdata command lists and command strings built
 * from Settings, reading and changing the binning, conversion between detector rows and logical
 * rows, spot map row setup, output event handling, and init and close.
 */
#pragma warning disable 1591

namespace DipCheck
{
    [System.CLSCompliant(false)]
    public partial interface IInstrumentSpecific
    {
        #region Methods

        System.Collections.ArrayList GetCommandoDipCheck(Settings settings)
        ;

        System.Collections.ArrayList GetCommandoDipDetectorView(Settings settings)
        ;

        int GetBinning()
        ;

        string GetCommand(string command)
        ;

        string GetSetIntensityCommando(string intensityToSet)
        ;

        string GetDetectorViewMonitorCommand(Settings settings)
        ;

        void SpotMapLinkJACKOutPutHandler(object sender, Solrato.InstrumentCommunication.EventArgs.OutputEventArgs e, Settings settings)
        ;

        void Init(Settings settings)
        ;

        void Close(object sender)
        ;

        void ChangeBinning(int binning, ref Settings settings)
        ;

        /// <summary>
        /// Counterpart of GetDetectorRow; the IMSE handler returns -1 for a detector row that has
        /// no mapping.
        /// </summary>
        int GetLogicalRow(int detectorRow)
        ;

        int GetDetectorRow(int logicalRow)
        ;

        void AddAndSelectRows(Settings settings)
        ;

        #endregion
    }
}
