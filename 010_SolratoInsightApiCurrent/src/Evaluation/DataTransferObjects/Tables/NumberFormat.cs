/*
 * Display formats for table numbers, NotANumber (0) through
 * ThreeDigitsFixedPointOrScientificWithSymbol (9), with NotANumber as the default value.
 */
namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Tables
{
    public enum NumberFormat
    {
	    NotANumber,
		NoRounding,
        NoDecimals,
	    OneDecimal,
	    TwoDecimals,
	    ThreeDigitsFixedPointOrScientific,
		ThreeDigitsAlwaysScientific,
		FourDigitsFixedPointOrScientific,
		TwoDigitsMaxTwoDecimalsAlwaysFixedPoint,
		ThreeDigitsFixedPointOrScientificWithSymbol
    }
}
