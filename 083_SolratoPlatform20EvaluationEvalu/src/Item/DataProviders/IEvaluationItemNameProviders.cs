/*
 * Gathers every evaluation item name provider into one read-only collection, which callers can
 * count or walk from one place.
 */
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.AuditTrail;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Item.DataProviders
{
    public interface IEvaluationItemNameProviders
    {
        IReadOnlyCollection<IEvaluationItemNameProvider> EvaluationItemNameProviders { get; }
    }
}
