/*
 * Declares an entry point that starts the signature workflow for one evaluation version, with a
 * comment.
 */
using System;
using JetBrains.Annotations;

namespace Solrato.Platform20.Evaluation.Services.Interfaces
{
	[UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
	public interface IEvaluationSignatureStarter
	{
		void StartSignatureWorkflow(Guid evaluationId, int evaluationVersion, string signatureComment);
	}
}
