using System;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.Properties
{
	[Flags]
	public enum ImplicitUseTargetFlags
	{
		/// <summary>
		/// Default equals Itself, so an unqualified mark leaves members and inheritors out.
		/// </summary>
		Default = Itself,
		Itself = 1,
		/// <summary>
		///     Members of entity marked with attribute are considered used.
		/// </summary>
		Members = 2,
		/// <summary>
		///     Inherited entities are considered used.
		/// </summary>
		WithInheritors = 4,
		/// <summary>
		///     Entity marked with attribute and all its members considered used.
		/// </summary>
		WithMembers = Itself | Members
	}
}
