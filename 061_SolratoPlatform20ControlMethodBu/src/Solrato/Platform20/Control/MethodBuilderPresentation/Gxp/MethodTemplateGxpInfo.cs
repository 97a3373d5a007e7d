/*
 * Carries a method's published version id and number plus edit, run and GxP-restricted-view flags,
 * and treats the method as published exactly when the id has a value.
 */
using System;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.Gxp
{
	public struct MethodTemplateGxpInfo
	{
		/// <summary>
		/// Defaults for an unpublished method: no id, version 0, editing and running allowed, no
		/// restricted view; because this is a struct, setting the restriction on the returned copy
		/// leaves this default unchanged.
		/// </summary>
		public static MethodTemplateGxpInfo NotPublished { get; } =
			new MethodTemplateGxpInfo(null, 0, true, true, false);

		public MethodTemplateGxpInfo(Guid? publishedVersionId, int publishedVersion, bool userCanEditAndSaveMethod, bool userCanRunFromMethod, bool methodViewShouldBeGxpRestricted)
		{
			PublishedVersionId = publishedVersionId;
			PublishedVersion = publishedVersion;
			UserCanEditAndSaveMethod = userCanEditAndSaveMethod;
			UserCanRunFromMethod = userCanRunFromMethod;
			MethodViewShouldBeGxpRestricted = methodViewShouldBeGxpRestricted;
		}

		public bool IsPublishedMethod => PublishedVersionId.HasValue;

		public Guid? PublishedVersionId { get; }

		public int PublishedVersion { get; }

		public bool UserCanEditAndSaveMethod { get; }

		public bool UserCanRunFromMethod { get; }

		public bool MethodViewShouldBeGxpRestricted { get; set; }
	}
}
