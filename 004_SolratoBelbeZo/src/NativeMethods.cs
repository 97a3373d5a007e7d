/*
 * Exposes a native numeric library to managed code. Each native export is declared twice, once
 * against a 32-bit DLL and once against a 64-bit DLL, and an internal static wrapper picks one at
 * call time from IntPtr.Size. The wrappers forward every argument unchanged and return the native
 * int status, which callers compare against the BME_ constants. Handles for point data and for a
 * fit session are opaque IntPtr values. mFitBeginEx writes the session handle that every other
 * mFit wrapper takes as its first argument.
 */
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.Runtime.InteropServices;

namespace Solrato.BelbeZo
{
	/// <summary>
	/// StandardModule lets Visual Basic callers use these members without naming the class. C#
	/// callers still have to write NativeMethods.mFitBeginEx and so on.
	/// </summary>
	[StandardModule]
    internal sealed class NativeMethods
    {

		/// <summary>
		/// These type selectors are short constants, while the native nType and uiDataType
		/// parameters are int. The value widens implicitly when it is passed, so no cast is needed.
		/// </summary>
		public const short BM_EXPR = 1;
		public const short BM_DLL = 2;
	    public const short BM_ODE = 3;
	    public const short BM_RIODE = 4;
	    public const short BM_PARAM_SEPARATOR = 0x3B;
	    /// <summary>
	    /// The limits are not checked anywhere in this class. nNumPrm and nNoCrvs reach the native
	    /// side exactly as the caller passes them.
	    /// </summary>
	    public const short BM_MAX_PARAMS = 323;
	    public const short BM_MAX_CURVES = 64;
	    // fit param flags
	    public const short BM_PRM_FIXED = 0;
	    public const short BM_PRM_FITLOCAL = 1;
	    public const short BM_PRM_FITGLOBAL = 2;
	    public const short BM_PRM_POSITIVE = 0x10;
	    // error codes
	    public const short BME_OK = 0;
	    public const short BME_PRM1 = -1;
	    public const short BME_PRM2 = -2;
	    public const short BME_PRM3 = -3;
	    public const short BME_PRM4 = -4;
	    public const short BME_PRM5 = -5;
	    public const short BME_PRM6 = -6;
	    public const short BME_PRM7 = -7;
	    public const short BME_PRM8 = -8;
	    public const short BME_PRM9 = -9;
	    public const short BME_OOM = -10;
	    public const short BME_OOLM = -11;
	    public const short BME_FPE = -12;
	    public const short BME_BUSY = -13;
	    public const short BME_FUNCDESCR = -14;
	    public const short BME_PRMDESCR = -15;
	    public const short BME_LOCKFAIL = -16;
	    public const short BME_ARRAY = -17;
	    public const short BME_XARRAY = -18;
	    public const short BME_YARRAY = -19;
	    public const short BME_NOPTS = -20;
	    public const short BME_TOLERANCE = -21;
	    public const short BME_BUFSIZE = -33;
	    public const short BME_ODEORDER = -34;
	    public const short BME_2MANYPRMS = -35;
	    public const short BME_2MANYCRVS = -36;
	    public const short BME_THREAD = -37;
	    public const short BME_NOTHREADEC = -38;
	    public const short BME_NA_LOW = -39;
	    public const short BME_NA_HIGH = -40;
	    public const short BME_NOTHINGTOEND = -41;
	    public const short BME_RESTARTDESC = -42;
	    public const short BME_NEWTON_RAPHSON = -43;
	    /// <summary>
	    /// Catch-all code, kept apart from the others at -99.
	    /// </summary>
	    public const short BME_UNK = -99;

		#region "API function declarations"

		/// <summary>
		/// Every 32/64 pair below has the same EntryPoint and signature and differs only in the DLL
		/// name. The C# names carry the suffix so both can coexist. P/Invoke binds a DLL on the
		/// first call, so a process only needs the DLL its wrapper actually reaches.
		/// </summary>
		[DllImport("Bmath3_32.DLL", EntryPoint = "mCrvExprCalculate", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
		private static extern int mCrvExprCalculate32([MarshalAs(UnmanagedType.VBByRefStr)] ref string lpszFuncDescr, [MarshalAs(UnmanagedType.VBByRefStr)] ref string lpszPrmDescr, int nNumPrm, double[] lprPrm, int nNumPts, System.IntPtr hX, ref IntPtr lphY);

	    /// <summary>
	    /// ExactSpelling stops the runtime from trying A/W-suffixed names, so the export must match
	    /// exactly. SetLastError keeps the Win32 last error for Marshal.GetLastWin32Error after the
	    /// call.
	    /// </summary>
	    [DllImport("Bmath3_64.DLL", EntryPoint = "mCrvExprCalculate", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
		private static extern int mCrvExprCalculate64([MarshalAs(UnmanagedType.VBByRefStr)] ref string lpszFuncDescr, [MarshalAs(UnmanagedType.VBByRefStr)] ref string lpszPrmDescr, int nNumPrm, double[] lprPrm, int nNumPts, System.IntPtr hX, ref IntPtr lphY);

		/// <summary>
		/// lphCompArr is an IntPtr array, which is blittable. It is pinned and passed by address,
		/// so any handles the native side writes into it appear directly in the caller's array.
		/// </summary>
		[DllImport("Bmath3_32.DLL", EntryPoint = "mCrvODECalculateComp", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
		private static extern int mCrvODECalculateComp32([MarshalAs(UnmanagedType.VBByRefStr)] ref string lpszFuncDescr, [MarshalAs(UnmanagedType.VBByRefStr)] ref string lpszPrmDescr, int nNumPts, System.IntPtr hX, ref IntPtr lphY, int nMaxComp, IntPtr[] lphCompArr);

		[DllImport("Bmath3_64.DLL", EntryPoint = "mCrvODECalculateComp", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
		private static extern int mCrvODECalculateComp64([MarshalAs(UnmanagedType.VBByRefStr)] ref string lpszFuncDescr, [MarshalAs(UnmanagedType.VBByRefStr)] ref string lpszPrmDescr, int nNumPts, System.IntPtr hX, ref IntPtr lphY, int nMaxComp, IntPtr[] lphCompArr);

		/// <summary>
		/// VBByRefStr sends the string as an ANSI buffer passed by reference. Whatever the native
		/// side leaves in it is copied back into the managed string variable after the call.
		/// </summary>
		[DllImport("Bmath3_32.DLL", EntryPoint = "mCrvRIODECalculate", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
		private static extern int mCrvRIODECalculate32([MarshalAs(UnmanagedType.VBByRefStr)] ref string lpszModel, int nNumPts, System.IntPtr hX, ref IntPtr lphY);

		[DllImport("Bmath3_64.DLL", EntryPoint = "mCrvRIODECalculate", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
		private static extern int mCrvRIODECalculate64([MarshalAs(UnmanagedType.VBByRefStr)] ref string lpszModel, int nNumPts, System.IntPtr hX, ref IntPtr lphY);

		/// <summary>
		/// pnComp is passed by reference, so the caller's int both supplies a value and receives
		/// whatever the native call leaves in it.
		/// </summary>
		[DllImport("Bmath3_32.DLL", EntryPoint = "mCrvRIODECalculateComp", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
		private static extern int mCrvRIODECalculateComp32([MarshalAs(UnmanagedType.VBByRefStr)] ref string lpszModel, int nNumPts, System.IntPtr hX, ref IntPtr lphY, ref int pnComp, System.IntPtr[] hCompArr);

		[DllImport("Bmath3_64.DLL", EntryPoint = "mCrvRIODECalculateComp", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
		private static extern int mCrvRIODECalculateComp64([MarshalAs(UnmanagedType.VBByRefStr)] ref string lpszModel, int nNumPts, System.IntPtr hX, ref IntPtr lphY, ref int pnComp, System.IntPtr[] hCompArr);

		/// <summary>
		/// pnParsedLen is by reference and can come back changed. nMaxLenErrMsg is passed next to
		/// the message string as a separate int.
		/// </summary>
		[DllImport("Bmath3_32.DLL", EntryPoint = "mExpressionSyntaxCheck", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
		private static extern int mExpressionSyntaxCheck32([MarshalAs(UnmanagedType.VBByRefStr)] ref string lpszExpr, [MarshalAs(UnmanagedType.VBByRefStr)] ref string lpszPrmDesc, ref int pnParsedLen, [MarshalAs(UnmanagedType.VBByRefStr)] ref string lpszErrMsg, int nMaxLenErrMsg);

		[DllImport("Bmath3_64.DLL", EntryPoint = "mExpressionSyntaxCheck", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
		private static extern int mExpressionSyntaxCheck64([MarshalAs(UnmanagedType.VBByRefStr)] ref string lpszExpr, [MarshalAs(UnmanagedType.VBByRefStr)] ref string lpszPrmDesc, ref int pnParsedLen, [MarshalAs(UnmanagedType.VBByRefStr)] ref string lpszErrMsg, int nMaxLenErrMsg);

		[DllImport("Bmath3_32.DLL", EntryPoint = "mODESyntaxCheck", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
		private static extern int mODESyntaxCheck32([MarshalAs(UnmanagedType.VBByRefStr)] ref string lpszExpr, [MarshalAs(UnmanagedType.VBByRefStr)] ref string lpszPrmDesc);

		[DllImport("Bmath3_64.DLL", EntryPoint = "mODESyntaxCheck", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
		private static extern int mODESyntaxCheck64([MarshalAs(UnmanagedType.VBByRefStr)] ref string lpszExpr, [MarshalAs(UnmanagedType.VBByRefStr)] ref string lpszPrmDesc);

		/// <summary>
		/// pnNumRestartPts is by reference, so the caller reads the native result from its own
		/// variable.
		/// </summary>
		[DllImport("Bmath3_32.DLL", EntryPoint = "mRIODESyntaxCheck", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
		private static extern int mRIODESyntaxCheck32([MarshalAs(UnmanagedType.VBByRefStr)] ref string lpszModel, ref int pnNumRestartPts);

		[DllImport("Bmath3_64.DLL", EntryPoint = "mRIODESyntaxCheck", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
		private static extern int mRIODESyntaxCheck64([MarshalAs(UnmanagedType.VBByRefStr)] ref string lpszModel, ref int pnNumRestartPts);

		/// <summary>
		/// lpnNumPts is by reference, so the point count can change across the call. hX and hY are
		/// passed by value, so their handle values cannot be replaced.
		/// </summary>
		[DllImport("Bmath3_32.DLL", EntryPoint = "mCrvTransform", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
		private static extern int mCrvTransform32(int uiDataType, ref int lpnNumPts, IntPtr hX, IntPtr hY, [MarshalAs(UnmanagedType.VBByRefStr)] ref string lpszTransExpr);

		[DllImport("Bmath3_64.DLL", EntryPoint = "mCrvTransform", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
		private static extern int mCrvTransform64(int uiDataType, ref int lpnNumPts, IntPtr hX, IntPtr hY, [MarshalAs(UnmanagedType.VBByRefStr)] ref string lpszTransExpr);

		/// <summary>
		/// Same shape as mCrvTransform, with one more input handle hY2 placed before the expression
		/// string.
		/// </summary>
		[DllImport("Bmath3_32.DLL", EntryPoint = "mCrvMath", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
		private static extern int mCrvMath32(int uiDataType, ref int lpnNumPts, IntPtr hX, IntPtr hY, IntPtr hY2, [MarshalAs(UnmanagedType.VBByRefStr)] ref string lpszExpr);

		[DllImport("Bmath3_64.DLL", EntryPoint = "mCrvMath", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
		private static extern int mCrvMath64(int uiDataType, ref int lpnNumPts, IntPtr hX, IntPtr hY, IntPtr hY2, [MarshalAs(UnmanagedType.VBByRefStr)] ref string lpszExpr);

		/// <summary>
		/// The single result travels back through prChar by reference. The int return carries only
		/// the status.
		/// </summary>
		[DllImport("Bmath3_32.DLL", EntryPoint = "mCrvCalcChar", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
		private static extern int mCrvCalcChar32(int uiDataType, int nNumPts, IntPtr hX, IntPtr hY, [MarshalAs(UnmanagedType.VBByRefStr)] ref string lpszCharExpr, ref double prChar);

		[DllImport("Bmath3_64.DLL", EntryPoint = "mCrvCalcChar", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
		private static extern int mCrvCalcChar64(int uiDataType, int nNumPts, IntPtr hX, IntPtr hY, [MarshalAs(UnmanagedType.VBByRefStr)] ref string lpszCharExpr, ref double prChar);

		/// <summary>
		/// MarshalAs Bool sends bMarkAsBad as a 4-byte Win32 BOOL. lpnNumPts is by reference, so
		/// the caller's count reflects whatever the call leaves.
		/// </summary>
		[DllImport("Bmath3_32.DLL", EntryPoint = "mCrvZapXRange", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
		private static extern int mCrvZapXRange32(int uiDT, ref int lpnNumPts, IntPtr hX, IntPtr hY, [MarshalAs(UnmanagedType.Bool)]bool bMarkAsBad, double rFromX, double rToX);

		[DllImport("Bmath3_64.DLL", EntryPoint = "mCrvZapXRange", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
		private static extern int mCrvZapXRange64(int uiDT, ref int lpnNumPts, IntPtr hX, IntPtr hY, [MarshalAs(UnmanagedType.Bool)]bool bMarkAsBad, double rFromX, double rToX);

		/// <summary>
		/// rX is by reference so the native side can hand back an x value. rY, rXMin and rXMax are
		/// passed by value.
		/// </summary>
		[DllImport("Bmath3_32.DLL", EntryPoint = "mExprEstimateX", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
		private static extern int mExprEstimateX32([MarshalAs(UnmanagedType.VBByRefStr)] ref string lpszFuncDescr, [MarshalAs(UnmanagedType.VBByRefStr)] ref string lpszPrmDescr, double rY, double rXMin, double rXMax, ref double rX);

		[DllImport("Bmath3_64.DLL", EntryPoint = "mExprEstimateX", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
		private static extern int mExprEstimateX64([MarshalAs(UnmanagedType.VBByRefStr)] ref string lpszFuncDescr, [MarshalAs(UnmanagedType.VBByRefStr)] ref string lpszPrmDescr, double rY, double rXMin, double rXMax, ref double rX);

		/// <summary>
		/// pFit is by reference because the native side writes the new session handle into it.
		/// lpuiFlags is an int array pinned for the call and holds the BM_PRM_ flag values.
		/// </summary>
		[DllImport("Bmath3_32.DLL", EntryPoint = "mFitBeginEx", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
		private static extern int mFitBeginEx32(ref System.IntPtr pFit, int nType, [MarshalAs(UnmanagedType.VBByRefStr)] ref string lpszFuncDescr, [MarshalAs(UnmanagedType.VBByRefStr)] ref string lpszPrmDescr, int nNoCrvs, int nNumPrm, int[] lpuiFlags);

		[DllImport("Bmath3_64.DLL", EntryPoint = "mFitBeginEx", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
		private static extern int mFitBeginEx64(ref System.IntPtr pFit, int nType, [MarshalAs(UnmanagedType.VBByRefStr)] ref string lpszFuncDescr, [MarshalAs(UnmanagedType.VBByRefStr)] ref string lpszPrmDescr, int nNoCrvs, int nNumPrm, int[] lpuiFlags);

		/// <summary>
		/// prRestart and lprPrm are double arrays, pinned and passed by address. Their lengths are
		/// not checked against nNumRestart or nNumPrm.
		/// </summary>
		[DllImport("Bmath3_32.DLL", EntryPoint = "mFitAddEx", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
		private static extern int mFitAddEx32(System.IntPtr fit, int nNumSamples, System.IntPtr hX, IntPtr hY, int nNumRestart, double[] prRestart, int nNumPrm, double[] lprPrm);

		[DllImport("Bmath3_64.DLL", EntryPoint = "mFitAddEx", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
		private static extern int mFitAddEx64(System.IntPtr fit, int nNumSamples, System.IntPtr hX, IntPtr hY, int nNumRestart, double[] prRestart, int nNumPrm, double[] lprPrm);

		/// <summary>
		/// lpnIterations is by reference, so the value the caller passes in can be changed by the
		/// call.
		/// </summary>
		[DllImport("Bmath3_32.DLL", EntryPoint = "mFitDoIterationEx", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
		private static extern int mFitDoIterationEx32(System.IntPtr fit, ref int lpnIterations);

		[DllImport("Bmath3_64.DLL", EntryPoint = "mFitDoIterationEx", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
		private static extern int mFitDoIterationEx64(System.IntPtr fit, ref int lpnIterations);

		/// <summary>
		/// The native side writes the results straight into the caller's pinned lprPrm array.
		/// nNumPrm is forwarded next to it without any check against the array length.
		/// </summary>
		[DllImport("Bmath3_32.DLL", EntryPoint = "mFitGetPrmsEx", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
		private static extern int mFitGetPrmsEx32(System.IntPtr fit, int nCrv, int nNumPrm, double[] lprPrm);

		[DllImport("Bmath3_64.DLL", EntryPoint = "mFitGetPrmsEx", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
		private static extern int mFitGetPrmsEx64(System.IntPtr fit, int nCrv, int nNumPrm, double[] lprPrm);

		[DllImport("Bmath3_32.DLL", EntryPoint = "mFitGetStdErrEx", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
		private static extern int mFitGetStdErrEx32(System.IntPtr fit, int nCrv, int nNumPrm, double[] lprStderr);

		[DllImport("Bmath3_64.DLL", EntryPoint = "mFitGetStdErrEx", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
		private static extern int mFitGetStdErrEx64(System.IntPtr fit, int nCrv, int nNumPrm, double[] lprStderr);

		/// <summary>
		/// Both curve indexes and the parameter index go through unchecked. Results land in the
		/// caller's pinned lprCovariance array.
		/// </summary>
		[DllImport("Bmath3_32.DLL", EntryPoint = "mFitGetCovariance", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
		private static extern int mFitGetCovariance32(System.IntPtr fit, int nCrv1, int nCrv2, int nPrm, int nNumPrm, double[] lprCovariance);

		[DllImport("Bmath3_64.DLL", EntryPoint = "mFitGetCovariance", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
		private static extern int mFitGetCovariance64(System.IntPtr fit, int nCrv1, int nCrv2, int nPrm, int nNumPrm, double[] lprCovariance);

		/// <summary>
		/// The return value is only a status code. The chi-square value comes back through lprChi2.
		/// </summary>
		[DllImport("Bmath3_32.DLL", EntryPoint = "mFitGetChi2Ex", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
		private static extern int mFitGetChi2Ex32(System.IntPtr fit, ref double lprChi2);

		[DllImport("Bmath3_64.DLL", EntryPoint = "mFitGetChi2Ex", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
		private static extern int mFitGetChi2Ex64(System.IntPtr fit, ref double lprChi2);

		/// <summary>
		/// lpbAborted is an int rather than a bool, so the caller tests it for nonzero.
		/// </summary>
		[DllImport("Bmath3_32.DLL", EntryPoint = "mFitEndEx", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
		private static extern int mFitEndEx32(System.IntPtr fit, ref int lpbAborted);

		[DllImport("Bmath3_64.DLL", EntryPoint = "mFitEndEx", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
		private static extern int mFitEndEx64(System.IntPtr fit, ref int lpbAborted);

		/// <summary>
		/// allowFcode has no MarshalAs attribute. It still marshals as a 4-byte Win32 BOOL, because
		/// that is the default for bool in P/Invoke.
		/// </summary>
		[DllImport("Bmath3_32.DLL", EntryPoint = "mExprExecute", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
		private static extern int mExprExecute32(bool allowFcode, [MarshalAs(UnmanagedType.VBByRefStr)] ref string expression, double x, ref double y);

		[DllImport("Bmath3_64.DLL", EntryPoint = "mExprExecute", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
		private static extern int mExprExecute64(bool allowFcode, [MarshalAs(UnmanagedType.VBByRefStr)] ref string expression, double x, ref double y);

		#endregion


		/// <summary>
		/// The string parameters here are the wrapper's own copies. The native side gets buffers
		/// built from those copies, and the caller's string variables are not affected. lphY is by
		/// reference, so a handle the native side writes into it reaches the caller.
		/// </summary>
		internal static int mCrvExprCalculate(string lpszFuncDescr, string lpszPrmDescr, int nNumPrm, double[] lprPrm, int nNumPts, IntPtr hX, ref IntPtr lphY)
		{
			int result;
			// IntPtr.Size is 8 in a 64-bit process and 4 in a 32-bit one. For example, with 8 the
			// test 8 > 4 is true and the call goes to Bmath3_64; with 4 it goes to Bmath3_32. A
			// 32-bit process could not load the 64-bit DLL, nor the reverse, so the choice has to
			// follow the process.
			if (System.IntPtr.Size > 4)
			{
				result = mCrvExprCalculate64(ref lpszFuncDescr, ref lpszPrmDescr, nNumPrm, lprPrm, nNumPts, hX, ref lphY);
			}
			else
			{
				result = mCrvExprCalculate32(ref lpszFuncDescr, ref lpszPrmDescr, nNumPrm, lprPrm, nNumPts, hX, ref lphY);
			}
			// The raw native status comes back untranslated and no exception is raised on failure.
			// Callers have to check the value against BME_OK.
			return result;
		}

		/// <summary>
		/// Same dispatch as above. nMaxComp and lphCompArr go through together, and nothing here
		/// checks that the array length matches nMaxComp.
		/// </summary>
		internal static int mCrvODECalculateComp(string lpszFuncDescr, string lpszPrmDescr, int nNumPts, IntPtr hX, ref IntPtr lphY, int nMaxComp, IntPtr[] lphCompArr)
		{
			int result;
			if (System.IntPtr.Size > 4)
			{
				result = mCrvODECalculateComp64(ref lpszFuncDescr, ref lpszPrmDescr, nNumPts, hX, ref lphY, nMaxComp, lphCompArr);
			}
			else
			{
				result = mCrvODECalculateComp32(ref lpszFuncDescr, ref lpszPrmDescr, nNumPts, hX, ref lphY, nMaxComp, lphCompArr);
			}
			return result;
		}

		/// <summary>
		/// Only one model string is passed here, unlike the expression wrappers, which take
		/// separate function and parameter descriptions.
		/// </summary>
		internal static int mCrvRIODECalculate(string lpszModel, int nNumPts, IntPtr hX, ref IntPtr lphY)
		{
			int result;
			if (System.IntPtr.Size > 4)
			{
				result = mCrvRIODECalculate64(ref lpszModel, nNumPts, hX, ref lphY);
			}
			else
			{
				result = mCrvRIODECalculate32(ref lpszModel, nNumPts, hX, ref lphY);
			}
			return result;
		}

		/// <summary>
		/// pnComp is forwarded by reference. The caller's variable therefore holds whatever value
		/// the native call leaves in it.
		/// </summary>
		internal static int mCrvRIODECalculateComp(string lpszModel, int nNumPts, IntPtr hX, ref IntPtr lphY, ref int pnComp, IntPtr[] hCompArr)
		{
			int result;
			if (System.IntPtr.Size > 4)
			{
				result = mCrvRIODECalculateComp64(ref lpszModel, nNumPts, hX, ref lphY, ref pnComp, hCompArr);
			}
			else
			{
				result = mCrvRIODECalculateComp32(ref lpszModel, nNumPts, hX, ref lphY, ref pnComp, hCompArr);
			}
			return result;
		}

		/// <summary>
		/// pnParsedLen is forwarded by reference, so the caller receives the value the native call
		/// writes. The return value is the status of the check.
		/// </summary>
		internal static int mExpressionSyntaxCheck(string lpszExpr, string lpszPrmDesc, ref int pnParsedLen, string lpszErrMsg, int nMaxLenErrMsg)
		{
			int result;
			if (System.IntPtr.Size > 4)
			{
				result = mExpressionSyntaxCheck64(ref lpszExpr, ref lpszPrmDesc, ref pnParsedLen, ref lpszErrMsg, nMaxLenErrMsg);
			}
			else
			{
				result = mExpressionSyntaxCheck32(ref lpszExpr, ref lpszPrmDesc, ref pnParsedLen, ref lpszErrMsg, nMaxLenErrMsg);
			}
			return result;
		}

		/// <summary>
		/// Only a status code comes back. Nothing is written to the caller's variables.
		/// </summary>
		internal static int mODESyntaxCheck(string lpszExpr, string lpszPrmDesc)
		{
			int result;
			if (System.IntPtr.Size > 4)
			{
				result = mODESyntaxCheck64(ref lpszExpr, ref lpszPrmDesc);
			}
			else
			{
				result = mODESyntaxCheck32(ref lpszExpr, ref lpszPrmDesc);
			}
			return result;
		}

		/// <summary>
		/// pnNumRestartPts is forwarded by reference, so the caller gets the count through its own
		/// variable.
		/// </summary>
		internal static int mRIODESyntaxCheck(string lpszModel, ref int pnNumRestartPts)
		{
			int result;
			if (System.IntPtr.Size > 4)
			{
				result = mRIODESyntaxCheck64(ref lpszModel, ref pnNumRestartPts);
			}
			else
			{
				result = mRIODESyntaxCheck32(ref lpszModel, ref pnNumRestartPts);
			}
			return result;
		}

		/// <summary>
		/// Because lpnNumPts is by reference, the caller's count may differ after the call. Code
		/// that later uses hX or hY must read the count again rather than keep the old value.
		/// </summary>
		internal static int mCrvTransform(int uiDataType, ref int lpnNumPts, IntPtr hX, IntPtr hY, string lpszTransExpr)
		{
			int result;
			if (System.IntPtr.Size > 4)
			{
				result = mCrvTransform64(uiDataType, ref lpnNumPts, hX, hY , ref lpszTransExpr);
			}
			else
			{
				result = mCrvTransform32(uiDataType, ref lpnNumPts, hX, hY , ref lpszTransExpr);
			}
			return result;
		}

		/// <summary>
		/// Same dispatch and count handling as mCrvTransform, with the extra handle hY2 forwarded
		/// unchanged.
		/// </summary>
		internal static int mCrvMath(int uiDataType, ref int lpnNumPts, IntPtr hX, IntPtr hY, IntPtr hY2, string lpszExpr)
		{
			int result;
			if (System.IntPtr.Size > 4)
			{
				result = mCrvMath64(uiDataType, ref lpnNumPts, hX, hY, hY2, ref lpszExpr);
			}
			else
			{
				result = mCrvMath32(uiDataType, ref lpnNumPts, hX, hY, hY2, ref lpszExpr);
			}
			return result;
		}

		/// <summary>
		/// prChar is forwarded by reference. The caller should read it only when the returned
		/// status is BME_OK.
		/// </summary>
		internal static int mCrvCalcChar(int uiDataType, int nNumPts, IntPtr hX, IntPtr hY, string lpszCharExpr, ref double prChar)
		{
			int result;
			if (System.IntPtr.Size > 4)
			{
				result = mCrvCalcChar64(uiDataType, nNumPts, hX, hY, ref lpszCharExpr, ref prChar);
			}
			else
			{
				result = mCrvCalcChar32(uiDataType, nNumPts, hX, hY, ref lpszCharExpr, ref prChar);
			}
			return result;
		}

		/// <summary>
		/// bMarkAsBad, rFromX and rToX go through unchanged. lpnNumPts returns whatever point count
		/// the native call leaves.
		/// </summary>
		internal static int mCrvZapXRange(int uiDT, ref int lpnNumPts, IntPtr hX, IntPtr hY, bool bMarkAsBad, double rFromX, double rToX)
		{
			int result;
			if (System.IntPtr.Size > 4)
			{
				result = mCrvZapXRange64(uiDT, ref lpnNumPts, hX, hY, bMarkAsBad, rFromX, rToX);
			}
			else
			{
				result = mCrvZapXRange32(uiDT, ref lpnNumPts, hX, hY, bMarkAsBad, rFromX, rToX);
			}
			return result;
		}

		/// <summary>
		/// rX is forwarded by reference, so the value the caller passes in may be replaced by the
		/// native call.
		/// </summary>
		internal static int mExprEstimateX(string lpszFuncDescr, string lpszPrmDescr, double rY, double rXMin, double rXMax, ref double rX)
		{
			int result;
			if (System.IntPtr.Size > 4)
			{
				result = mExprEstimateX64(ref lpszFuncDescr, ref lpszPrmDescr, rY, rXMin, rXMax, ref rX);
			}
			else
			{
				result = mExprEstimateX32(ref lpszFuncDescr, ref lpszPrmDescr, rY, rXMin, rXMax, ref rX);
			}
			return result;
		}

		/// <summary>
		/// Opens a fit session. On return, pFit holds the handle that mFitAddEx, mFitDoIterationEx,
		/// the getters and mFitEndEx all take. The handle is not stored here, so the caller has to
		/// keep it between calls.
		/// </summary>
		internal static int mFitBeginEx(ref IntPtr pFit, int nType, string lpszFuncDescr, string lpszPrmDescr, int nNoCrvs, int nNumPrm, int[] lpuiFlags) 
		{
			int result;
			if (System.IntPtr.Size > 4)
			{
				result = mFitBeginEx64(ref pFit, nType, ref lpszFuncDescr, ref lpszPrmDescr, nNoCrvs, nNumPrm, lpuiFlags);
			}
			else
			{
				result = mFitBeginEx32(ref pFit, nType, ref lpszFuncDescr, ref lpszPrmDescr, nNoCrvs, nNumPrm, lpuiFlags);
			}
			return result;
		}

		/// <summary>
		/// Forwards one data set to the session named by fit. The pinned restart and parameter
		/// arrays are read for the duration of the call only.
		/// </summary>
		internal static int mFitAddEx(IntPtr fit, int nNumSamples, IntPtr hX, IntPtr hY, int nNumRestart, double[] prRestart, int nNumPrm, double[] lprPrm)
		{
			int result;
			if (System.IntPtr.Size > 4)
			{
				result = mFitAddEx64(fit, nNumSamples, hX, hY, nNumRestart, prRestart, nNumPrm, lprPrm);
			}
			else
			{
				result = mFitAddEx32(fit, nNumSamples, hX, hY, nNumRestart, prRestart, nNumPrm, lprPrm);
			}
			return result;
		}

		/// <summary>
		/// One call per invocation. Any loop over iterations lives in the caller, which checks the
		/// status and lpnIterations after each call.
		/// </summary>
		internal static int mFitDoIterationEx(IntPtr fit, ref int lpnIterations)
		{
			int result;
			if (System.IntPtr.Size > 4)
			{
				result = mFitDoIterationEx64(fit, ref lpnIterations);
			}
			else
			{
				result = mFitDoIterationEx32(fit, ref lpnIterations);
			}
			return result;
		}

		/// <summary>
		/// nCrv selects which curve's values the native side writes into lprPrm. The index is not
		/// range-checked against the nNoCrvs given to mFitBeginEx.
		/// </summary>
		internal static int mFitGetPrmsEx(IntPtr fit, int nCrv, int nNumPrm, double[] lprPrm)
		{
			int result;
			if (System.IntPtr.Size > 4)
			{
				result = mFitGetPrmsEx64(fit, nCrv, nNumPrm, lprPrm);
			}
			else
			{
				result = mFitGetPrmsEx32(fit, nCrv, nNumPrm, lprPrm);
			}
			return result;
		}

		/// <summary>
		/// Same layout as mFitGetPrmsEx, except the values written into the caller's array are
		/// lprStderr.
		/// </summary>
		internal static int mFitGetStdErrEx(IntPtr fit, int nCrv, int nNumPrm, double[] lprStderr)
		{
			int result;
			if (System.IntPtr.Size > 4)
			{
				result = mFitGetStdErrEx64(fit, nCrv, nNumPrm, lprStderr);
			}
			else
			{
				result = mFitGetStdErrEx32(fit, nCrv, nNumPrm, lprStderr);
			}
			return result;
		}

		/// <summary>
		/// All index arguments go through unchecked. Results land in the caller's lprCovariance
		/// array.
		/// </summary>
		internal static int mFitGetCovariance(IntPtr fit, int nCrv1, int nCrv2, int nPrm, int nNumPrm, double[] lprCovariance)
		{
			int result;
			if (System.IntPtr.Size > 4)
			{
				result = mFitGetCovariance64(fit, nCrv1, nCrv2, nPrm, nNumPrm, lprCovariance);
			}
			else
			{
				result = mFitGetCovariance32(fit, nCrv1, nCrv2, nPrm, nNumPrm, lprCovariance);
			}
			return result;
		}

		/// <summary>
		/// A single value comes back through lprChi2 by reference.
		/// </summary>
		internal static int mFitGetChi2Ex(IntPtr fit, ref double lprChi2)
		{
			int result;
			if (System.IntPtr.Size > 4)
			{
				result = mFitGetChi2Ex64(fit, ref lprChi2);
			}
			else
			{
				result = mFitGetChi2Ex32(fit, ref lprChi2);
			}
			return result;
		}

		/// <summary>
		/// Takes the session handle from mFitBeginEx. lpbAborted is forwarded by reference so the
		/// caller can read it afterwards.
		/// </summary>
		internal static int mFitEndEx(IntPtr fit, ref int lpbAborted)
		{
			int result;
			if (System.IntPtr.Size > 4)
			{
				result = mFitEndEx64(fit, ref lpbAborted);
			}
			else
			{
				result = mFitEndEx32(fit, ref lpbAborted);
			}
			return result;
		}

		/// <summary>
		/// expression is a by-value copy passed by reference to the native side. y is forwarded by
		/// reference, so the computed value reaches the caller's variable.
		/// </summary>
		internal static int mExprExecute(bool allowFcode, string expression, double x, ref double y)
		{
			int result;
			if (System.IntPtr.Size > 4)
			{
				result = mExprExecute64(allowFcode, ref expression, x, ref y);
			}
			else
			{
				result = mExprExecute32(allowFcode, ref expression, x, ref y);
			}
			return result;
		}
	}
}
