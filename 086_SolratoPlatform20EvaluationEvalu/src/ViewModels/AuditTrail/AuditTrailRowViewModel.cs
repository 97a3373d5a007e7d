/*
 * Holds the display values for one audit-trail row, representing one evaluation version. The
 * constructor joins every action text of that version into a single multi-line string.
 */
using System.Collections.Generic;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.ViewModels.AuditTrail
{
	public class AuditTrailRowViewModel : PropertyChangedNotifier
	{
		public string Version { get; }
		public string Date { get; }
		public string Action { get; }
		public string Name { get; }
		public string UserName { get; }
		public string Comment { get; }

		public AuditTrailRowViewModel(
			string version,
			string date,
			IEnumerable<AuditTrailEntryModel> actions,
			string name,
			string userName,
			string comment)
		{
			Version = version;
			Date = date;
			Name = name;
			UserName = userName;
			Comment = comment;
			// The actions are joined with newlines, so "Created" and "Edited" become "Created", a
			// line break, then "Edited". No actions gives an empty string, and a single action
			// gives its text with no separator.
			var actionsAsString = "";
			var isFirstAction = true;
			foreach (var action in actions)
			{
				if (isFirstAction)
				{
					actionsAsString = action.Action;
					isFirstAction = false;
				}
				else
				{
					actionsAsString += System.Environment.NewLine + action.Action;
				}
			}

			Action = actionsAsString;
		}
	}
}
