using System;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters.Builders;

namespace Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters
{
    /// <summary>
    /// Describes a parameter and contains the needed hints to fetch the parameter value.
    /// </summary>
    public sealed class ParameterDescriptor
    {
        /// <summary>
        /// Evaluated on each access, so IsCurrentlyVariable and IsCurrentlyUsed reflect the state
        /// at read time.
        /// </summary>
        Func<bool> ParameterIsVariable { get; }

        Func<bool> ParameterIsUsed { get; }

        /// <summary>
        /// The identifier of the parameter, including the type.
        /// </summary>
        public VariableTableColumnKey Identifier { get; }

        /// <summary>
        /// Hints that describe the parameter.
        /// </summary>
        public ParameterTypeHint Hint { get; }

        /// <summary>
        /// The level in which the parameter is located.
        /// </summary>
        public ParameterLevel Level { get; }

        /// <summary>
        /// Returns true if the parameter is currently set as variable in the database.
        /// </summary>
        public bool IsCurrentlyVariable => ParameterIsVariable();

        /// <summary>
        /// Returns true if the parameter is currently used.
        /// </summary>
        public bool IsCurrentlyUsed => ParameterIsUsed();

        /// <summary>
        /// Constructs a new parameter.
        /// </summary>
        /// <param name="identifier">The identifier of the parameter.</param>
        /// <param name="hint">The hint of the parameter.</param>
        /// <param name="level">The level the parameter is located in.</param>
        /// <param name="parameterIsVariable">
        /// A callback that returns true if the parameter is currently variable. 
        /// </param>
        /// <param name="parameterIsUsed">
        /// A callback that returns true if the parameter is currently used. 
        /// </param>
        public ParameterDescriptor(VariableTableColumnKey identifier, ParameterTypeHint hint,
            ParameterLevel level, Func<bool> parameterIsVariable, Func<bool> parameterIsUsed)
        {
            Identifier = identifier;
            Hint = hint;
            Level = level;
            ParameterIsVariable = parameterIsVariable ?? throw new ArgumentNullException(nameof(parameterIsVariable));
            // Unlike parameterIsVariable this is not null-checked, so reading IsCurrentlyUsed with
            // a null callback throws NullReferenceException.
            ParameterIsUsed = parameterIsUsed;
        }

        /// <summary>
        /// Returns true if the parameter of this descriptor is of the query type.
        /// </summary>
        public bool IsParameterOfType<TType>() => Identifier.ColumnType == typeof(TType);

        /// <summary>
        /// Creates a parameter key of the given type.
        /// </summary>
        public ParameterKey<TType> CreateParameterKey<TType>(int cycleId, int channel) =>
            Identifier.CreateFullParameterKey<TType>(cycleId, channel);
    }
}
