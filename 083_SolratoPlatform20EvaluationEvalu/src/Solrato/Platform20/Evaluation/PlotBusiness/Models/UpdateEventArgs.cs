/*
 * Event arguments that can carry one object; the parameterless constructor leaves EventObject
 * null.
 */
using System;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models
{
	public class UpdateEventArgs : EventArgs
	{
		public object EventObject { get; private set; }

		public UpdateEventArgs()
		{
		}

		public UpdateEventArgs(object eventValue)
		{
			EventObject = eventValue;
		}
	}
}
