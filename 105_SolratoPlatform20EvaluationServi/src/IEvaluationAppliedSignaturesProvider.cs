/*
 * Declares a lookup of the signatures applied to one evaluation version, given the evaluation id
 * and its version number.
 */
using System;
using System.Collections.Generic;
using Solrato.Platform20.Common.AssayManagement.Interfaces;
using JetBrains.Annotations;

namespace Solrato.Platform20.Evaluation.Services
{
	[UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
	public interface IEvaluationAppliedSignaturesProvider
	{
		IEnumerable<AppliedSignature> AppliedSignatures(Guid evaluationId, int versionNumber);
	}
}
