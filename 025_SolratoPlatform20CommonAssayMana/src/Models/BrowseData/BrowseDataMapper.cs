/*
 * Converts data-layer browse records into the browse models shown in lists. Each MapTo method
 * builds a new PagedList, copies TotalCount unchanged and sends every entity, in order, through
 * the matching Create method. MapBrowseDataItem does the same for mixed pages by testing each
 * record's runtime type. The Create methods copy fields one by one and turn user references into
 * names with null-conditional access, so a missing user gives a null name rather than an
 * exception. No state is kept between calls.
 */
using System;
using Solrato.Platform20.Common.AssayManagement.Enums;
using Solrato.Platform20.DAL.Data.Service;
using Solrato.Platform20.DAL.Data.Service.AssayManagerService.BrowseData;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Common.AssayManagement.Models.BrowseData
{
  public class BrowseDataMapper
  {
    /// <summary>
    /// Nothing assigns Entities before Add, so the result relies on PagedList providing a ready
    /// list. An empty source page gives an empty list with the source's TotalCount. A null source,
    /// or a null Entities on it, throws NullReferenceException.
    /// </summary>
    public static PagedList<RunBrowseData> MapToRunBrowseDataFromDalData(PagedList<RunBrowseDataDal> runBrowseDalList)
    {
      var result = new PagedList<RunBrowseData>
      {
        TotalCount = runBrowseDalList.TotalCount
      };

      foreach (var runBrowseData in runBrowseDalList.Entities)
      {
        var run = CreateRunBrowseData(runBrowseData);
        result.Entities.Add(run);
      }

      return result;
    }

    /// <summary>
    /// Same pattern as the run mapping; each evaluation keeps its position, so the order the data
    /// layer delivered is preserved.
    /// </summary>
    public static PagedList<EvaluationBrowseData> MapToEvaluationBrowseDataFromDalData(
      PagedList<EvaluationBrowseDataDal> evaluationBrowseDalList)
    {
      var result = new PagedList<EvaluationBrowseData>
      {
        TotalCount = evaluationBrowseDalList.TotalCount
      };

      foreach (var evaluationBrowseData in evaluationBrowseDalList.Entities)
      {
        var evaluationData = CreateEvaluationBrowseData(evaluationBrowseData);
        result.Entities.Add(evaluationData);
      }

      return result;
    }

    public static PagedList<RunMethodBrowseData> MapToRunMethodBrowseDataFromDalData(
      PagedList<RunMethodBrowseDataDal> pagedBrowseDataDal)
    {
      var result = new PagedList<RunMethodBrowseData>
      {
        TotalCount = pagedBrowseDataDal.TotalCount
      };

      foreach (var browseDataDal in pagedBrowseDataDal.Entities)
      {
        var browseData = CreateRunMethodBrowseData(browseDataDal);
        result.Entities.Add(browseData);
      }

      return result;
    }

    public static PagedList<EvaluationMethodBrowseData> MapToEvaluationMethodBrowseDataFromDalData(
      PagedList<EvaluationMethodBrowseDataDal> pagedBrowseDataDal)
    {
      var result = new PagedList<EvaluationMethodBrowseData>
      {
        TotalCount = pagedBrowseDataDal.TotalCount
      };

      foreach (var browseDataDal in pagedBrowseDataDal.Entities)
      {
        var browseData = CreateEvaluationMethodBrowseData(browseDataDal);
        result.Entities.Add(browseData);
      }

      return result;
    }

    /// <summary>
    /// Uses the public CreatePublishedProcedureBrowseData, the same conversion MapBrowseDataItem
    /// applies to records that reach its last branch.
    /// </summary>
    public static PagedList<PublishedProcedureBrowseData> MapToPublishedProcedureBrowseDataFromDalData(
      PagedList<PublishedProcedureBrowseDataDal> pagedBrowseDataDal)
    {
      var result = new PagedList<PublishedProcedureBrowseData>
      {
        TotalCount = pagedBrowseDataDal.TotalCount
      };

      foreach (var browseDataDal in pagedBrowseDataDal.Entities)
      {
        var browseData = CreatePublishedProcedureBrowseData(browseDataDal);
        result.Entities.Add(browseData);
      }

      return result;
    }

    /// <summary>
    /// Handles a page whose records are of several kinds. The if chain is tested from top to bottom
    /// and the first matching type wins, so a record whose type derives from an earlier-tested type
    /// is converted by that earlier branch. Reordering the branches changes which Create method
    /// runs.
    /// </summary>
    public static PagedList<IBrowseDataItem> MapBrowseDataItem(PagedList<IBrowseDataItemDal> pagedBrowseDataDal)
    {
      var result = new PagedList<IBrowseDataItem>
      {
        TotalCount = pagedBrowseDataDal.TotalCount
      };

      IBrowseDataItem browseDataItem = null;
      foreach (var dalBrowseDataItem in pagedBrowseDataDal.Entities)
      {
        // Reset on each pass so that a value left over from the previous record cannot slip past
        // the null check below for a record that no branch matched.
        browseDataItem = null;
        // Published procedure records are matched here as well.
        if (dalBrowseDataItem is RunBrowseDataDal runBrowseData)
        {
          browseDataItem = CreateRunBrowseData(runBrowseData);
        }
        else if (dalBrowseDataItem is EvaluationBrowseDataDal evaluationBrowseData)
        {
          browseDataItem = CreateEvaluationBrowseData(evaluationBrowseData);
        }
        else if (dalBrowseDataItem is RunMethodBrowseDataDal runMethodBrowseData)
        {
          browseDataItem = CreateRunMethodBrowseData(runMethodBrowseData);
        }
        else if (dalBrowseDataItem is EvaluationMethodBrowseDataDal evaluationMethodBrowseData)
        {
          browseDataItem = CreateEvaluationMethodBrowseData(evaluationMethodBrowseData);
        }
        else if (dalBrowseDataItem is PublishedProcedureBrowseDataDal publishedProcedureBrowseData)
        {
          browseDataItem = CreatePublishedProcedureBrowseData(publishedProcedureBrowseData);
        }

        // Every Create method returns a new object, so null here means the record's type matched
        // no branch. The exception ends the whole mapping, and no partial page is returned even if
        // earlier records converted.
        if (browseDataItem == null)
        {
          throw new ArgumentException("Not handled browse data type", nameof(pagedBrowseDataDal));
        }

        result.Entities.Add(browseDataItem);
      }

      return result;
    }

    /// <summary>
    /// Comment and ModifiedByUserIdentityName are not copied and stay null. RunType goes through
    /// MapByName into RunTypeBrowseData. A value outside the five cases handled by
    /// RunBrowseData.TypeDisplayString throws when that label is read, not here.
    /// </summary>
    public static RunBrowseData CreateRunBrowseData(RunBrowseDataDal runBrowseDataDal)
    {
      return new RunBrowseData
      {
        Name = runBrowseDataDal.Name,
        Description = runBrowseDataDal.Description,
        RunId = runBrowseDataDal.RunId,
        RunState = runBrowseDataDal.RunState,
        CreatedDate = runBrowseDataDal.CreatedDate,
        ModifiedDate = runBrowseDataDal.ModifiedDate,
        ModifiedByUserName = runBrowseDataDal.ModifiedByUser?.FullName,
        CreatedByUserName = runBrowseDataDal.CreatedByUser?.FullName,
        SoftwareName = runBrowseDataDal.SoftwareName,
        SoftwareVersion = runBrowseDataDal.SoftwareVersion,
        FolderId = runBrowseDataDal.FolderId,
        InstrumentType = runBrowseDataDal.InstrumentType,
        InstrumentId = runBrowseDataDal.InstrumentId,
        PublishedProcedureId = runBrowseDataDal.PublishedProcedureId,
        PublishedProcedureVersion = runBrowseDataDal.PublishedProcedureVersion,
        RunType = runBrowseDataDal.RunType.MapByName<RunTypeBrowseData>(),
        IsDone = runBrowseDataDal.IsDone
      };
    }

    /// <summary>
    /// Unlike the run mapping, this copies Comment and the modifying user's IdentityName.
    /// ArtifactStatus is not set and stays at its default.
    /// </summary>
    public static EvaluationBrowseData CreateEvaluationBrowseData(EvaluationBrowseDataDal evaluationBrowseDataDal)
    {
      var evaluationBrowseData = new EvaluationBrowseData
      {
        EvaluationId = evaluationBrowseDataDal.EvaluationId,
        Name = evaluationBrowseDataDal.Name,
        Description = evaluationBrowseDataDal.Description,
        Comment = evaluationBrowseDataDal.Comment,
        ModifiedDate = evaluationBrowseDataDal.ModifiedDate,
        CreatedDate = evaluationBrowseDataDal.CreatedDate
      };
      evaluationBrowseData.ModifiedByUserName = evaluationBrowseDataDal.ModifiedByUser?.FullName;
      evaluationBrowseData.ModifiedByUserIdentityName = evaluationBrowseDataDal.ModifiedByUser?.IdentityName;
      evaluationBrowseData.CreatedByUserName = evaluationBrowseDataDal.CreatedByUser?.FullName;
      evaluationBrowseData.SoftwareName = evaluationBrowseDataDal.SoftwareName;
      evaluationBrowseData.SoftwareVersion = evaluationBrowseDataDal.SoftwareVersion;
      evaluationBrowseData.FolderId = evaluationBrowseDataDal.FolderId;

      // A version number of zero or less is stored as null, meaning no version. For example,
      // VersionNumber 3 gives EvaluationVersion 3, and VersionNumber 0 gives null.
      evaluationBrowseData.EvaluationVersion =
          evaluationBrowseDataDal.VersionNumber > 0 ? evaluationBrowseDataDal.VersionNumber : null;
      evaluationBrowseData.IsReadOnlyVersion = evaluationBrowseDataDal.IsReadOnlyVersion;
      evaluationBrowseData.IsDraftVersion = evaluationBrowseDataDal.IsDraftVersion;
      evaluationBrowseData.IsGxPEvaluation = evaluationBrowseDataDal.IsGxPEvaluation;
      return evaluationBrowseData;
    }

    /// <summary>
    /// Private, so callers reach run method rows only through the paged mappers. State and
    /// MethodTemplateType are copied as they are, and an unhandled MethodTemplateType only surfaces
    /// when TypeDisplayString is read.
    /// </summary>
    private static RunMethodBrowseData CreateRunMethodBrowseData(RunMethodBrowseDataDal browseDataDal)
    {
      return new RunMethodBrowseData
      {
        RunMethodId = browseDataDal.RunMethodId,
        Name = browseDataDal.Name,
        Description = browseDataDal.Description,
        ModifiedDate = browseDataDal.ModifiedDate,
        CreatedDate = browseDataDal.CreatedDate,
        ModifiedByUserName = browseDataDal.ModifiedByUser?.FullName,
        CreatedByUserName = browseDataDal.CreatedByUser?.FullName,
        SoftwareName = browseDataDal.SoftwareName,
        SoftwareVersion = browseDataDal.SoftwareVersion,
        FolderId = browseDataDal.FolderId,
        State = browseDataDal.State,
        MethodTemplateType = browseDataDal.MethodTemplateType
      };
    }

    /// <summary>
    /// Carries only the common fields plus the id; no type-specific data is mapped for evaluation
    /// methods.
    /// </summary>
    private static EvaluationMethodBrowseData CreateEvaluationMethodBrowseData(
      EvaluationMethodBrowseDataDal browseDataDal)
    {
      return new EvaluationMethodBrowseData
      {
        EvaluationMethodId = browseDataDal.EvaluationMethodId,
        Name = browseDataDal.Name,
        Description = browseDataDal.Description,
        ModifiedDate = browseDataDal.ModifiedDate,
        CreatedDate = browseDataDal.CreatedDate,
        ModifiedByUserName = browseDataDal.ModifiedByUser?.FullName,
        CreatedByUserName = browseDataDal.CreatedByUser?.FullName,
        SoftwareName = browseDataDal.SoftwareName,
        SoftwareVersion = browseDataDal.SoftwareVersion,
        FolderId = browseDataDal.FolderId
      };
    }

    /// <summary>
    /// Along with the evaluation mapping, this is the only one that fills
    /// ModifiedByUserIdentityName. PublishedProcedureVersion and EffectiveDate may be null.
    /// </summary>
    public static PublishedProcedureBrowseData CreatePublishedProcedureBrowseData(
      PublishedProcedureBrowseDataDal browseDataDal)
    {
      return new PublishedProcedureBrowseData
      {
        PublishedProcedureId = browseDataDal.PublishedProcedureId,
        Name = browseDataDal.Name,
        Description = browseDataDal.Description,
        ModifiedDate = browseDataDal.ModifiedDate,
        CreatedDate = browseDataDal.CreatedDate,
        ModifiedByUserName = browseDataDal.ModifiedByUser?.FullName,
        ModifiedByUserIdentityName = browseDataDal.ModifiedByUser?.IdentityName,
        CreatedByUserName = browseDataDal.CreatedByUser?.FullName,
        SoftwareName = browseDataDal.SoftwareName,
        SoftwareVersion = browseDataDal.SoftwareVersion,
        FolderId = browseDataDal.FolderId,
        PublishedProcedureVersion = browseDataDal.PublishedProcedureVersion,
        EffectiveDate = browseDataDal.EffectiveDate
      };
    }
  }
}
