/*
 * Stand-in for the absent native curve-math library Bmath3 (Bmath3_64.DLL / Bmath3_32.DLL), which
 * part 004 (Solrato.BelbeZo, NativeMethods.cs) calls through P/Invoke. It computes nothing: every
 * entry point 004 declares answers with one of the library's own error codes, as 004 reads it, so
 * the callers' own error paths run instead of a DllNotFoundException:
 *   - curve calculations answer BME_FPE, which 004 turns into BelbeZoException(FloatingPointException);
 *   - mExprEstimateX answers BME_NEWTON_RAPHSON, which 004 reads as "no x found" (false, NaN);
 *   - everything else (fit session, syntax checks, range removal) answers BME_UNK, which 004
 *     turns into BMath3Exception("<routine>", -99) or a failed check.
 * No output argument is written; no fit session is ever opened.
 */
#define BME_FPE (-12)
#define BME_NEWTON_RAPHSON (-43)
#define BME_UNK (-99)

typedef void *P;

int mCrvExprCalculate(P f, P d, int n, P prm, int pts, P x, P y) { return BME_FPE; }
int mCrvODECalculateComp(P f, P d, int pts, P x, P y, int maxComp, P comp) { return BME_FPE; }
int mCrvRIODECalculate(P m, int pts, P x, P y) { return BME_FPE; }
int mCrvRIODECalculateComp(P m, int pts, P x, P y, P nComp, P comp) { return BME_FPE; }
int mCrvTransform(int dt, P pts, P x, P y, P e) { return BME_FPE; }
int mCrvMath(int dt, P pts, P x, P y, P y2, P e) { return BME_FPE; }
int mCrvCalcChar(int dt, int pts, P x, P y, P e, P r) { return BME_FPE; }
int mExprEstimateX(P f, P d, double y, double xMin, double xMax, P x) { return BME_NEWTON_RAPHSON; }
int mExpressionSyntaxCheck(P e, P d, P len, P msg, int maxMsg) { return BME_UNK; }
int mODESyntaxCheck(P e, P d) { return BME_UNK; }
int mRIODESyntaxCheck(P m, P nRestart) { return BME_UNK; }
int mCrvZapXRange(int dt, P pts, P x, P y, int bad, double from, double to) { return BME_UNK; }
int mExprExecute(int fcode, P e, double x, P y) { return BME_UNK; }
int mFitBeginEx(P fit, int type, P f, P d, int crvs, int prms, P flags) { return BME_UNK; }
int mFitAddEx(P fit, int n, P x, P y, int nRestart, P restart, int prms, P v) { return BME_UNK; }
int mFitDoIterationEx(P fit, P it) { return BME_UNK; }
int mFitGetPrmsEx(P fit, int crv, int prms, P v) { return BME_UNK; }
int mFitGetStdErrEx(P fit, int crv, int prms, P v) { return BME_UNK; }
int mFitGetCovariance(P fit, int c1, int c2, int prm, int prms, P v) { return BME_UNK; }
int mFitGetChi2Ex(P fit, P chi2) { return BME_UNK; }
int mFitEndEx(P fit, P aborted) { return BME_UNK; }
