/*
 * Wraps one DatabaseContext for marker templates and for each user's last-used template record.
 * Add and Remove only stage changes in the context, and nothing reaches the database until Save is
 * called. The instance creates the context itself, or a subclass passes one in, and Dispose
 * releases it.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.DAL.Data.Service
{
	public class MarkerTemplateService : IDisposable
	{
		private DatabaseContext _context;

		public MarkerTemplateService(string connectionString)
		{
			_context = new DatabaseContext(connectionString);
		}

		protected MarkerTemplateService(DatabaseContext context)
		{
			_context = context;
		}

		public void Add(MarkerTemplate markerTemplate)
		{
			_context.MarkerTemplates.Add(markerTemplate);
		}

		public void Remove(MarkerTemplate markerTemplate)
		{
			_context.MarkerTemplates.Remove(markerTemplate);
		}

		public IReadOnlyCollection<MarkerTemplate> FetchAllMarkerTemplates()
		{
			return _context.MarkerTemplates.Include(x => x.Markers).ToList();
		}

		/// <summary>
		/// First throws when no user has this id. A missing last-used record is created and
		/// attached to the user, but it is stored only by a later Save.
		/// </summary>
		public MarkerTemplateLastUsed GetMarkerTemplateLastUsed(Guid userId)
		{
			var solratoUser = _context.SolratoUsers
				.Include(x => x.LastUsedMarkerTemplate)
				.First(x => x.UserId == userId);

			if (solratoUser.LastUsedMarkerTemplate == null)
			{
				var lastUsed = new MarkerTemplateLastUsed
				{
					User = solratoUser,
					Name = ""
				};
				solratoUser.LastUsedMarkerTemplate = lastUsed;
			}
			return solratoUser.LastUsedMarkerTemplate;
		}

		public void Save()
		{
			_context.SaveChanges();
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			if (!disposing)
			{
				return;
			}
			if (_context == null)
			{
				return;
			}
			_context.Dispose();
			_context = null;
		}
	}
}
