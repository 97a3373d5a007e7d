/*
 * Bundles the inputs a positioning-group retriever needs, and reads the method's
 * PositioningSettings once into Settings. The constructor rejects a null method, step or command
 * with ArgumentNullException and null settings with ArgumentException. Settings keeps the
 * reference read at construction.
 */
namespace Solrato.Platform20.Control.MethodBuilderModel.Factories
{
    using System;
    using Solrato.Platform20.Common.MethodBuilderModel.Models;
    using Solrato.Platform20.Common.Positioning;
    using Solrato.Platform20.Control.Common;

    public sealed class PositioningGroupParameters
    {
        public PositioningGroupParameters(Method method, AssayStep step, BaseCommand command, PositionGroupType rowType)
        {
            this.Method = method ?? throw new ArgumentNullException(nameof(method));
            // The settings check depends on method, so it must run after the null check on method.
            this.Settings = method.PositioningSettings ??
                            throw new ArgumentException("positioning settings of parameter method must not be null", nameof(method));
            this.Step = step ?? throw new ArgumentNullException(nameof(step));
            this.Command = command ?? throw new ArgumentNullException(nameof(command));
            this.RowType = rowType;
        }

        public PositioningSettings Settings { get; }

        public Method Method { get; }

        public AssayStep Step { get; }

        public BaseCommand Command { get; }

        public PositionGroupType RowType { get; }
    }
}
