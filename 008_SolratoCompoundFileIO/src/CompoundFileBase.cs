using System.Text;

namespace Solrato.CompoundFile.IO
{
    /// <summary>
    /// A base class for CompundFile implementations
    /// </summary>
    public abstract class CompoundFileBase : CompoundFileStorage
    {
        private const string BDATA_DLL = "BDATA.DLL";
        private const string BIAFILE_DLL = "BIAFILE.DLL";


        #region Convenience methods for writing common Solrato stream information

        /// <summary>
        /// Writes the Solrato specific file information for CompoundFiles.
        /// </summary>
        /// <param name="level">How much Solrato file information to write.</param>
        public void SaveSolratoFileInformation(SolratoFileInformationLevel level)
        {
            // Written at every level; the value is "BDATA.DLL 1.0".
            StringBuilder sb = new StringBuilder(BDATA_DLL);
            sb.Append(" 1.0");
            SaveStream(CompoundFile.StreamNameSolratoFileHandlerInfo, sb.ToString());

            // Relies on the enum's order. Application info is written at FileHandlerAndApplicationInfo or
            // above, and compatibility info only at ResultFileLevel12 or above.
            if(level < SolratoFileInformationLevel.FileHandlerAndApplicationInfo)
                return;

            SaveStream(CompoundFile.StreamNameSolratoApplicationInfo, "SOLRATO.EXE 1.0");

            if(level < SolratoFileInformationLevel.ResultFileLevel12)
                return;

            // Key=value lines separated by "\n", with no trailing newline.
            sb = new StringBuilder("FileType=Result File\n");
            sb.Append("FileTypeVersion=12");
            SaveStream(CompoundFile.StreamNameSolratoCompatibilityInfo, sb.ToString());
        }
        #endregion
    }
}
