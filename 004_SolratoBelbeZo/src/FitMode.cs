namespace Solrato.BelbeZo
{
	/// <summary>
	/// Whether a model has a native fit session open (between BeginFit and EndFit).
	/// </summary>
	public enum FitMode
	{
		NoFit,
		Fit
	}
}
