/*
 * Lists the number formats for report values; NotANumber is the zero value, so an unset field
 * defaults to it rather than to a rounding format.
 */
namespace Solrato.Platform20.Evaluation.ReportDataExport.DataTransferObjects
{
	public enum ReportNumberFormat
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
