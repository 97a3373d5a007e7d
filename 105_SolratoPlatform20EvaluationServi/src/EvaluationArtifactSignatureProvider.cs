/*
 * Turns evaluation-level status and signature queries into calls on an artifact signature data
 * provider. For each call it builds an EvaluationBrowseData request from the evaluation id, the
 * version and the flags passed in. Disposing this object disposes the wrapped provider, so that
 * provider must not be used after this object is disposed.
 */
using System;
using System.Collections.Generic;
using Solrato.Platform20.Common.AssayManagement.Interfaces;
using Solrato.Platform20.Common.AssayManagement.Models.BrowseData;
using Solrato.Platform20.Evaluation.Services.Interfaces;

namespace Solrato.Platform20.Evaluation.Services
{
	/// <summary>
	/// Reads the status and the applied signatures of an evaluation version through the artifact
	/// signature data provider, which it owns.
	/// </summary>
	public class EvaluationArtifactSignatureProvider : IEvaluationArtifactStatusProvider, IEvaluationAppliedSignaturesProvider, IDisposable
	{
		private readonly IArtifactSignatureDataProvider _artifactSignatureDataProvider;

		public EvaluationArtifactSignatureProvider(IArtifactSignatureDataProvider artifactSignatureDataProvider)
		{
			_artifactSignatureDataProvider = artifactSignatureDataProvider;
		}

		public string ArtifactStatus(Guid evaluationId, int? versionNumber, bool isDraftVersion, bool isGxpEvaluation)
		{
			// The version may be null here. The status returned by the provider is turned into its
			// display string before it is returned.
			return _artifactSignatureDataProvider.ArtifactStatus(new EvaluationBrowseData
			{
				EvaluationId = evaluationId,
				EvaluationVersion = versionNumber,
				IsDraftVersion = isDraftVersion,
				IsGxPEvaluation = isGxpEvaluation
			}).ToDisplayString();
		}

		public IEnumerable<AppliedSignature> AppliedSignatures(Guid evaluationId, int versionNumber)
		{
			// Only the id and version are set on this request; the draft and GxP flags keep their
			// default values.
			return _artifactSignatureDataProvider.AppliedSignatures(new EvaluationBrowseData { EvaluationId = evaluationId, EvaluationVersion = versionNumber });
		}

		public void Dispose()
		{
			// Each Dispose call is forwarded to the wrapped provider.
			_artifactSignatureDataProvider.Dispose();
		}
	}
}
