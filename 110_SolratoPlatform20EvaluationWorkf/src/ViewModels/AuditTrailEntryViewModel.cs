/*
 * Wraps one audit trail action string in a change-notifying view model whose Action is set only by
 * the constructor.
 */
using System;

using Solrato.Platform20.Common.PropertyChangedSupport;

using JetBrains.Annotations;

namespace Solrato.Platform20.Evaluation.Workflow.ViewModels
{
	public class AuditTrailEntryViewModel : PropertyChangedNotifier
	{
		public string Action { get; }

		public AuditTrailEntryViewModel([NotNull] string action)
		{
			Action = action;
		}
	}
}
