using System;

namespace Solrato.BelbeZo
{
	/// <summary>
	/// Kinds of failure reported by the curve math.
	/// </summary>
	public enum BelbeZoExceptionType
	{
		InvalidArgument,
		XArray,
		YArray,
		NoPointsLeft,
		InvalidExpression,
		FloatingPointException,
		FittingFailed,
		FitInProgress,
		NoFitInProgress,
		NoParameters,
		ParameterAlreadyExists,
		TooManyParameters,
		TooManyCurves,
		SingularMatrix,
		InsufficientData
	}

	/// <summary>
	/// A curve math failure of a known kind; ExceptionType tells which.
	/// </summary>
	[Serializable]
	public class BelbeZoException : Exception
	{
		private readonly BelbeZoExceptionType _exceptionType;

		public BelbeZoException(BelbeZoExceptionType exceptionType) : this(exceptionType, "BelbeZo exception: " + exceptionType)
		{
		}

		public BelbeZoException(BelbeZoExceptionType exceptionType, string message) : base(message)
		{
			_exceptionType = exceptionType;
		}

		public BelbeZoExceptionType ExceptionType
		{
			get { return _exceptionType; }
		}
	}
}
