/*
 * Presents a parameter collection entity's Items list as a sequence of TemplateParameterItem. Add,
 * Remove, Insert and Replace pass the list to the item's own helpers, which store or look up the
 * entity the item wraps. Enumeration wraps each stored entity in a new TemplateParameterItem, so
 * lookups match on the wrapped entity, not on the wrapper object. Items must be non-null, and
 * CreateDefaultEntity supplies an empty list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.Parameters;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Parameters
{
	public class TemplateParameterCollection : IEnumerable<TemplateParameterItem>
	{
		private TemplateParameterCollectionEntity Entity { get; set; }

		public TemplateParameterCollection(TemplateParameterCollectionEntity entity)
		{
			Entity = entity;
		}

		public static TemplateParameterCollectionEntity CreateDefaultEntity()
		{
			return new TemplateParameterCollectionEntity
					{
						Items = new List<TemplateParameterItemEntity>()
					};
		}

		public void Add(TemplateParameterItem templateParameter)
		{
			if (templateParameter == null)
			{
				throw new ArgumentNullException("templateParameter");
			}

			templateParameter.AddTo(Entity.Items);
		}

		public void Remove(TemplateParameterItem templateParameter)
		{
			if (templateParameter == null)
			{
				throw new ArgumentNullException("templateParameter");
			}

			templateParameter.RemoveFrom(Entity.Items);
		}

		/// <summary>
		/// The old item's index is read before it is removed, and the new item is inserted at that
		/// index, so the position in the list is kept. The old item is expected to be present in
		/// the list.
		/// </summary>
		public void Replace(TemplateParameterItem templateParameter, TemplateParameterItem newTemplateParameter)
		{
			if (templateParameter == null)
			{
				throw new ArgumentNullException("templateParameter");
			}

			if (newTemplateParameter == null)
			{
				throw new ArgumentNullException("newTemplateParameter");
			}

			var index = templateParameter.IndexIn(Entity.Items);
			templateParameter.RemoveFrom(Entity.Items);
			newTemplateParameter.InsertInto(index, Entity.Items);
		}

		public void Insert(int index, TemplateParameterItem templateParameter)
		{
			if (templateParameter == null)
			{
				throw new ArgumentNullException("templateParameter");
			}

			templateParameter.InsertInto(index, Entity.Items);
		}

		public void Clear()
		{
			Entity.Items.Clear();
		}

		/// <summary>
		/// Counts the stored entities directly, without building wrappers.
		/// </summary>
		internal int Count()
		{
			return Entity.Items.Count();
		}

		/// <summary>
		/// Each enumeration creates fresh wrappers. Setting FitPublic or StartValueExpression on
		/// one of them changes the stored entity itself.
		/// </summary>
		public IEnumerator<TemplateParameterItem> GetEnumerator()
		{
			return Entity.Items.Select(e => new TemplateParameterItem(e)).GetEnumerator();
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
