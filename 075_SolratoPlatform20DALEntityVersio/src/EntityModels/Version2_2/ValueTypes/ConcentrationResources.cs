/*
 * Returns fixed English display texts for the concentration column types, the concentration value
 * kinds and the measured value types. Each property gives the same literal on every read and does
 * no culture lookup, so an edit here directly changes the shown label.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version2_2.ValueTypes
{
    /// <summary>
    /// Display texts of the version 18 evaluation enumerations; each property is named by the key its
    /// Display or DisplayEnumeration attribute gives.
    /// </summary>
    public static class ConcentrationResources
    {
        /// <summary>
        /// The column-type keys run from here to AverageComparedToExpectedColumnTypeDal, with the
        /// three normalization keys among them.
        /// </summary>
        public static string ConcentrationColumnTypeDal => "Calibration curve";
        public static string CalculatedConcentrationColumnTypeDal => "Calculated concentration";
        public static string MeasuredConcentrationColumnTypeDal => "Measured concentration";
        public static string MeasuredResponseColumnTypeDal => "Measured response";
        public static string AverageCalculatedConcentrationColumnTypeDal => "Average calculated concentration";
        /// <summary>
        /// The text for this key is the bare abbreviation.
        /// </summary>
        public static string CVColumnTypeDal => "CV";
        public static string ComparedToExpectedColumnTypeDal => "Compared to expected";
        public static string NormalizationFactorDal => "Normalization factor";
        public static string NormalizationRunDal => "Normalization run";
        public static string NormalizationCycleDal => "Normalization cycle";
        public static string AverageComparedToExpectedColumnTypeDal => "Average compared to expected";
        /// <summary>
        /// Serial and Parallel are the two value-type texts. The four keys after them give the
        /// labels for unavailable, equal, greater and less.
        /// </summary>
        public static string ConcentrationValueTypeSerial => "Serial";
        public static string ConcentrationValueTypeParallel => "Parallel";
        public static string ConcentrationValueUnavailable => "Not available";
        public static string ConcentrationValueEqual => "Equal to";
        public static string ConcentrationValueGreater => "Greater than";
        public static string ConcentrationValueLess => "Less than";
        public static string MeasuredValueTypeSlopeDal => "Relative response";
        public static string MeasuredValueTypeResponseDal => "Slope";
    }
}
