/*
 * Carries the per-evaluation state that command formulas read and write: flow rate, buffer
 * position, variables, logger, temperature builder and the store used by GetState and SetState.
 * CommandFormulas places it on ExpressionEvaluator.Context. The state functions set IsStateUsed,
 * and Formula reads that flag. Clone gives each copy its own Variables, temperature builder and
 * state map, so evaluating on a clone leaves the original's accumulated state unchanged.
 */
using System;
using Solrato.Platform20.Common.Expressions;
using Solrato.Platform20.Common.Logging;

namespace Solrato.Platform20.Control.MethodRun.RuntimeAndBuffer
{
    /// <summary>
    /// Context object used by the command formulas.
    /// </summary>
    internal class EstimationContext : ICloneable
    {
        private char _bufferPosition;

        /// <summary>Gets or sets the flow rate.</summary>
        public double FlowRate { get; set; }

        public Variables Variables { get; set; }

        public ILogger Logger { get; private set; }

        public string BufferName { get; internal set; } = "Buffer";

        public char BufferPosition
        {
            get { return _bufferPosition; }
            set
            {
                _bufferPosition = value;
                // Only assignments through this setter mark the position as set. The constructor
                // writes the field directly, so the initial 'A' or prerun value leaves
                // IsBufferPositionSet false.
                IsBufferPositionSet = true;
            }
        }

        public bool IsBufferPositionSet { get; private set; }

        public TemperatureChangesBuilder TemperatureChangesBuilder { get; private set; } = new TemperatureChangesBuilder();

        public bool IsStateUsed { get; set; }

        public TokenMap StateVariables { get; private set; } = new TokenMap();

        public EstimationContext(ILogger logger, InitialPrerunState initialPrerunState)
        {
            Logger = logger ?? LogManager.GetLogger<EstimationContext>(this);
            CommonConstruction(initialPrerunState);
        }

        private void CommonConstruction(InitialPrerunState initialPrerunState)
        {
            _bufferPosition = Char.ToUpperInvariant(initialPrerunState?.BufferPosition ?? 'A' );
        }

        public object Clone()
        {
            EstimationContext result = this.MemberwiseClone() as EstimationContext;
            if( Variables != null )
            {
                result.Variables = this.Variables.Clone() as Variables;
            }

            result.TemperatureChangesBuilder = this.TemperatureChangesBuilder.Clone() as TemperatureChangesBuilder;

            result.StateVariables = StateVariables.Clone();

            return result;
        }
    }
}
