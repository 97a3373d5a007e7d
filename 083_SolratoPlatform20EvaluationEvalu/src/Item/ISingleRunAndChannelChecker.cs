/*
 * Exposes two read-only flags, IsSingleRun and IsSingleChannel, so clients can branch on those
 * cases without knowing the implementing class.
 */
using System.Diagnostics.CodeAnalysis;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Item
{
    [SuppressMessage(
        "Microsoft.Design",
        "CA1040:AvoidEmptyInterfaces",
        Justification = "Use interface to hide implementation on its client.")]
    public interface ISingleRunAndChannelChecker
    {
        bool IsSingleRun { get; }

        bool IsSingleChannel { get; }
    }
}
