/*
 * A flag set in which UpdatedContent is 6, combining ModifyExistingContent (2) with bit 4.
 */
using System;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.Properties
{
	[Flags]
	public enum CollectionAccessType
	{
		None = 0,
		Read = 1,
		ModifyExistingContent = 2,
		UpdatedContent = ModifyExistingContent | 4
	}
}
