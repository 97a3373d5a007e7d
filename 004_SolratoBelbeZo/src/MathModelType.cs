namespace Solrato.BelbeZo
{
	/// <summary>
	/// Kind of a fit model. The values are the native model kinds, passed as nType to mFitBeginEx.
	/// </summary>
	public enum MathModelType
	{
		Expression = NativeMethods.BM_EXPR,
		DLL = NativeMethods.BM_DLL,
		ODE = NativeMethods.BM_ODE,
		RIODE = NativeMethods.BM_RIODE
	}
}
