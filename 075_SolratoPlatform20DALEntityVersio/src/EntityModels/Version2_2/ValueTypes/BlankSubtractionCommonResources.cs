namespace Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version2_2.ValueTypes
{
    /// <summary>
    /// Display texts of the version 18 evaluation enumerations; each property is named by the key its
    /// Display or DisplayEnumeration attribute gives.
    /// </summary>
    public static class BlankSubtractionCommonResources
    {
        public static string NegativeControl => "Negative control";
        public static string BlankControl => "Blank control";
        public static string SampleWithZeroConcentration => "Sample with zero concentration";
        public static string WithinChannel => "Within channel";
        public static string WithinCycle => "Within cycle";
        public static string Preceding => "Preceding";
        public static string Following => "Following";
        public static string Nearest => "Nearest";
        public static string AverageOfNearest => "Average of nearest";
    }
}
