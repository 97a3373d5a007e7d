using Solrato.Platform20.Common.Validation;

namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels
{
	internal class ValidationFormula : ValidationString
	{
		/// <summary>
		/// Empty strings are rejected, since the base receives false.
		/// </summary>
		public ValidationFormula(int maxLength)
			: base(false, maxLength)
		{
		}

		/// <summary>
		/// Validate the new value of this string property.
		/// </summary>
		/// <returns>Result indicating success or describing the problem.</returns>
		public StringValidationResult ValidateFormula(string newValue, bool formulaOK)
		{
			StringValidationResult res = base.Validate(newValue);

			// Text that passes the base length and empty checks but has a bad formula is reported
			// as an invalid character set.
			if (res.IsValid && !formulaOK)
				return new StringValidationResult(false, this.AllowEmptyString, this.MaxLength, StringValidationProblemType.InvalidCharacterSet);
			
			return res;
		}
	}
}
