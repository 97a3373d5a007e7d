/*
 * Wraps a ResponseType with a display name derived once at construction, and makes two instances
 * equal only when both their display names and their response types match.
 */
using System;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;

namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels
{
	public class ResponseTypeViewModel : PropertyChangedNotifier
	{
		public ResponseType ResponseType
		{
			get;
		}
		public string DisplayName
		{
			get;
		}
		public ResponseTypeViewModel(ResponseType responseType)
		{
			ResponseType = responseType;
			DisplayName = EnumDisplayNames.ToDisplayName(responseType);
		}
		public override bool Equals(Object obj)
		{
			// A null argument or one of another type leaves compareTo null, so the method returns
			// false.
			ResponseTypeViewModel compareTo = obj as ResponseTypeViewModel;
			if (compareTo != null)
			{
				if (this.DisplayName.Equals(compareTo.DisplayName))
				{
					return this.ResponseType.Equals(compareTo.ResponseType);
				}
			}
			return false;
		}

		public override int GetHashCode()
		{
			return 0;
		}
	}
}
