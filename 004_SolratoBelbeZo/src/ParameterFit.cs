namespace Solrato.BelbeZo
{
	/// <summary>
	/// How a model parameter takes part in a fit. The values are the native fit flags
	/// (BM_PRM_FIXED, BM_PRM_FITLOCAL, BM_PRM_FITGLOBAL), since ModelParameter passes them on as is.
	/// </summary>
	public enum ParameterFit
	{
		Fixed = NativeMethods.BM_PRM_FIXED,
		FitLocal = NativeMethods.BM_PRM_FITLOCAL,
		FitGlobal = NativeMethods.BM_PRM_FITGLOBAL
	}
}
