using Newtonsoft.Json;

namespace Solrato.Platform20.DAL.Entity.Version.Conversion.Evaluation.EvaluationEntityVersionConverters.Version17To18.ReportToolSettingConversion
{
    /// <summary>
    /// Reads the legacy report tool settings JSON; keys are matched without regard to case.
    /// </summary>
    internal static class ReportToolSettingsParser
    {
        public static ReportToolLegacySettings ParseJson(string json)
        {
            return JsonConvert.DeserializeObject<ReportToolLegacySettings>(json);
        }
    }
}
