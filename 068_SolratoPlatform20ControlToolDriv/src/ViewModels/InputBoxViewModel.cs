/*
 * Wraps one InputBox model for binding. Each property reads and writes straight through to the
 * model and raises a change notice only when the value really differs. The Value setter checks the
 * text against the model's ValueType. For "double", the text is parsed in the current culture and
 * stored in invariant form. For "integer", it must parse as an int. A "regex:" prefix gives a
 * pattern that the whole trimmed text must match. A failed check adds a validation error through
 * the ValidationBase helpers, but the trimmed text is still written to the model.
 */
namespace Solrato.Platform20.Control.ToolDriverPresentation.ViewModels
{
	using System;
	using System.ComponentModel.Composition;
	using System.Diagnostics;
	using System.Diagnostics.CodeAnalysis;
	using System.Globalization;
	using System.Linq.Expressions;
	using System.Text.RegularExpressions;

	using Solrato.Platform20.Common.Logging;
	using Solrato.Platform20.Control.ToolDriver.Models;
	using Solrato.Platform20.Common.Validation;

	/// <summary>
	/// The view-model for an input box on an input page.
	/// </summary>
	public class InputBoxViewModel : ValidationBase
	{
		private InputBox Model { get; }

		/// <summary>
		/// Gives the model's own message for a pattern mismatch, the same text the Value setter
		/// appends after "Format error.".
		/// </summary>
		public string ModelErrorMessage
		{
			get
			{
				return Model.ValueErrorMessage;
			}
		}

		#region Constructors and Destructors

		/// <summary>
		/// Initializes a new instance of the <see cref="InputBoxViewModel" /> class. 
		/// </summary>
		/// <param name="logManager">LogManager</param>
		/// <param name="inputBox">The input box model</param>
		[ImportingConstructor]
		public InputBoxViewModel(InputBox inputBox, ILogHandler logManager)
		{
			Model = inputBox;
			if (logManager == null)
			{
				throw new ArgumentNullException(nameof(logManager));
			}

			// The logger is used only for these two debug traces and is not kept in a field.
			var logger = logManager.GetLogger(GetType());
			logger.Debug("Entering InputBoxViewModel Constructor");
			logger.Debug("Exiting InputBoxViewModel Constructor");
		}
		#endregion

		#region Public Properties
		/// <summary>
		/// Title
		/// </summary>
		public string Title
		{
			[DebuggerStepThrough]
			get
			{
				return Model.Title;
			}
			[DebuggerStepThrough]
			set
			{
				if (Model.Title == value)
				{
					return;
				}

				Model.Title = value;
				RaisePropertyChanged(() => Title);
			}
		}

		/// <summary>
		/// Value
		/// </summary>
		public string Value
		{
			[DebuggerStepThrough]
			get
			{
				// Doubles are held in the model in invariant form, e.g. "1.5", and shown here in
				// the current culture, so a comma culture displays "1,5". Text that does not
				// parse, and any other ValueType, is returned as stored.
				if (Model.ValueType?.ToUpperInvariant() == "double".ToUpperInvariant() && 
					double.TryParse(Model.Value, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out double typedValue))
				{
					return typedValue.ToString(NumberFormatInfo.CurrentInfo);
				}
				return Model.Value;
			}
			[DebuggerStepThrough]
			set
			{
				// The comparison uses the raw stored text, before trimming or culture conversion.
				// Under a comma culture, setting the displayed "1,5" differs from stored "1.5", so
				// validation runs again.
				if (Model.Value == value)
				{
					return;
				}

				// Earlier errors are cleared first, so each set reports only the errors for the
				// new text.
				CleanPropertyErrors(() => Value);

				if (Model.ValueType?.ToUpperInvariant() == "double".ToUpperInvariant())
				{
					// Parsing uses the current culture, matching what the getter shows. On success
					// the text is rewritten in invariant form, e.g. "1,5" becomes "1.5", so a
					// valid number is stored without culture dependence.
					if (!double.TryParse(value, NumberStyles.Float, NumberFormatInfo.CurrentInfo, out double typedValue))
					{
						AddValidationError(() => Value, "Only decimal numbers allowed.");
					}
					else
					{
						value = typedValue.ToString(NumberFormatInfo.InvariantInfo);
					}
				}

				// int.TryParse runs with its defaults: current culture, and leading or trailing
				// white space allowed.
				if (Model.ValueType?.ToUpperInvariant() == "integer".ToUpperInvariant() && !int.TryParse(value, out _))
				{
					AddValidationError(() => Value, "Only integer numbers allowed.");
				}

				if (Model.ValueType?.StartsWith("regex:", StringComparison.OrdinalIgnoreCase) == true)
				{
					// The pattern after the prefix is wrapped as ^(?:pattern)$, so it must match
					// the whole trimmed value. For example, "regex:[0-9]{3}" accepts "123" but
					// rejects "1234". Case is ignored, and . also matches newlines.
					var regex = Model.ValueType.Substring("regex:".Length).Trim();
					if (!Regex.IsMatch(value.Trim(), "^(?:" + regex + ")$", RegexOptions.IgnoreCase | RegexOptions.Singleline))
					{
						AddValidationError(() => Value, "Format error. " + Model.ValueErrorMessage);
					}
				}
				// The text is stored trimmed even after a failed check; the errors stay on this
				// view-model.
				Model.Value = value.Trim();
				RaisePropertyChanged(() => Value);
			}
		}

		/// <summary>
		/// ValueKey
		/// </summary>
		public string ValueKey
		{
			[DebuggerStepThrough]
			get
			{
				return Model.ValueKey;
			}
			[DebuggerStepThrough]
			set
			{
				if (Model.ValueKey == value)
				{
					return;
				}

				Model.ValueKey = value;
				RaisePropertyChanged(() => ValueKey);
			}
		}
		/// <summary>
		/// ValueType
		/// </summary>
		public string ValueType
		{
			[DebuggerStepThrough]
			get
			{
				return Model.ValueType;
			}
			[DebuggerStepThrough]
			set
			{
				if (Model.ValueType == value)
				{
					return;
				}

				Model.ValueType = value;
				RaisePropertyChanged(() => ValueType);
				// IsNumerical is read from the model, so it is announced too when the type
				// changes.
				RaisePropertyChanged(() => IsNumerical);
			}
		}

		public bool IsNumerical => Model.IsNumerical;

		public int NumericValueMaxLength => Model.NumericValueMaxLength;

		/// <summary>
		/// True only for ValueType "double" in any letter case; "integer" gives false.
		/// </summary>
		public bool IsDecimalAllowed => ValueType is not null && string.Equals(ValueType, "double", StringComparison.OrdinalIgnoreCase);

		/// <summary>
		/// Unit
		/// </summary>
		public string Unit
		{
			[DebuggerStepThrough]
			get
			{
				return Model.Unit;
			}
			[DebuggerStepThrough]
			set
			{
				if (Model.Unit == value)
				{
					return;
				}

				Model.Unit = value;
				RaisePropertyChanged(() => Unit);
			}
		}

		#endregion
	}
}
