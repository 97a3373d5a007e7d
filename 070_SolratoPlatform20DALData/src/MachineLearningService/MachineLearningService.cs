using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Linq;
using Solrato.Platform20.DAL.Data.Service;
using Solrato.Platform20.DAL.Data.Service.AssayManagerService;
using Solrato.Platform20.DAL.Data.Service.Predicate;
using Solrato.Platform20.DAL.Entity.MachineLearningModels;
using Solrato.Platform20.Common.Resources.Exceptions;

namespace Solrato.Platform20.DAL.Data.MachineLearningService
{
  /// <summary>
  ///   Implements the machine learning service interfaces.
  /// </summary>
  internal class MachineLearningService : IMachineLearningForPredictionModelsEditorService, IDisposable, IMachineLearningForEvaluationItemService, IMachineLearningForServiceModeService, IMachineLearningForPredefinedPredictionModelsService
  {
    /// <summary>
    /// Models stored with any other value are hidden from the listing, paging and version existence
    /// queries in this class.
    /// </summary>
    public const int CompatibilityVersion = 1;

    private MachineLearningContext _context;

    /// <summary>
    ///   Initializes a new instance of the <see cref="MachineLearningService" /> class, using the <paramref name="connectionString" />.
    /// </summary>
    /// <param name="connectionString">A valid database connection string.</param>
    /// <param name="proxyCreationEnabled">
    ///   A value indicating whether proxy creation is enabled, which means that tracking of changes will be done automatically
    ///   if the instance itself has not been modified. Tracking can also be done manually.
    /// </param>
    public MachineLearningService(string connectionString, bool proxyCreationEnabled) : this(new MachineLearningContext(connectionString, proxyCreationEnabled))
    {
    }

    /// <summary>
    ///   Initializes a new instance of the <see cref="MachineLearningService" /> class, using the <paramref name="context" />.
    /// </summary>
    /// <param name="context">The context to be used.</param>
    public MachineLearningService(MachineLearningContext context)
    {
      // The service takes ownership of the context and disposes it in Dispose.
      _context = context;
    }

    /// <summary>
    ///   Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
    /// </summary>
    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    /// <summary>
    ///   Releases unmanaged and - optionally - managed resources.
    /// </summary>
    /// <param name="disposing">
    ///   true, to release both managed and unmanaged resources; false, to release only unmanaged
    ///   resources.
    /// </param>
    protected virtual void Dispose(bool disposing)
    {
      if (!disposing)
      {
        return;
      }

      // A second Dispose call finds the context already null and returns.
      if (_context == null)
      {
        return;
      }

      _context.Dispose();
      _context = null;
    }

    /// <summary>
    ///   Adds the given <see cref="PredictionModel" /> including its related <see cref="PredictionModelVersion" /> and
    ///   <see cref="TrainingData" />.
    /// </summary>
    /// <param name="predictionModel"> <see cref="PredictionModel" /> to be added.</param>
    public void Add(PredictionModel predictionModel)
    {
      // Only stages the insert. Nothing reaches the database until Save is called.
      ContextExceptionHandling.CatchKnownExceptions(() => _context.PredictionModels.Add(predictionModel));
    }

    /// <summary>
    ///   Adds the given <see cref="PredictionModelVersion" /> including its related <see cref="TrainingData" />.
    /// </summary>
    /// <param name="predictionModelVersion">
    ///   The <see cref="PredictionModelVersion" />.
    /// </param>
    public void Add(PredictionModelVersion predictionModelVersion)
    {
      // Only stages the insert. Nothing reaches the database until Save is called.
      ContextExceptionHandling.CatchKnownExceptions(() => _context.PredictionModelVersions.Add(predictionModelVersion));
    }

    /// <summary>
    ///   Gets the id list of all existing <see cref="Entity.Models.SolratoUser" />s.
    /// </summary>
    /// <returns>The id list of all existing <see cref="Entity.Models.SolratoUser" />s.</returns>
    public IReadOnlyList<Guid> GetUserIdList()
    {
      return _context.SolratoUsers.Select(u => u.UserId).ToList();
    }

    /// <summary>
    ///   Removes the <see cref="PredictionModel" /> with the given id <paramref name="predictionModelId" />.
    ///   The related <see cref="PredictionModelVersion" /> with all <see cref="TrainingData" /> will be removed automatically.
    /// </summary>
    /// <param name="predictionModelId">
    ///   The id of the <see cref="PredictionModel" />.
    /// </param>
    public void Remove(Guid predictionModelId)
    {
      // Removing a model that does not exist does nothing.
      var predictionModel = ContextExceptionHandling.CatchKnownExceptions(() => _context.PredictionModels.FirstOrDefault(x => x.Id == predictionModelId));
      if (predictionModel != null)
      {
        // Only stages the removal. The dependent versions and training data are removed by the
        // store's cascade once Save runs.
        ContextExceptionHandling.CatchKnownExceptions(() => _context.PredictionModels.Remove(predictionModel));
      }
    }

    /// <summary>
    ///   Removes the <see cref="PredictionModelVersion" /> with the given id <paramref name="predictionModelId" />.
    ///   The references to all <see cref="TrainingData" />s will be removed automatically.
    /// </summary>
    /// <param name="predictionModelId">The id of the <see cref="PredictionModelVersion" />.</param>
    /// <param name="version">The version of the <see cref="PredictionModelVersion" />.</param>
    public void Remove(Guid predictionModelId, int version)
    {
      var predictionModelVersion = ContextExceptionHandling.CatchKnownExceptions(() => _context.PredictionModelVersions.FirstOrDefault(x => x.PredictionModelId == predictionModelId && x.Version == version));
      if (predictionModelVersion != null)
      {
        // Only stages the removal, which takes effect on Save. Training data that loses its last
        // reference stays in the database until DeleteUnusedTrainingData runs.
        ContextExceptionHandling.CatchKnownExceptions(() => _context.PredictionModelVersions.Remove(predictionModelVersion));
      }
    }

    /// <summary>
    ///   Gets all <see cref="PredictionModelInfo" />s by <paramref name="applicationType" />.
    /// </summary>
    /// <param name="applicationType">The <see cref="PredictionModelApplicationType" />.</param>
    /// <returns>A list of <see cref="PredictionModelInfo" /> sorted by <see cref="PredictionModel.Name" />.</returns>
    public IReadOnlyList<PredictionModelInfo> GetPredictionModelsInfo(PredictionModelApplicationType applicationType)
    {
      // Read-only models and models with another CompatibilityVersion are left out of this list.
      // Results are ordered by name.
      return ContextExceptionHandling.CatchKnownExceptions(() => _context.PredictionModels.Where(x => x.ApplicationType == applicationType && x.CompatibilityVersion == CompatibilityVersion && x.IsReadOnly == false).OrderBy(x => x.Name).Select(x => new PredictionModelInfo
      {
        Id = x.Id,
        Name = x.Name,
        Description = x.Description
      }).ToList());
    }

    /// <summary>
    ///   Gets the id, name and description of all <see cref="PredictionModel" />s.
    /// </summary>
    /// <returns>A list of <see cref="PredictionModelInfo" />s.</returns>
    public IReadOnlyList<PredictionModelInfo> GetPredictionModelsInfo()
    {
      // Unlike the overload that takes an application type, this one also returns read-only
      // models. Only models of the current CompatibilityVersion are included.
      return ContextExceptionHandling.CatchKnownExceptions(() => _context.PredictionModels.Where(x => x.CompatibilityVersion == CompatibilityVersion).OrderBy(x => x.Name).Select(x => new PredictionModelInfo
      {
        Id = x.Id,
        Name = x.Name,
        Description = x.Description
      }).ToList());
    }

    /// <summary>
    ///   Gets the complete <see cref="PredictionModel" /> with all <see cref="PredictionModelVersion" />s, <see cref="MachineLearningModel" />s and
    ///   <see cref="TrainingData" />s by id.
    /// </summary>
    /// <param name="predictionModelId">The id of the <see cref="PredictionModel" />.</param>
    /// <returns>The <see cref="PredictionModel" />.</returns>
    public PredictionModel GetPredictionModel(Guid predictionModelId)
    {
      return ContextExceptionHandling.CatchKnownExceptions(() => _context.PredictionModels
        .Include(x => x.PredictionModelVersions.Select(y => y.MachineLearningModels.Select(z => z.ModelTrainingDataMaps.Select(h => h.TrainingData))))
        .AsNoTracking().FirstOrDefault(x => x.Id == predictionModelId));
    }

    /// <summary>
    /// Gets the shallow <see cref="PredictionModel"/>.
    /// </summary>
    /// <param name="predictionModelId">The id of the <see cref="PredictionModel"/>.</param>
    /// <returns>The shallow <see cref="PredictionModel"/> without associated rows.</returns>
    public PredictionModel GetPredictionModelShallow(Guid predictionModelId)
    {
      return ContextExceptionHandling.CatchKnownExceptions(() => _context.PredictionModels
        .Where(x => x.Id == predictionModelId)
        .AsNoTracking()
        .FirstOrDefault());
    }
    
    /// <summary>
    ///   Gets a <see cref="PredictionModel" /> with all <see cref="PredictionModelVersion" />s and
    ///   <see cref="TrainingData" /> for export.
    /// </summary>
    /// <param name="predictionModelId">The id of the <see cref="PredictionModel" />.</param>
    /// <returns>The <see cref="PredictionModel" />.</returns>
    public PredictionModel GetPredictionModelForExport(Guid predictionModelId)
    {
      var predictionModel = GetPredictionModel(predictionModelId);
      if (predictionModel == null)
      {
        return null;
      }
      // All users referenced by the versions are loaded in one query instead of one per version.
      // Versions whose user no longer exists keep their user name fields unset.
      var userIds = predictionModel.PredictionModelVersions.Select(v => v.UserId).Distinct().ToHashSet();
      var userDictionary = ContextExceptionHandling.CatchKnownExceptions(() => _context.SolratoUsers.Where(u => userIds.Contains(u.UserId)).ToDictionary(u => u.UserId, u => u));
      var distinctTrainingDataIds = new List<Guid>();
      // Versions are walked in the order they were loaded. The first reference to a training data
      // row keeps its payload and every later reference keeps only the id, so each payload is
      // exported once.
      foreach (var version in predictionModel.PredictionModelVersions)
      {
        RemoveTrainingDataDuplicates(distinctTrainingDataIds, version);

        if (userDictionary.TryGetValue(version.UserId, out var user))
        {
          version.UserFullName = user.FullName;
          version.UserIdentityName = user.IdentityName;
        }
      }
      return predictionModel;
    }

    /// <summary>
    /// Removes duplicates of the <see cref="TrainingData"/> of the given <paramref name="version"/>, if the data is already
    ///   contained in the other given <see cref="TrainingData"/> in the given distinction list. Otherwise, the <see cref="TrainingData"/>
    ///   is put into the distinct list.
    /// </summary>
    /// <param name="distinctTrainingDataIds">The list of training data to be used.</param>
    /// <param name="version">The version which contain data that shall be removed.</param>
    private static void RemoveTrainingDataDuplicates(ICollection<Guid> distinctTrainingDataIds, PredictionModelVersion version)
    {
      // The list is linear, so each lookup costs O(n). The cost grows with the total number of
      // maps across all versions.
      foreach (var model in version.MachineLearningModels)
      {
        foreach (var map in model.ModelTrainingDataMaps)
        {
          // A map whose training data was already seen drops its navigation object but keeps
          // TrainingDataId. This lets the importer restore the link without the export holding the
          // same bytes twice. It only works because the model was loaded without tracking, so
          // clearing the reference is never saved back.
          if (distinctTrainingDataIds.Contains(map.TrainingDataId))
          {
            map.TrainingData = null;
            continue;
          }

          distinctTrainingDataIds.Add(map.TrainingDataId);
        }
      }
    }

    /// <summary>
    ///   Gets the training data by byte array of <see cref="PredictionModelVersion" /> and <see cref="PredictionModel" />.
    /// </summary>
    /// <param name="predictionModelId">The id of the <see cref="PredictionModel" />.</param>
    /// <param name="version">The version number of the <see cref="PredictionModelVersion" />.</param>
    /// <returns>The training data.</returns>
    public IReadOnlyList<IReadOnlyList<byte[]>> GetTrainingDataByteArrays(Guid predictionModelId, int version)
    {
      // Models are ordered by Type, so the outer list lines up index for index with
      // GetModelByteArrays and GetMachineLearningModelsToUpdate for the same version. Inside each
      // model, the byte arrays are ordered by the training data Index.
      return ContextExceptionHandling.CatchKnownExceptions(() => _context.PredictionModelVersions
        .Where(a => a.PredictionModelId == predictionModelId && a.Version == version)
        .SelectMany(a => a.MachineLearningModels).OrderBy(b => b.Type)
        .Select(b => b.ModelTrainingDataMaps
          .Select(c => c.TrainingData).OrderBy(c => c.Index).Select(c => c.Data).ToList()).ToList());
    }

    /// <summary>
    ///   Gets list of MachineLearningModels for update
    /// </summary>
    /// <param name="predictionModelId">The id of the <see cref="PredictionModel" />.</param>
    /// <param name="version">The version number of the <see cref="PredictionModelVersion" />.</param>
    /// <returns>The models to update.</returns>
    public IReadOnlyList<MachineLearningModelToUpdate> GetMachineLearningModelsToUpdate(Guid predictionModelId, int version)
    {
      // This uses the same ordering by Type as the byte array queries, so callers can pair the
      // results by position.
      return ContextExceptionHandling.CatchKnownExceptions(() => _context.PredictionModelVersions
        .Where(a => a.PredictionModelId == predictionModelId && a.Version == version)
        .SelectMany(a => a.MachineLearningModels).OrderBy(b => b.Type)
        .Select(m => new MachineLearningModelToUpdate()
        {
          Type = m.Type,
          ModelTrainingDataMaps = m.ModelTrainingDataMaps.Select(d => new MachineLearningModelTrainingDataMapToUpdate()
          {
            TrainingDataId = d.TrainingDataId,
            TrainingDataIndex = d.TrainingData.Index
          }).ToList()
        }).ToList());
    }

    /// <summary>
    ///   Gets the byte arrays of the Models.
    /// </summary>
    /// <param name="predictionModelId">The id of the <see cref="PredictionModel" />.</param>
    /// <param name="version">The version number of the <see cref="PredictionModelVersion" />.</param>
    /// <returns>The byte arrays.</returns>
    public IReadOnlyList<byte[]> GetModelByteArrays(Guid predictionModelId, int version)
    {
      // Results are ordered by Type to keep the model bytes aligned with the training data lists
      // returned for the same version. An unknown id or version gives an empty list.
      return ContextExceptionHandling.CatchKnownExceptions(() => _context.PredictionModelVersions
        .Where(a => a.PredictionModelId == predictionModelId && a.Version == version)
        .SelectMany(a => a.MachineLearningModels).OrderBy(b => b.Type)
        .Select(b => b.Model).ToList());
    }

    /// <summary>
    ///   Gets the <see cref="PredictionModelVersion" /> and <see cref="TrainingData" /> by id
    ///   <paramref name="predictionModelId" /> and
    ///   <paramref name="version" />.
    /// </summary>
    /// <param name="predictionModelId">The id of the <see cref="PredictionModel" />.</param>
    /// <param name="version">The version number of the <see cref="PredictionModelVersion" />.</param>
    /// <returns>The <see cref="PredictionModelVersion" />.</returns>
    public PredictionModelVersion GetPredictionModelVersion(Guid predictionModelId, int version)
    {
      // This query is tracked and includes the whole model and training data graph, so changes to
      // the returned entity are written by the next Save. It returns null when no match is found.
      return ContextExceptionHandling.CatchKnownExceptions(() => _context.PredictionModelVersions
        .Include(x => x.MachineLearningModels.Select(y => y.ModelTrainingDataMaps.Select(z => z.TrainingData))).FirstOrDefault(x => x.PredictionModelId == predictionModelId &&
                                                                                                                                   x.Version == version));
    }

    /// <summary>
    ///   Gets the version number, creating user full name and created date of all
    ///   <see cref="PredictionModelVersion" />s of the
    ///   <see cref="PredictionModel" /> with the given id <paramref name="predictionModelId" />.
    /// </summary>
    /// <param name="predictionModelId">The id of the <see cref="PredictionModel" />.</param>
    /// <returns>A list of <see cref="PredictionModelVersionInfo" />.</returns>
    public IReadOnlyList<PredictionModelVersionInfo> GetPredictionModelVersionsInfo(Guid predictionModelId)
    {
      // The creator name is resolved in the same query. A missing user gives a null name rather
      // than an exception, because the subquery runs in SQL.
      return ContextExceptionHandling.CatchKnownExceptions(() => _context.PredictionModelVersions.Where(x => x.PredictionModelId == predictionModelId).OrderBy(x => x.Version)
        .Select(x => new PredictionModelVersionInfo { Version = x.Version, CreatedByUser = _context.SolratoUsers.FirstOrDefault(y => y.UserId == x.UserId).FullName, CreatedDate = x.CreatedDate, Comment = x.Comment })
        .ToList());
    }

    /// <summary>
    ///   Gets the latest version number of all <see cref="PredictionModelVersion" />s of the
    ///   <see cref="PredictionModel" /> with the given id <paramref name="predictionModelId" />.
    /// </summary>
    /// <param name="predictionModelId">The id of the <see cref="PredictionModel" />.</param>
    /// <returns>The latest version number.</returns>
    public int GetLatestPredictionModelVersionNumber(Guid predictionModelId)
    {
      // Only the version numbers are fetched, and the maximum is computed in memory.
      var versions = ContextExceptionHandling.CatchKnownExceptions(() => _context.PredictionModelVersions.Where(x => x.PredictionModelId == predictionModelId).Select(x => x.Version).ToList());

      // A model without versions, or an unknown id, gives 0, so the caller's next version number
      // starts at 1.
      if (!versions.Any())
        return 0;

      return versions.Max();
    }
    
    /// <summary>
    /// Deletes training data that is not used anymore. Used for data consistency.
    /// </summary>
    public void DeleteUnusedTrainingData()
    {
      // Training data counts as unused when no model map points to it any more, for example after
      // versions were removed. The rows are loaded first and then removed through the context, and
      // all of them are deleted in a single Save.
      var trainingData = ContextExceptionHandling.CatchKnownExceptions(() => _context.TrainingData.Where(x => !x.MachineLearningModelTrainingDataMaps.Any()).ToList());
      foreach (var data in trainingData)
      {
        _context.TrainingData.Remove(data);
      }
      Save();
    }
    
    /// <summary>
    ///   Gets a paged list of <see cref="PredictionModelResult" />.
    /// </summary>
    /// <param name="skip">How many elements to skip.</param>
    /// <param name="take">How many elements to take from remaining elements.</param>
    /// <param name="sortColumn">The <see cref="PagedListSortColumnDal" /> to use for sorting.</param>
    /// <param name="ascendingOrder">True if the order is ascending, false otherwise.</param>
    /// <param name="filterExpression">Filter expression.</param>
    /// <returns>A paged list with the <see cref="PredictionModelResult" />.</returns>
    public PagedList<PredictionModelResult> GetPagedPredictionModels(int skip, int take, PagedListSortColumnDal sortColumn, bool ascendingOrder,
      PredicateExpression<PredictionModel> filterExpression)
    {
      return ContextExceptionHandling.CatchKnownExceptions(() => GetPagedPredictionModelsHelperMethod(skip, take, sortColumn, ascendingOrder, filterExpression));
    }

    /// <summary>
    /// Renames a prediction model.
    /// </summary>
    /// <param name="predictionModelId">The id of the prediction model.</param>
    /// <param name="name">The new name of the <see cref="PredictionModel"/>.</param>
    public void RenamePredictionModel(Guid predictionModelId, string name)
    {
      var predictionModel = ContextExceptionHandling.CatchKnownExceptions(() => _context.PredictionModels.FirstOrDefault(x => x.Id == predictionModelId));
      // A missing model or an unchanged name makes this return without saving. The comparison is
      // ordinal, so a change only in case is still saved.
      if (predictionModel == null || string.Equals(predictionModel.Name, name, StringComparison.Ordinal))
      {
        return;
      }

      predictionModel.Name = name;

      Save();
    }

    /// <summary>
    /// A private helper method that contains the logic of GetPagedPredictionModels to wrap it in a try-catch statement.
    /// </summary>
    /// <param name="skip">How many elements to skip.</param>
    /// <param name="take">How many elements to take from remaining elements.</param>
    /// <param name="sortColumn">The <see cref="PagedListSortColumnDal" /> to use for sorting.</param>
    /// <param name="ascendingOrder">True if the order is ascending, false otherwise.</param>
    /// <param name="filterExpression">Filter expression.</param>
    /// <returns>A paged list with the <see cref="PredictionModelResult" />.</returns>
    private PagedList<PredictionModelResult> GetPagedPredictionModelsHelperMethod(int skip, int take, PagedListSortColumnDal sortColumn, bool ascendingOrder,
      PredicateExpression<PredictionModel> filterExpression)
    {
      // Only models with at least one version and the current CompatibilityVersion are listed, so
      // FirstVersion and LatestVersion below always refer to existing rows. The filter expression
      // is applied first, on the database side, as part of the same query.
      var versions = _context.PredictionModels.Where(filterExpression).Where(x => x.PredictionModelVersions.Any() && x.CompatibilityVersion == CompatibilityVersion).Include(x =>x.PredictionModelVersions);
      // First and latest versions are picked by version number, not by date. The created columns
      // come from the lowest version and the modified columns from the highest, so a model with
      // versions 1, 2 and 5 shows version 1 as created and version 5 as modified.
      var userVersions = versions.Select(x => 
        new PredictionModelWithVersions{
          PredictionModel = x, 
          FirstVersion = x.PredictionModelVersions.OrderBy(y => y.Version).FirstOrDefault(), 
          LatestVersion = x.PredictionModelVersions.OrderByDescending(y => y.Version).FirstOrDefault()});
      IQueryable<PredictionModelWithVersions> orderedUserVersions;
      switch (sortColumn)
      {
        case PagedListSortColumnDal.ModifiedDate:
          orderedUserVersions =
            ascendingOrder ? userVersions.OrderBy(x => x.LatestVersion.CreatedDate).AsNoTracking() : userVersions.OrderByDescending(x => x.LatestVersion.CreatedDate).AsNoTracking();
          break;
        case PagedListSortColumnDal.Name:
          orderedUserVersions = ascendingOrder ? userVersions.OrderBy(r => r.PredictionModel.Name).AsNoTracking() : userVersions.OrderByDescending(r => r.PredictionModel.Name).AsNoTracking();
          break;
        case PagedListSortColumnDal.ModifiedBy:
          // The user name is looked up inside the query for each row, so sorting runs in the
          // database and page boundaries stay stable. A version whose user has no row sorts by a
          // null name.
          orderedUserVersions = ascendingOrder ? userVersions.OrderBy(r => _context.SolratoUsers.FirstOrDefault(y => y.UserId == r.LatestVersion.UserId).FullName).AsNoTracking() : 
            userVersions.OrderByDescending(r => _context.SolratoUsers.FirstOrDefault(y => y.UserId == r.LatestVersion.UserId).FullName).AsNoTracking();
          break;
        case PagedListSortColumnDal.Type:
          orderedUserVersions = ascendingOrder ? userVersions.OrderBy(r => r.PredictionModel.ApplicationType).AsNoTracking() : 
            userVersions.OrderByDescending(r => r.PredictionModel.ApplicationType).AsNoTracking();
          break;
        case PagedListSortColumnDal.CreatedDate:
          orderedUserVersions =
            ascendingOrder ? userVersions.OrderBy(x => x.FirstVersion.CreatedDate).AsNoTracking() : userVersions.OrderByDescending(x => x.FirstVersion.CreatedDate).AsNoTracking();
          break;
        case PagedListSortColumnDal.CreatedBy:
          orderedUserVersions = ascendingOrder ? userVersions.OrderBy(r => _context.SolratoUsers.FirstOrDefault(y => y.UserId == r.FirstVersion.UserId).FullName).AsNoTracking() : 
            userVersions.OrderByDescending(r => _context.SolratoUsers.FirstOrDefault(y => y.UserId == r.FirstVersion.UserId).FullName).AsNoTracking();
          break;
        case PagedListSortColumnDal.Version:
          orderedUserVersions = ascendingOrder ? userVersions.OrderBy(x => x.LatestVersion.Version).AsNoTracking() : userVersions.OrderByDescending(x => x.LatestVersion.Version).AsNoTracking();
          break;
        // Sort columns that are not handled here make the call fail instead of returning an
        // unsorted page.
        default: throw new ArgumentException("Invalid sort column.", nameof(sortColumn));
      }
      // Skip and Take must follow the ordering. Paging an unordered query in Entity Framework
      // throws, and without an order the page contents would not be reproducible.
      var data = orderedUserVersions.Select(x => new PredictionModelResult
        {
          Id = x.PredictionModel.Id, 
          Name = x.PredictionModel.Name,
          ApplicationType = x.PredictionModel.ApplicationType,
          ModifiedDate = x.LatestVersion.CreatedDate,
          ModifiedByUser = _context.SolratoUsers.FirstOrDefault(y => y.UserId == x.LatestVersion.UserId).FullName,
          Version = x.LatestVersion.Version,
          CreatedDate = x.FirstVersion.CreatedDate,
          CreatedByUser = _context.SolratoUsers.FirstOrDefault(y => y.UserId == x.FirstVersion.UserId).FullName,
          Description = x.PredictionModel.Description,
          IsReadOnly = x.PredictionModel.IsReadOnly
        })
        .Skip(skip)
        .Take(take).ToList();


      // TotalCount is taken from the filtered query before ordering, Skip and Take, so it gives
      // the full number of matching models rather than the size of this page. For example, 23
      // matches with skip 20 and take 10 give 3 entities and a TotalCount of 23.
      var pagedList = new PagedList<PredictionModelResult>
      {
        TotalCount = versions.Count()
      };

      pagedList.Entities.AddRange(data);

      return pagedList;
    }

    /// <summary>
    ///   Gets a paged list of <see cref="PredictionModelVersionResult" />.
    /// </summary>
    /// <param name="predictionModelId">The id of the <see cref="PredictionModel" />.</param>
    /// <param name="skip">How many elements to skip.</param>
    /// <param name="take">How many elements to take from remaining elements.</param>
    /// <param name="sortColumn">The <see cref="PagedListSortColumnDal" /> to use for sorting.</param>
    /// <param name="ascendingOrder">True if the order is ascending, false otherwise.</param>
    /// <returns>A paged list with the <see cref="PredictionModelVersionResult" />.</returns>
    public PagedList<PredictionModelVersionResult> GetPagedPredictionModelVersions(Guid predictionModelId, int skip, int take, PagedListSortColumnDal sortColumn, bool ascendingOrder)
    {
      return ContextExceptionHandling.CatchKnownExceptions(() => GetPagedPredictionModelVersionsHelperMethod(predictionModelId, skip, take, sortColumn, ascendingOrder));
    }

    private PagedList<PredictionModelVersionResult> GetPagedPredictionModelVersionsHelperMethod(Guid predictionModelId, int skip, int take, PagedListSortColumnDal sortColumn,
      bool ascendingOrder)
    {
      var versions = _context.PredictionModelVersions.Where(x => x.PredictionModelId == predictionModelId).Include(x => x.MachineLearningModels.Select(y => y.ModelTrainingDataMaps.Select(z => z.TrainingData)));
      IQueryable<PredictionModelVersion> orderedVersions;
      switch (sortColumn)
      {
        case PagedListSortColumnDal.CreatedBy:
          orderedVersions = ascendingOrder ? versions.OrderBy(x => _context.SolratoUsers.FirstOrDefault(y => y.UserId == x.UserId).FullName).AsNoTracking() : 
            versions.OrderByDescending(x => _context.SolratoUsers.FirstOrDefault(y => y.UserId == x.UserId).FullName).AsNoTracking();
          break;
        case PagedListSortColumnDal.CreatedDate:
          orderedVersions =
            ascendingOrder ? versions.OrderBy(r => r.CreatedDate).AsNoTracking() : versions.OrderByDescending(r => r.CreatedDate).AsNoTracking();
          break;
        case PagedListSortColumnDal.Version:
          orderedVersions = ascendingOrder ? versions.OrderBy(r => r.Version).AsNoTracking() : versions.OrderByDescending(r => r.Version).AsNoTracking();
          break;
        default:
          throw new ArgumentException("Invalid sort column.", nameof(sortColumn));
      }
      var data = orderedVersions.Select(r => new PredictionModelVersionResult
        {
          PredictionModelId = r.PredictionModelId,
          Version = r.Version,
          CreatedByUser = _context.SolratoUsers.FirstOrDefault(y => y.UserId == r.UserId).FullName,
          CreatedDate = r.CreatedDate,
          Comment = r.Comment
        })
        .Skip(skip)
        .Take(take).ToList();

      var pagedList = new PagedList<PredictionModelVersionResult>
      {
        TotalCount = orderedVersions.Count()
      };

      pagedList.Entities.AddRange(data);

      return pagedList;
    }

    /// <summary>
    ///   Attempts to save all changes that were made to the database context.
    /// </summary>
    public void Save()
    {
      // Exceptions from the known handler are rethrown as they are. Any other SystemException is
      // wrapped in a DatabaseException, so callers only have to handle the database exception
      // types.
      try
      {
        ContextExceptionHandling.CatchKnownExceptions(() => _context.SaveChanges());
      }
      catch (DatabaseConcurrencyException)
      {
        throw;
      }
      catch (DatabaseException)
      {
        throw;
      }
      catch (SystemException exception)
      {
        throw new DatabaseException(exception.Message, exception);
      }
    }

    /// <summary>
    /// Returns whether the id exists within the context
    /// </summary>
    /// <param name="id">The id of the prediction model</param>
    /// <returns>True if the id exists, false otherwise.</returns>
    public bool IsPredictionModelExisting(Guid id)
    {
      return ContextExceptionHandling.CatchKnownExceptions(() => _context.PredictionModels.Any(x => x.Id == id));
    }

    /// <summary>
    /// Returns whether the id exists within the inital table. The version can be a number or -1 (PredictionModelService.IgnoreVersionNumber)
    /// </summary>
    /// <param name="id">The Guid of the prediction model.</param>
    /// <param name="version">The specific version number of the prediction model. (-1 to ignore)</param>
    /// <returns>True if the id exists, false otherwise.</returns>
    public bool IsPredictionModelVersionExisting(Guid id, int version)
    {
      // A version of -1 matches any version, so the result then only says whether the model has at
      // least one version. The model's CompatibilityVersion must also match.
      return ContextExceptionHandling.CatchKnownExceptions(() => _context.PredictionModels.Any(x => x.CompatibilityVersion == CompatibilityVersion && x.Id == id
        && x.PredictionModelVersions.Any(y => version == -1 || y.Version == version)));
    }

    /// <summary>
    /// Returns whether the id exists within the inital table.
    /// </summary>
    /// <param name="trainingDataId">The Guid of the training data.</param>
    /// <returns>True if the id exists, false otherwise.</returns>
    public bool IsTrainingDataExisting(Guid trainingDataId)
    {
      return ContextExceptionHandling.CatchKnownExceptions(() => _context.TrainingData.Any(x => x.Id == trainingDataId));
    }
    
    /// <summary>
    /// Returns whether the name of a prediction model is not unique.
    /// </summary>
    /// <param name="name">The name of the prediction model.</param>
    /// <returns>True if the name is not unique, false otherwise.</returns>
    public bool IsPredictionModelNameNotUnique(string name)
    {
      // The comparison is done by the database, so case sensitivity follows the column collation.
      // Models of every compatibility version are checked.
      return ContextExceptionHandling.CatchKnownExceptions(() => _context.PredictionModels.Any(x => x.Name == name));
    }

    /// <summary>
    /// Child tables such as the map table come before their parents. The model table is listed
    /// before the version table, so deleting in this order depends on how the foreign keys between
    /// them handle deletes.
    /// </summary>
    private static readonly string[] TableNames = { "MachineLearning.MachineLearningModel", "MachineLearning.MachineLearningModelTrainingDataMap", "MachineLearning.PredictionModel", "MachineLearning.PredictionModelVersion", "MachineLearning.TrainingData" };
    /// <summary>
    /// Removes all data from the DB
    /// </summary>
    public void RemoveAll()
    {
      foreach (var table in TableNames)
      {
        // Each statement runs straight against the database, outside the context's change
        // tracking, and is not part of Save. Entities that are already loaded stay in the context.
        _context.Database.ExecuteSqlCommand($"DELETE FROM {table}");
      }
    }

    /// <summary>
    /// Gets the names and descriptions of the given prediction models; ids without a model are left out.
    /// </summary>
    /// <param name="predictionModelIds">The ids of the prediction models.</param>
    public IReadOnlyList<PredictionModelNameAndDescription> GetPredictionModelNamesAndDescriptions(ICollection<Guid> predictionModelIds)
    {
      return ContextExceptionHandling.CatchKnownExceptions(() => _context.PredictionModels
        .Where(x => predictionModelIds.Contains(x.Id))
        .Select(x => new PredictionModelNameAndDescription { Id = x.Id, Name = x.Name, Description = x.Description })
        .ToList());
    }

    /// <summary>
    /// Updates the description of a prediction model.
    /// </summary>
    /// <param name="predictionModelId">The id of the prediction model.</param>
    /// <param name="description">The new description of the <see cref="PredictionModel"/>.</param>
    public void UpdatePredictionModelDescription(Guid predictionModelId, string description)
    {
      var predictionModel = ContextExceptionHandling.CatchKnownExceptions(() => _context.PredictionModels.FirstOrDefault(x => x.Id == predictionModelId));
      // Nothing is written when the model is missing or the description is unchanged under ordinal
      // comparison.
      if (predictionModel == null || string.Equals(description, predictionModel.Description, StringComparison.Ordinal))
      {
        return;
      }

      predictionModel.Description = description;

      Save();
    }

    /// <summary>
    /// Updates the comment of a prediction model version.
    /// </summary>
    /// <param name="predictionModelId">The id of the prediction model version.</param>
    /// <param name="version">The version of the prediction model.</param>
    /// <param name="comment">The new comment of the <see cref="PredictionModelVersion"/>.</param>
    public void UpdatePredictionModelVersionComment(Guid predictionModelId, int version, string comment)
    {
      var predictionModelVersion = ContextExceptionHandling.CatchKnownExceptions(() => _context.PredictionModelVersions.FirstOrDefault(x => x.PredictionModelId == predictionModelId && x.Version == version));
      // Nothing is written when the version is missing or the comment is unchanged under ordinal
      // comparison.
      if (predictionModelVersion == null || string.Equals(comment, predictionModelVersion.Comment, StringComparison.Ordinal))
      {
        return;
      }

      predictionModelVersion.Comment = comment;

      Save();
    }

    /// <summary>
    /// Sets the read-only value to the opposite value.
    /// </summary>
    /// <param name="predictionModelId">The id of the <see cref="PredictionModel"/>.</param>
    public void ToggleReadOnly(Guid predictionModelId)
    {
      var predictionModel = ContextExceptionHandling.CatchKnownExceptions(() => _context.PredictionModels.FirstOrDefault(x => x.Id == predictionModelId));
      if (predictionModel == null)
      {
        return;
      }

      // The flip is based on the value loaded here, so two callers toggling at the same time can
      // cancel each other out.
      predictionModel.IsReadOnly = !predictionModel.IsReadOnly;

      Save();
    }

    /// <summary>
    /// This holds the model and its first and latest versions, so the sorting and the final
    /// projection share one subquery shape.
    /// </summary>
    private class PredictionModelWithVersions
    {
      public PredictionModel PredictionModel { get; set; }
      public PredictionModelVersion FirstVersion { get; set; }
      public PredictionModelVersion LatestVersion { get; set; }
    }
  }
}
