namespace Solrato.BelbeZo
{

using System;
using System.Runtime.Serialization;
using System.Security.Permissions;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
/// <summary>
/// Wraps a nonzero return code from a native curve routine that has no dedicated BelbeZoException
/// mapping; the message carries the routine name and the raw code.
/// </summary>
[Serializable]
public class BMath3Exception : Exception
{
	// Private Fields
	const string BmathException = "BMath3 exception";

	// Constructors
	public BMath3Exception(string mathMethod, int mathErrorCode) : base("BMath3 exception: " + mathMethod + " returned BME=" + Conversions.ToString(mathErrorCode) + "")
	{
	}

	public BMath3Exception() : base()
	{
	}

	public BMath3Exception(string message) : base(message)
	{
	}

	public BMath3Exception(string message, Exception innerException) : base(message, innerException)
	{
	}

	/// <summary>
	/// Serialization constructor, needed so the exception can cross serialization boundaries as the
	/// Serializable attribute promises.
	/// </summary>
	protected BMath3Exception(SerializationInfo info, StreamingContext context) : base(info, context)
	{
	}
}
///  
/// Provides numerical evaluation of mathematical expressions.
/// 
[StandardModule()]
public sealed class CurveMath
{
	/// 
	/// Removes x-values from a curve that are in a certain x-range, in the interval [fromX,toX].
	/// If xarray contains equal values, only one of these equal values can be removed. It is not possible to determine which one is removed.
	/// 
	/// The MemoryHandle containing the x-values.
	/// The MemoryHandle containing the y-values.
	/// If true, x- and y-points lying in the interval is marked as bad. If false they will be removed.
	/// The left endpoint in the interval.
	/// The right endpoint in the interval.
	/// Thrown when no valid x-points are found (if the range to zap removes all points in the dataset).
	/// Thrown when arguments x-array or y-array are not defined to dataType.
	/// 
	/// 
	private static void ZapXRange(SafeHandles.GlobalMemoryHandle xHandle, SafeHandles.GlobalMemoryHandle yHandle, bool markAsBad, double fromX, double toX)
	{
		int dummy;
		int returnCode;
		// The native routine takes the point count by reference and writes back how many points
		// remain, so a local copy is passed and the result stored afterwards.
		dummy = xHandle.NoPoints;

		// The data type of the x handle is used for both arrays, so x and y must hold the same
		// element type.
		returnCode = NativeMethods.mCrvZapXRange((int)xHandle.DataType, ref dummy, xHandle.ToIntPtr, yHandle.ToIntPtr, markAsBad, fromX, toX);
		// Point counts are updated before the return code is checked, so the handles reflect the
		// native result even when an exception follows.
		xHandle.NoPoints = dummy;
		// y always takes the count of x; both arrays are shortened together point by point.
		yHandle.NoPoints = xHandle.NoPoints;
		switch (returnCode)
		{
			// Code -20 means every point fell inside the range and nothing would remain.
			case -20:
				throw new BelbeZoException(BelbeZoExceptionType.NoPointsLeft);
			default:
				// Any other nonzero code is passed on unmapped as a BMath3Exception.
				if (returnCode != 0)
				{
					throw new BMath3Exception("mCrvZapXRange", returnCode);
				}
				break;
		}
	}

	///  
	/// Removes x-values from a curve that are in a certain x-range, in the interval [fromX,toX].
	/// 
	/// The x-values. Values are returned through this argument.
	/// The y-values. Values are returned through this argument.
	/// If true, x- and y-points lying in the interval is marked as bad. If false they will be removed.
	/// The left endpoint in the interval.
	/// The right endpoint in the interval.
	/// Thrown when no valid x-points are found (if the range to zap removes all points in the dataset).
	/// Thrown when xarray is Nothing or empty.
	/// 
	/// 
	public static void ZapXRange(ref double[] xArray, ref double[] yArray, bool markAsBad, double fromX, double toX)
	{
		// Only x is checked here; a null or mismatched y array goes to the handle and native
		// routine unchecked.
		if (xArray == null || xArray.Length == 0)
		{
			throw new BelbeZoException(BelbeZoExceptionType.XArray);
		}

		using (SafeHandles.GlobalMemoryHandle xHandle = new SafeHandles.GlobalMemoryHandle(xArray))
		{
			using (SafeHandles.GlobalMemoryHandle yHandle = new SafeHandles.GlobalMemoryHandle(yArray))
			{
				ZapXRange(xHandle, yHandle, markAsBad, fromX, toX);
				// The arrays are rebuilt from the handles, so the caller gets new arrays sized to
				// the remaining point count, not the originals modified in place.
				xArray = xHandle.ToDoubleArray();
				yArray = yHandle.ToDoubleArray();
			}
		}
	}

	///  
	/// Removes x-values from a curve that are in a certain x-range, in the interval [fromX,toX].
	/// 
	/// The x-values. Values are returned through this argument.
	/// The y-values. Values are returned through this argument.
	/// If true, x- and y-points lying in the interval is marked as bad. If false they will be removed.
	/// The left endpoint in the interval.
	/// The right endpoint in the interval.
	/// Thrown when no valid x-points are found (if the range to zap removes all points in the dataset).
	/// Thrown when xarray is Nothing or empty.
	/// 
	/// 
	public static void ZapXRange(ref float[] xArray, ref float[] yArray, bool markAsBad, double fromX, double toX)
	{
		// Single-precision overload; same rules as the double version, with results copied back as
		// float arrays.
		if (xArray == null || xArray.Length == 0)
		{
			throw new BelbeZoException(BelbeZoExceptionType.XArray);
		}

		using (SafeHandles.GlobalMemoryHandle xHandle = new SafeHandles.GlobalMemoryHandle(xArray))
		{
			using (SafeHandles.GlobalMemoryHandle yHandle = new SafeHandles.GlobalMemoryHandle(yArray))
			{
				ZapXRange(xHandle, yHandle, markAsBad, fromX, toX);
				xArray = xHandle.ToSingleArray();
				yArray = yHandle.ToSingleArray();
			}
		}
	}

	/// 
	/// Makes transformations of a curve according to the given expression.
	/// 
	/// The MemoryHandle containing the x-values.
	/// The MemoryHandle containing the y-values.
	/// An expression that defines the transform function.
	/// Thrown when arguments x-array or y-array are not defined to dataType.
	/// Thrown when the given expression is invalid. The expression may for example contain unknown identifiers or functions, or incorrect syntax.
	/// Thrown when a floating point exception occurrs.
	/// 
	/// 
    private static void CurveTransform(SafeHandles.GlobalMemoryHandle xHandle, SafeHandles.GlobalMemoryHandle yHandle, string expression)
    {
        int dummy;
        int returnCode;

        // The transform may change the number of points, so the count is passed by reference and
        // written back below.
        dummy = xHandle.NoPoints;

        returnCode = NativeMethods.mCrvTransform((int)xHandle.DataType, ref dummy, xHandle.ToIntPtr, yHandle.ToIntPtr, expression);
		xHandle.NoPoints = dummy;
		yHandle.NoPoints = xHandle.NoPoints;
        switch (returnCode)
        {
            // -14 and -12 are mapped to expression and floating point errors; every other nonzero
            // code becomes a BMath3Exception.
            case -14:
                throw new BelbeZoException(BelbeZoExceptionType.InvalidExpression);
            case -12:
                throw new BelbeZoException(BelbeZoExceptionType.FloatingPointException);
            default:
                if (returnCode != 0)
                {
                    throw new BMath3Exception("mCrvTransform", returnCode);
                }
                break;
        }
    }

	///  
	/// Makes transformations of a curve according to the given expression.
	/// 
	/// The x-values. Values are returned through this argument.
	/// The y-values. Values are returned through this argument.
	/// An expression that defines the transform function.
	/// Thrown when the given expression is invalid. The expression may for example contain unknown identifiers or functions, or incorrect syntax.
	/// Thrown when a floating point exception occurrs.
	///  
	/// 
	public static void CurveTransform(ref double[] xArray, ref double[] yArray, string expression)
	{
		// No null or empty check is made here, unlike ZapXRange; validation is left to the handle
		// and native routine.
		using (SafeHandles.GlobalMemoryHandle xHandle = new SafeHandles.GlobalMemoryHandle(xArray))
		{
			using (SafeHandles.GlobalMemoryHandle yHandle = new SafeHandles.GlobalMemoryHandle(yArray))
			{
				CurveTransform(xHandle, yHandle, expression);
				xArray = xHandle.ToDoubleArray();
				yArray = yHandle.ToDoubleArray();
			}
		}
	}

	///  
	/// Makes transformations of a curve according to the given expression.
	/// 
	/// The x-values. Values are returned through this argument.
	/// The y-values. Values are returned through this argument.
	/// An expression that defines the transform function.
	/// Thrown when the given expression is invalid. The expression may for example contain unknown identifiers or functions, or incorrect syntax.
	/// Thrown when a floating point exception occurrs.
	///  
	/// 
	public static void CurveTransform(ref float[] xArray, ref float[] yArray, string expression)
	{
		using (SafeHandles.GlobalMemoryHandle xHandle = new SafeHandles.GlobalMemoryHandle(xArray))
		{
			using (SafeHandles.GlobalMemoryHandle yHandle = new SafeHandles.GlobalMemoryHandle(yArray))
			{
				CurveTransform(xHandle, yHandle, expression);
				xArray = xHandle.ToSingleArray();
				yArray = yHandle.ToSingleArray();
			}
		}
	}

	/// 
	/// Apply a mathematical expression to a curve, where the second array is treated as y and an additional array y2 is used during the calculation.
	/// 
	/// The MemoryHandle containing the x-values.
	/// The MemoryHandle containing the y-values.
	/// The MemoryHandle containing the y2-values.
	/// An expression defining the transform function.
	/// Thrown when arguments x-array, y-array and y2-array are not defined to dataType.
	/// Thrown when the given expression is invalid. The expression may for example contain unknown identifiers or functions, or incorrect syntax.
	/// Thrown when a floating point exception occurrs.
	/// 
	/// 
    private static void CurveCalcMath(SafeHandles.GlobalMemoryHandle xHandle, SafeHandles.GlobalMemoryHandle yHandle, SafeHandles.GlobalMemoryHandle y2Handle, string expression)
    {
        int dummy;
        int returnCode;

        // Only the x count is passed; y and y2 are assumed to have at least that many points.
        dummy = xHandle.NoPoints;
        returnCode = NativeMethods.mCrvMath((int)xHandle.DataType, ref dummy, xHandle.ToIntPtr, yHandle.ToIntPtr, y2Handle.ToIntPtr, expression);
		xHandle.NoPoints = dummy;
		// y gets the new count, but y2 keeps its own count, so y2 comes back at its original
		// length.
		yHandle.NoPoints = xHandle.NoPoints;
        switch (returnCode)
        {
            case -14:
                throw new BelbeZoException(BelbeZoExceptionType.InvalidExpression);
            case -12:
                throw new BelbeZoException(BelbeZoExceptionType.FloatingPointException);
            default:
                if (returnCode != 0)
                {
                    throw new BMath3Exception("mCrvMath", returnCode);
                }
                break;
        }
    }

	/// 
	///  Apply a mathematical expression to a curve, where the second array is treated as y and an additional array y2 is used during the calculation.
	/// 
	/// The x-values.
	/// The y-values.
	/// The y2-values.
	/// 
	/// An expression defining the transform function.  The x-array, y-array and y2-array are denoted "x", "y" and "y2" in the expression.
	/// 
	/// Thrown when the given expression is invalid. The expression may for example contain unknown identifiers or functions, or incorrect syntax.
	/// Thrown when a floating point exception occurrs.
	/// 
	/// 
	public static void CurveCalcMath(ref double[] xArray, ref double[] yArray, ref double[] y2Array, string expression)
	{
		using (SafeHandles.GlobalMemoryHandle xHandle = new SafeHandles.GlobalMemoryHandle(xArray))
		{
			using (SafeHandles.GlobalMemoryHandle yHandle = new SafeHandles.GlobalMemoryHandle(yArray))
			{
				using (SafeHandles.GlobalMemoryHandle y2Handle = new SafeHandles.GlobalMemoryHandle(y2Array))
				{
					CurveCalcMath(xHandle, yHandle, y2Handle, expression);
					xArray = xHandle.ToDoubleArray();
					yArray = yHandle.ToDoubleArray();
					// y2 is copied back too, since the native routine gets a writable pointer to
					// it.
					y2Array = y2Handle.ToDoubleArray();
				}
			}
		}
	}

	/// 
	///  Apply a mathematical expression to a curve, where the second array is treated as y and an additional array y2 is used during the calculation.
	/// 
	/// The x-values.
	/// The y-values.
	/// The y2-values.
	/// An expression defining the transform function. The x-array, y-array and y2-array are denoted "x", "y" and "y2" in the expression.
	/// Thrown when the given expression is invalid. The expression may for example contain unknown identifiers or functions, or incorrect syntax.
	/// Thrown when a floating point exception occurrs.
	///  
	/// 
	public static void CurveCalcMath(ref float[] xArray, ref float[] yArray, ref float[] y2Array, string expression)
	{
		using (SafeHandles.GlobalMemoryHandle xHandle = new SafeHandles.GlobalMemoryHandle(xArray))
		{
			using (SafeHandles.GlobalMemoryHandle yHandle = new SafeHandles.GlobalMemoryHandle(yArray))
			{
				using (SafeHandles.GlobalMemoryHandle y2Handle = new SafeHandles.GlobalMemoryHandle(y2Array))
				{
					CurveCalcMath(xHandle, yHandle, y2Handle, expression);
					xArray = xHandle.ToSingleArray();
					yArray = yHandle.ToSingleArray();
					y2Array = y2Handle.ToSingleArray();
				}
			}
		}
	}

	/// 
	/// Verifies that a mathematical expression is allowed for character curve calculation.
	/// 
	/// The expression.
	/// True if the syntax check passed, False otherwise.
	/// Thrown when the given expression is invalid. The expression may for example contain unknown identifiers or functions, or incorrect syntax.
	/// Thrown when a floating point exception occurrs.
	///  
	/// 
	public static bool CurveCalcCharSyntaxCheck(string expression)
	{
		bool returnValue;
		double dummyResult = default(double);

		// Calling with zero points and null data pointers checks only the expression; the result
		// written to dummyResult is ignored.
		if (NativeMethods.mCrvCalcChar((int)DataType.BDT_SINGLE, 0, IntPtr.Zero, IntPtr.Zero, expression, ref dummyResult) == 0)
		{
			// Any nonzero code, including the ones mapped to exceptions elsewhere, just gives
			// false here.
			returnValue = true;
		}
		else
		{
			returnValue = false;
		}

		return returnValue;
	}

	/// 
	/// Calculates a mathematical expression for calculation of a character curve.
	/// 
	/// The expression.
	/// The x-values. Values are returned through this argument.
	/// The y-values.
	/// 
	/// If the expression contains the variables x and/or y, it is assumed that a standard calculation using xarray
	/// and yarray will be performed. Then the evaluation is performed for each pair (xarray.[i],yarray.[i]) in the arrays
	/// and the result returned equals the arithmetic mean of the results.
	/// 
	/// 
	/// 
	/// If the expression does not contain the variables x and/or y, it is assumed that some other values than xarray and yarray
	/// should be used in the calculation.
	/// 
	/// 
	/// Thrown when xarray is Nothing or empty.
	/// Thrown when yarray is Nothing or empty.
	/// Thrown when x-array and y-array does not have equal length.
	/// Thrown when the given expression is invalid. The expression may for example contain unknown identifiers or functions, or incorrect syntax.
	/// Thrown when a floating point exception occurrs.
	/// 
	/// 
	public static double CurveCalcChar(string expression, double[] xArray, double[] yArray)
	{
		double returnValue = default(double);
		if (xArray == null || xArray.Length == 0)
		{
			throw new BelbeZoException(BelbeZoExceptionType.XArray);
		}
		if (yArray == null || yArray.Length == 0)
		{
            throw new BelbeZoException(BelbeZoExceptionType.YArray);
		}
		// The native routine gets one point count, so both arrays must be the same length.
		if (xArray.Length != yArray.Length)
		{
			throw new BelbeZoException(BelbeZoExceptionType.InvalidArgument, "Arrays have different length.");
		}

		using (SafeHandles.GlobalMemoryHandle xHandle = new SafeHandles.GlobalMemoryHandle(xArray))
		{
			using (SafeHandles.GlobalMemoryHandle yHandle = new SafeHandles.GlobalMemoryHandle(yArray))
			{
				// The result is written straight into returnValue by reference, and it is valid
				// only when the code is 0.
				int returnCode = NativeMethods.mCrvCalcChar((int)xHandle.DataType, xHandle.NoPoints, xHandle.ToIntPtr, yHandle.ToIntPtr, expression, ref returnValue);
				switch (returnCode)
				{
					case -14:
						throw new BelbeZoException(BelbeZoExceptionType.InvalidExpression);
					case -12:
						throw new BelbeZoException(BelbeZoExceptionType.FloatingPointException);
					default:
						if (returnCode != 0)
						{
							throw new BMath3Exception("mCrvCalcChar", returnCode);
						}
						break;
				}
			}
		}
		return returnValue;
	}

	/// 
	/// Evaluates a mathematical expression for a given parameter description.
	/// 
	/// The given expression.
	/// 
	/// A description of all parameter values for which the given expression should be evaluated. 
	/// Parameter values are separated by semicolon, for example: "p1 = 3; p2 = 4; p3 = 5".
	/// The string should also always end with a trailing semicolon.
	/// 
	/// The x-values.
	/// 
	/// An array containing the evaluated expression.
	/// 
	/// Thrown when the given expression is empty.
	/// Thrown when the given expression is nothing.
	/// Thrown when invalid array is given.
	/// Thrown when the given expression is invalid. The expression may for example contain unknown identifiers or functions, or incorrect syntax.
	/// Thrown when a floating point exception occurrs.
	/// Thrown when unspecified exception occurs.
	/// 
	/// 
	public static double[] CurveCalculateExpression(string expression, string parameterDescription, double[] xArray)
	{
		IntPtr yArray = default(IntPtr);

		if (expression == null)
		{
			throw new ArgumentNullException("expression");
			}
		if (parameterDescription == null)
		{
			throw new ArgumentNullException("parameterDescription");
		}

		VerifyXArray(xArray, false);

		int result;

			string parameterDescr = "";
		System.Collections.Generic.List<double> parameterValues = new System.Collections.Generic.List<double>();
		// Outer semicolons are trimmed first so a trailing ';' adds no empty entry. Example: "p1 =
		// 3; p2;" gives "p1 = 3" and " p2".
		string[] parameterNamesValues = parameterDescription.Trim(new char[] {';'}).Split(';');
		for (int i = 0, loopTo = parameterNamesValues.Length - 1; i <= loopTo; i++)
		{
			string nameValue = parameterNamesValues[i];
			// Entries with '=' add their name to the name list and their value to the value array;
			// entries without one add only a name, so names and values can differ in count.
			if (nameValue.Contains("="))
			{
					// name/value pair
					parameterDescr = parameterDescr + nameValue.Substring(0, nameValue.IndexOf("=", System.StringComparison.Ordinal)) + ";";
					// Values are parsed with invariant culture, so the decimal separator is always
					// '.'. A value that is not a number throws FormatException.
					parameterValues.Add(double.Parse(nameValue.Substring(nameValue.IndexOf("=", System.StringComparison.Ordinal) + 1), System.Globalization.NumberStyles.Float, System.Globalization.NumberFormatInfo.InvariantInfo));
				}
			else
			{
					// no value, assuming its a name
					parameterDescr = parameterDescr + nameValue.Trim() + ";";
				}
		}
		double[] parameterArray = parameterValues.ToArray();
		int parameterLen = parameterArray.Length;

		double[] returnArray;
		using (SafeHandles.GlobalMemoryHandle xHandle = new SafeHandles.GlobalMemoryHandle(xArray))
		{
			// With no values, null is passed instead of an empty array.
			if (parameterLen == 0)
			{
				result = NativeMethods.mCrvExprCalculate(expression, parameterDescr, 0, null, xHandle.NoPoints, xHandle.ToIntPtr, ref yArray);
			}
			else
			{
				result = NativeMethods.mCrvExprCalculate(expression, parameterDescr, parameterLen, parameterArray, xHandle.NoPoints, xHandle.ToIntPtr, ref yArray);
			}

			// Only negative codes count as failure here; zero and positive codes go on to read the
			// output.
			if (result < 0)
			{
				switch (result)
				{
					case -12:
						throw new BelbeZoException(BelbeZoExceptionType.FloatingPointException);
					default:
						throw new BMath3Exception("mCrvCalculate", result);
				}
			}

			// The native routine allocates the output; this handle wraps it with the x point count
			// as doubles and frees it when disposed.
			using (SafeHandles.GlobalMemoryHandle yHandle = new SafeHandles.GlobalMemoryHandle(yArray, xHandle.NoPoints, DataType.BDT_DBL))
			{
				returnArray = yHandle.ToDoubleArray();
			}
		}

		return returnArray;
	}

	///  
	/// Calculates a curve from a set of ordinary differential equations.
	/// 
	/// The expression.
	/// 
	/// A description of all parameter values for which the given expression should be evaluated. 
	/// Parameter values are separated with semicolon, for example: "p1 = 3; p2 = 4; p3 = 5".
	/// 
	/// The x-values. The x-array must be non-Nothing, non-empty, non-containing NaN or
	/// infinite values and all values must be ordered in increasing order.
	/// 
	/// 
	///  An array containing the evaluated expression.
	/// 
	/// Thrown when the given expression is empty.
	/// Thrown when the given expression is nothing.
	/// Thrown when an invalid array is given.
	/// Thrown when the given expression is invalid. The expression may for example contain unknown identifiers or functions, or incorrect syntax.
	/// Thrown when a floating point exception occurrs.
	/// Thrown when unspecified exception occurs.
	/// 
	/// 
	public static double[] CurveCalculateODE(string expression, string parameterDescription, double[] xArray)
	{
		IntPtr yData = default(IntPtr);
		// true makes x also be checked for increasing order, which the ODE routines need.
		VerifyXArray(xArray, true);

		int result;
		double[] returnArray;
		using (SafeHandles.GlobalMemoryHandle xHandle = new SafeHandles.GlobalMemoryHandle(xArray))
		{
			// The parameter description goes to the native routine as given, without the splitting
			// done in CurveCalculateExpression, and no null check is made.
			result = NativeMethods.mCrvODECalculateComp(expression, parameterDescription, xHandle.NoPoints, xHandle.ToIntPtr, ref yData, 0, null);

			if (result < 0)
			{
				switch (result)
				{
					case -12:
						throw new BelbeZoException(BelbeZoExceptionType.FloatingPointException);
					default:
						throw new BMath3Exception("mCrvODECalculate", result);
				}
			}

			using (SafeHandles.GlobalMemoryHandle yHandle = new SafeHandles.GlobalMemoryHandle(yData, xHandle.NoPoints, DataType.BDT_DBL))
			{
				returnArray = yHandle.ToDoubleArray();
			}
		}

		return returnArray;
	}

	/// 
	/// Calculates a curve from a set of ordinary differential equations used for rate interference analysis.
	/// 
	/// The expression.
	/// The x-values.
	/// An array containing the evaluated expression.
	/// Thrown when the given expression is empty.
	/// Thrown when the given expression is nothing.
	/// Thrown when an invalid array is given.
	/// 
	/// Thrown when the given expression is invalid. The expression may for example contain unknown identifiers or functions, or incorrect syntax.
	/// 
	/// Thrown when a floating point exception occurrs.
	/// Thrown when unspecified exception occurs.
	///  
	/// 
	public static double[] CurveCalculateRIODE(string expression, double[] xArray)
	{
		IntPtr yData = default(IntPtr);
		VerifyXArray(xArray, true);

		int result;
		double[] returnArray;
		using (SafeHandles.GlobalMemoryHandle xHandle = new SafeHandles.GlobalMemoryHandle(xArray))
		{
			result = NativeMethods.mCrvRIODECalculate(expression, xHandle.NoPoints, xHandle.ToIntPtr, ref yData);

			if (result < 0)
			{
				switch (result)
				{
					case -12:
						throw new BelbeZoException(BelbeZoExceptionType.FloatingPointException);
					default:
						throw new BMath3Exception("mCrvRIODECalculate", result);
				}
			}

			using (SafeHandles.GlobalMemoryHandle yHandle = new SafeHandles.GlobalMemoryHandle(yData, xHandle.NoPoints, DataType.BDT_DBL))
			{
				returnArray = yHandle.ToDoubleArray();
			}
		}

		return returnArray;
	}

	/// 
	/// Calculates a curve from a set of ordinary differential equations used for rate interference analysis.
	/// 
	/// The expression.
	/// The x-values.
	/// Values for the concentration c2.
	/// Values for the individual concentrations in assembly.
	/// 
	/// Thrown when the given expression is empty.
	/// Thrown when the given expression is nothing.
	/// Thrown when an invalid array is given.
	/// 
	/// Thrown when the given expression is invalid. The expression may for example contain unknown identifiers or functions, or incorrect syntax.
	/// 
	/// Thrown when a floating point exception occurrs.
	/// Thrown when unspecified exception occurs.
	///  
	/// 
	public static void CurveCalculateRIODEComp(string expression, double[] xArray, ref double[] yArray, ref System.Collections.Generic.List<double[]> yComp)
	{
		VerifyXArray(xArray, true);

		int returnCode;
		// Room for at most 20 component pointers; the native routine is told this size through
		// n_comp.
		IntPtr[] dataComp = new IntPtr[20];
		IntPtr ytotPtr = default(IntPtr);
		int n_comp = default(int);

		using (var x = new SafeHandles.GlobalMemoryHandle(xArray))
		{
			// n_comp goes in as the buffer size and comes back as the number of components filled.
			n_comp = 20;
			returnCode = NativeMethods.mCrvRIODECalculateComp(expression, x.NoPoints, x.ToIntPtr, ref ytotPtr, ref n_comp, dataComp);

			if (returnCode < 0)
			{
				if (returnCode == -12)
				{
					throw new BelbeZoException(BelbeZoExceptionType.FloatingPointException);
				}
				throw new BMath3Exception("mCrvRIODECalculate", returnCode);
			}


			// The total curve and each component are wrapped in handles so their native memory is
			// freed once copied.
			using (var ytotHandle = new SafeHandles.GlobalMemoryHandle(ytotPtr, x.NoPoints, DataType.BDT_DBL))
			{
				yArray = ytotHandle.ToDoubleArray();
			}

			var compList = new System.Collections.Generic.List<double[]>();
			// Only the first n_comp entries are read; the rest of dataComp is not touched.
			for (int i = 0, loopTo = n_comp - 1; i <= loopTo; i++)
			{
				using (var yCompHandle = new SafeHandles.GlobalMemoryHandle(dataComp[i], x.NoPoints, DataType.BDT_DBL))
				{
					compList.Add(yCompHandle.ToDoubleArray());
				}
			}
			// yComp is replaced only after every component is copied, so on failure the caller's
			// list is left unchanged.
			yComp = compList;

		}
	}

	internal static void VerifyXArray(double[] xArray, bool verifySorted)
	{
			// Array must be non-Nothing, non-empty, non-containing NaN or infinite values
			// and, if requested, ordered in increasing order.

		if (xArray == null)
		{
			throw new BelbeZoException(BelbeZoExceptionType.XArray, "X-array is Nothing.");
		}

		if (xArray.Length == 0)
		{
			throw new BelbeZoException(BelbeZoExceptionType.XArray, "X-array does not contain any values.");
		}

		// Check for infinity and NaN values
		foreach (double xValue in xArray)
		{
			if (Double.IsInfinity(xValue))
			{
				throw new BelbeZoException(BelbeZoExceptionType.XArray, "X-array contains infinity value.");
			}
			if (Double.IsNaN(xValue))
			{
				throw new BelbeZoException(BelbeZoExceptionType.XArray, "X-array contains NaN value.");
			}
		}

		// Check that array are ordered in increasing order
		if (xArray.Length != 1 & verifySorted)
		{
			for (int i = 1, loopTo = xArray.Length - 1; i <= loopTo; i++)
			{
				if (xArray[i - 1] > xArray[i])
				{
					throw new BelbeZoException(BelbeZoExceptionType.XArray, "X-array is not sorted in increasing order.");
				}
			}
		}
	}
}
}
