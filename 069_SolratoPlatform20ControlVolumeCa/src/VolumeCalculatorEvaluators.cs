/*
 * Declares a delegate that builds a VolumeCalculatorEvaluator from a command of a given type and
 * its position row.
 */
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Commands;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Immobilization;

namespace Solrato.Platform20.Control.VolumeCalculations
{
    public delegate VolumeCalculatorEvaluator EvaluatorFactoryMethod<TCommand>(
        TCommand command, ICommandPositionRow row);
}
