namespace Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version2_2.ValueTypes
{
    /// <summary>
    /// Display texts of the version 18 evaluation enumerations; each property is named by the key its
    /// Display or DisplayEnumeration attribute gives.
    /// </summary>
    public static class CalibrationUIResources
    {
        public static string CalibrationCurveTypeDALPreceding => "Preceding";
        public static string CalibrationCurveTypeDALAverage => "Average";
        public static string CalibrationCurveTypeDALTrend => "Trends";
        public static string CalibrationExpressionTypeDALFourParameter => "Four parameter";
        public static string CalibrationExpressionTypeDALLinearRegression => "Linear regression";
        public static string CalibrationTrendTypeDALNoFitPerformed => "No fit performed";
        public static string CalibrationTrendTypeDALSecondDegreePolynomialFitSuccessful => "Second degree polynomial fit successful";
        public static string CalibrationTrendTypeDALLinearRegressionFitSuccessful => "Linear regression fit successful";
        public static string CalibrationTrendTypeDALCalculationError => "Calculation error";
    }
}
