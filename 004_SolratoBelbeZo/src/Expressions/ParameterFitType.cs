namespace Solrato.BelbeZo.Expressions
{
	/// <summary>
	/// Whether an expression parameter is fitted or held constant. Its name is what the XML form stores.
	/// </summary>
	public enum ParameterFitType
	{
		Fit,
		Constant
	}
}
