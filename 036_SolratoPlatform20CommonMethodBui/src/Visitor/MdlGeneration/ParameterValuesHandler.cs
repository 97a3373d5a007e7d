/*
 * Holds the parameter values a command contributes to one APROG call, and builds them from
 * generator delegates registered under parameter names. Names may hold the $id placeholder, which
 * is replaced by the command id both when names are registered and when they are looked up, so
 * template names and resolved names meet on the same key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.Positioning;

namespace Solrato.Platform20.Common.MethodBuilderModel.Visitor.MdlGeneration
{
    public class MdlParametersValues
    {
        private readonly string _id;
        
        /// <summary>
        /// With a null id, names are used exactly as given and $id is left in place.
        /// </summary>
        private bool HasIdExchange
        {
            get { return _id != null; }
        }

        private readonly Dictionary<string , object> _values = new Dictionary<string, object>();

        public object this[string header]
        {
            get { return _values[ReplaceId(header)]; }
        }

        public MdlParametersValues(string idReplacement)
        {
            _id = idReplacement;
        }

        public bool HasValueForParameter(string parameter)
        {
            return _values.ContainsKey(ReplaceId(parameter));
        }

        public void Add(string parameter, object value)
        {
            // Add throws ArgumentException if the resolved name is already present; ChangeValue
            // overwrites it instead.
            _values.Add(ReplaceId(parameter), value);
        }

        public void ChangeValue(string parameter, object value)
        {
            _values[ReplaceId(parameter)] = value;
        }

        public object GetValue(string parameter)
        {
            return _values[ReplaceId(parameter)];
        }

        public IEnumerable<KeyValuePair<string, object>> ParameterValues
        {
            get { return _values; }
        }

        private string ReplaceId(string parameter)
        {
            if (!HasIdExchange)
            {
                return parameter;
            }
            return parameter.Replace("$id", _id);
        }
    }

    /// <summary>
    /// Bundles a command with its cycle data and hotel for the value generators; the type parameter
    /// lets each generator see its concrete command type.
    /// </summary>
    public class ParameterValueGenerationParameters<TCommand> 
    {
        public ParameterValueGenerationParameters(TCommand command, CommandCycleData commandInstance, Hotel hotel)
        {
            Command = command;
            CycleData = commandInstance;
            Hotel = hotel;
        }

        public TCommand Command { get; }

        public CommandCycleData CycleData { get; }

        public Hotel Hotel { get; }
    }

    internal class ParameterValueGenerators<TCommand> where TCommand : BaseCommand
    {
        private readonly Dictionary<string, ParameterValueGenerator<TCommand>> _commands =
            new Dictionary<string, ParameterValueGenerator<TCommand>>();

        public void AddExpression(string parameter, ParameterValueGenerator<TCommand> expression)
        {
            // Registering a name again replaces its earlier generator.
            _commands[parameter] = expression;
        }

        /// <summary>
        /// Returns a copy whose keys have $id resolved; for example, Conc_$id for command C2
        /// becomes Conc_C2.
        /// </summary>
        public ParameterValueGenerators<TCommand> BuildForCommand(BaseCommand command)
        {
            var result = new ParameterValueGenerators<TCommand>();
            foreach (var pair in _commands)
            {
                result.AddExpression(pair.Key.Replace("$id", command.Id), pair.Value);
            }
            return result;
        }

        /// <summary>
        /// Each name in the sorted list must have a registered generator, otherwise the lookup
        /// throws KeyNotFoundException. Each generator is invoked with args and its result is
        /// stored under that name.
        /// </summary>
        public MdlParametersValues GetValuesForParameterList(ParameterValueGenerationParameters<TCommand> args, MdlParameterList parameters)
        {
            var generators = BuildForCommand(args.Command);
            var result = new MdlParametersValues(args.Command.Id);

            foreach (var parameter in parameters.AsOrdered())
            {
                var generator = generators._commands[parameter];
                result.Add(parameter, generator(args));
            }
            return result;
        }
    }
}
