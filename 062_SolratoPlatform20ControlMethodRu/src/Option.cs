using Solrato.Platform20.Control.MethodRun.ArgumentDefinitions;

namespace Solrato.Platform20.Control.MethodRun
{
	/// <summary>
	/// Holds the flag character and value of a valid option (that has been specified in a Queuing Language line.)
	/// </summary>
	/// <remarks>
	/// Client code should use the <see cref="Value"/> property in most cases.
	/// The <see cref="GetCompileValue"/> method can be used to get the value after compile time
	/// option replacements (if any) have been applied. If no compile time option replacement has 
	/// been specified, <see cref="GetCompileValue" /> returns the same value as 
	/// the is returned by the <see cref="Value"/> property.
	/// </remarks>
	class Option
	{
		/// <summary>
		/// Holds the flag character of the option.
		/// </summary>
		public readonly char FlagChar;

		/// <summary>
		/// Contains the argument of this option.
		/// </summary>
		public Argument Argument { get; private set; }

		#region Properties

		/// <summary>
		/// Contains the value of the <see cref="Argument"/>.
		/// </summary>
		/// <remarks>
		/// This value is equivalent to <see cref="Argument.Value"/>.
		/// </remarks>
		public string Value
		{
			get { return Argument.Value; }
		}

		/// <summary>
		/// Holds the option definition that defines the details of this option.
		/// </summary>
		public OptionDefinition Definition
		{
			get { return _definition; }
		}

		/// <summary>
		/// Holds the option definition that defines the details of this option.
		/// </summary>
		readonly OptionDefinition _definition;

		#endregion 

		#region Constructors

		/// <summary>
		/// Create a new Option
		/// </summary>
		/// <param name="flagChar">flag char of the option.</param>
		/// <param name="value">text value of the option.</param>
		/// <param name="column">line column at which the option value</param>
		/// <param name="definition">Option Definition.</param>
		public Option(char flagChar, string value, int column, OptionDefinition definition)
		{
			// Stored upper-case so lookups in OptionsCollection, which upper-case their key,
			// match.
			FlagChar = char.ToUpperInvariant(flagChar);
			Argument = new Argument(value, column, definition.Argument);
			_definition = definition;
		}

		#endregion 

		#region Methods


		/// <summary>
		/// Returns the value as read from AQL, but after compile time replacements have been applied.
		/// </summary>
		/// <param name="context">Run context used for command validation (not used for option validation).</param>
		/// <remarks>
		/// This method can be called in addition to any other validation methods that are subsequently
		/// called. Method execution therefore must be stateless (unless explicitly designed as stateful task).
		/// 1. Validate and extract the value from the string representation in the AQL line.
		/// 2. Apply compile time option replacement (if any). 
		/// </remarks>
		public string GetCompileValue(RunContext context)
		{
			// Argument validation and extraction run first; replacement keys are matched against
			// the compiled value, not the raw text.
			string result = Argument.Compile(context);

			// Apply compile time option replacement?
			if (_definition.ContainsReplacementValues)
				result = _definition.GetReplacementValue(result);

			// Unchanged from the compiled value when no replacement is defined or the value has no
			// entry.
			return result;
		}

		#endregion
	}
}
