using System;
using System.Collections.Generic;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Commands;

namespace Solrato.Platform20.Common.MethodBuilderModel.Visitor.MdlGeneration.DefinePositionsTable
{
	/// <summary>
	/// Generator for values in a position table.
	/// </summary>
	/// <typeparam name="TCommand">The command to generate for.</typeparam>
	public class PositionTableValueGenerator<TCommand> : IPositionTableValueGenerator<TCommand>
	{
		/// <summary>
		/// Generators are chosen by header name. Standard columns without their own entry fall back
		/// to the default generator, so an unknown column still gets a value instead of throwing.
		/// </summary>
		private readonly CustomVariableGenerator<TCommand> _customGenerator;
		private readonly DefaultStandardGenerator<TCommand> _defaultGenerator;
		private readonly Dictionary<string, ValueGenerator<TCommand>> _standardGenerators = new Dictionary<string, ValueGenerator<TCommand>>();

		/// <summary>
		/// Initializes a new instance of the <see cref="PositionTableValueGenerator{TCommand}" /> class.
		/// </summary>
		/// <param name="defaultStandardGenerator">Default generator.</param>
		/// <param name="customGenerator">The custom generator.</param>
		/// <exception cref="System.ArgumentNullException">customGenerator or defaultStandardGenerator</exception>
		public PositionTableValueGenerator(DefaultStandardGenerator<TCommand> defaultStandardGenerator, CustomVariableGenerator<TCommand> customGenerator)
		{
			_customGenerator = customGenerator ?? throw new ArgumentNullException(nameof(customGenerator));
			_defaultGenerator = defaultStandardGenerator ?? throw new ArgumentNullException(nameof(defaultStandardGenerator));
		}

		/// <summary>
		/// Adds the generator.
		/// </summary>
		/// <param name="header">The header.</param>
		/// <param name="generator">The generator.</param>
		public void AddGenerator(string header, ValueGenerator<TCommand> generator)
		{
			// Registering a header again replaces its earlier generator rather than throwing, so a
			// derived class can override a standard column.
			_standardGenerators[header] = generator;
		}

		/// <summary>
		/// Generates the value for a standard variable at a position table. If no generator
		/// exists for the header it will call the default standard generator.
		/// </summary>
		/// <param name="header">The header describing the variable.</param>
		/// <param name="args">The arguments for the value generation.</param>
		/// <returns>A value to have in the position table at the specified position.</returns>
		public DefinePositionTableValue GenerateForStandardVariable(string header, PositionTableValueGenerationParameters<TCommand> args)
		{
			// Header lookup uses the dictionary's default string comparer, so it is
			// case-sensitive.
			if (_standardGenerators.TryGetValue(header, out var standardMetadataGenerator))
			{
				return standardMetadataGenerator.Invoke(args);
			}
			return _defaultGenerator.Invoke(header, args);
		}

		/// <summary>
		/// Generates the value for a custom/user defined variable at a position table.
		/// </summary>
		/// <param name="variable">Variable to generate for.</param>
		/// <param name="args">The arguments for the value generation.</param>
		/// <returns>A value to have in the position table at the specified position.</returns>
		public DefinePositionTableValue GenerateForCustomVariable(CustomVariable variable, PositionTableValueGenerationParameters<TCommand> args)
		{
			// The variable may be null when the channel has no value for this column.
			return _customGenerator.Invoke(variable, args);
		}
	}
}
