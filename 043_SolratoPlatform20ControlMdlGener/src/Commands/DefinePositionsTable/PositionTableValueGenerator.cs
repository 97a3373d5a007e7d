/*
 * Resolves a value for each define positions table variable by its kind. Standard variables are
 * looked up by header among the registered generators and fall back to the default generator given
 * at construction. Every custom variable goes to the single custom generator. Generators must be
 * registered through AddGenerator before generation needs them.
 */
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Commands;
using System;
using System.Collections.Generic;

namespace Solrato.Platform20.Control.MdlGeneration.Commands.DefinePositionsTable
{
    public class PositionTableValueGenerator<TCommand> : IPositionTableValueGenerator<TCommand>
    {
        private readonly CustomVariableGenerator<TCommand> _customGenerator;
        private readonly DefaultStandardGenerator<TCommand> _defaultGenerator;
        private readonly Dictionary<string, ValueGenerator<TCommand>> _standardGenerators = new Dictionary<string, ValueGenerator<TCommand>>();

        public PositionTableValueGenerator(DefaultStandardGenerator<TCommand> defaultStandardGenerator, CustomVariableGenerator<TCommand> customGenerator)
        {
            // Both delegates are required here, so the two Generate methods can call them without
            // null checks.
            _customGenerator = customGenerator ?? throw new ArgumentNullException(nameof(customGenerator));
            _defaultGenerator = defaultStandardGenerator ?? throw new ArgumentNullException(nameof(defaultStandardGenerator));
        }

        public void AddGenerator(string header, ValueGenerator<TCommand> generator)
        {
            // Re-registering a header replaces the earlier generator instead of throwing, and
            // header matching is case-sensitive.
            _standardGenerators[header] = generator;
        }

        public DefinePositionTableValue GenerateForStandardVariable(string header, PositionTableValueGenerationParameters<TCommand> args)
        {
            if (_standardGenerators.TryGetValue(header, out var generator))
            {
                return generator(args);
            }
            return _defaultGenerator(header, args);
        }

        public DefinePositionTableValue GenerateForCustomVariable(CustomVariable variable, PositionTableValueGenerationParameters<TCommand> args)
        {
            return _customGenerator(variable, args);
        }
    }
}
