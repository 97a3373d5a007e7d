/*
 * One choice in the add-variable dialog: a display name, the inject it refers to, and the names
 * already taken there, which the dialog checks new names against ignoring case.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.VariableEditor.Models;

namespace Solrato.Platform20.Evaluation.VariableEditor.ViewModels
{
	public class UserDefinedVariableInjectOption
	{
		public string Name { get; private set; }
		public InjectionTypeAndIndexModel Inject { get; private set; }

		public List<string> UsedNames { get; }

		public UserDefinedVariableInjectOption(string name, InjectionTypeAndIndexModel inject, List<string> usedNames)
		{
			this.Name = name;
			this.Inject = inject;
			// Stored as given rather than copied, so changes the caller makes to the list show up
			// here.
			this.UsedNames = usedNames;
		}
	}
}
