/*
 * Holds a random Guid fixed at construction and a settable visibility flag that starts false.
 */
#region Using directives

using System;

#endregion Using directives


namespace Solrato.Platform20.Control.InstrumentManagement.Handlers
{
	class NotificationParameters
	{
		public Guid Id { get; }

		public bool IsVisible { get; set; }

		public NotificationParameters()
		{
			Id = Guid.NewGuid();
			IsVisible = false;
		}
	}
}
