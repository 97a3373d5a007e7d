namespace Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version2_2.ValueTypes
{
    /// <summary>
    /// Display texts of the version 18 evaluation enumerations; each property is named by the key its
    /// Display or DisplayEnumeration attribute gives.
    /// </summary>
    public static class ThumbnailResources
    {
        public static string ThumbnailSizeOptionStandard => "Standard";
        public static string ThumbnailSizeOptionSmall => "Small";
        public static string ThumbnailSizeDetailed => "Detailed";
    }
}
