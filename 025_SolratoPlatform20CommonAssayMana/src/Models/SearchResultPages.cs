/*
 * Wrappers that turn a PagedList of browse models or published procedures into a result type for
 * one list. Each constructor rejects a null source with ArgumentNullException, then copies
 * TotalCount and takes the list returned by the source's Entities. The entity list cannot be
 * reassigned from outside, while TotalCount stays settable.
 */
using System;
using System.Collections.Generic;
using Solrato.Platform20.Common.AssayManagement.Models.BrowseData;
using Solrato.Platform20.DAL.Data.Service;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Common.AssayManagement.Models
{
  public class SearchResultsPagedList
  {
    /// <summary>
    /// Copied from the source rather than recomputed from Entities, so it keeps whatever total the
    /// source reported, which may differ from the number of entries held.
    /// </summary>
    public int TotalCount { get; set; }
    public List<IBrowseDataItem> Entities { get; }

    public SearchResultsPagedList(PagedList<IBrowseDataItem> pagedSearchResults)
    {
      // A null source fails here with a named argument instead of a NullReferenceException on the
      // TotalCount read. An empty page is accepted and keeps its reported count with no entries.
      if (pagedSearchResults == null)
      {
        throw new ArgumentNullException(nameof(pagedSearchResults));
      }

      TotalCount = pagedSearchResults.TotalCount;
      Entities = pagedSearchResults.Entities;
    }
  }
    
  public class RunItemsPagedList
  {
    public int TotalCount { get; set; }
    public List<RunBrowseData> Entities { get; }

    public RunItemsPagedList(PagedList<RunBrowseData> pagedRuns)
    {
      if (pagedRuns == null)
      {
        throw new ArgumentNullException(nameof(pagedRuns));
      }

      TotalCount = pagedRuns.TotalCount;
      Entities = pagedRuns.Entities;
    }
  }

  /// <summary>
  /// Names its list Items instead of Entities, as used by the other wrappers, and gives it a
  /// private setter. Code reading this type must use Items.
  /// </summary>
  public class EvaluationItemsPagedList
  {
    public int TotalCount { get; set; }
    public List<EvaluationBrowseData> Items { get; private set; }

    public EvaluationItemsPagedList(PagedList<EvaluationBrowseData> pagedEvaluations)
    {
      if (pagedEvaluations == null)
      {
        throw new ArgumentNullException(nameof(pagedEvaluations));
      }


      TotalCount = pagedEvaluations.TotalCount;
      Items = pagedEvaluations.Entities;
    }
  }

  public class RunMethodItemsPagedList
  {
    public int TotalCount { get; set; }
    public List<RunMethodBrowseData> Entities { get; }

    public RunMethodItemsPagedList(PagedList<RunMethodBrowseData> pagedRunMethods)
    {
      if (pagedRunMethods == null)
      {
        throw new ArgumentNullException(nameof(pagedRunMethods));
      }


      TotalCount = pagedRunMethods.TotalCount;
      Entities = pagedRunMethods.Entities;
    }
  }

  public class EvaluationMethodItemsPagedList
  {
    public int TotalCount { get; set; }
    public List<EvaluationMethodBrowseData> Entities { get; }

    public EvaluationMethodItemsPagedList(PagedList<EvaluationMethodBrowseData> pagedEvaluationTemplates)
    {
      if (pagedEvaluationTemplates == null)
      {
        throw new ArgumentNullException(nameof(pagedEvaluationTemplates));
      }


      TotalCount = pagedEvaluationTemplates.TotalCount;
      Entities = pagedEvaluationTemplates.Entities;
    }
  }

  /// <summary>
  /// Unlike its neighbours, this wraps data-layer PublishedProcedure entities rather than browse
  /// models. PublishedProcedureBrowseDataItemsPagedList below is the browse-model form.
  /// </summary>
  public class PublishedProcedureItemsPagedList
  {
    public int TotalCount { get; set; }
    public List<PublishedProcedure> Entities { get; }

    public PublishedProcedureItemsPagedList(PagedList<PublishedProcedure> pagedPublishedProcedures)
    {
      if (pagedPublishedProcedures == null)
      {
        throw new ArgumentNullException(nameof(pagedPublishedProcedures));
      }


      TotalCount = pagedPublishedProcedures.TotalCount;
      Entities = pagedPublishedProcedures.Entities;
    }
  }

  public class PublishedProcedureBrowseDataItemsPagedList
  {
    public int TotalCount { get; set; }
    public List<PublishedProcedureBrowseData> Entities { get; }

    /// <summary>
    /// Holds the browse models that BrowseDataMapper produces for published procedures, with the
    /// same null check and copying as the other wrappers.
    /// </summary>
    public PublishedProcedureBrowseDataItemsPagedList(PagedList<PublishedProcedureBrowseData> pagedPublishedProcedures)
    {
      if (pagedPublishedProcedures == null)
      {
        throw new ArgumentNullException(nameof(pagedPublishedProcedures));
      }


      TotalCount = pagedPublishedProcedures.TotalCount;
      Entities = pagedPublishedProcedures.Entities;
    }
  }
}
