namespace Solrato.Platform20.DAL.Entity.Version.Conversion.Evaluation.EvaluationEntityVersionConverters.Version17To18.ReportToolSettingConversion
{
    /// <summary>
    /// Brings stored settings text to the layout ReportToolSettingsParser reads. That layout is
    /// the only one this code base describes, so the text is handed on as it is.
    /// </summary>
    internal class ReportToolSettingJsonUpgrade
    {
        public string Upgrade(string legacySettings)
        {
            return legacySettings;
        }
    }
}
