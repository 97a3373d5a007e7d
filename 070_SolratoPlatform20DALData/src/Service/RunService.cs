/*
 * Reads, creates and saves run-related entities (runs, run types, detector reads, chips, folders,
 * users, versions, instruments) through one DatabaseContext held for the life of the service. Each
 * query or add is passed as a delegate to ContextExceptionHandling.CatchKnownExceptions. Add calls
 * and the run-type lookup only stage entities in the context, and nothing reaches the database
 * until Save calls SaveChanges; HasChanges reports whether anything is pending. Dispose releases
 * the context whichever constructor supplied it. Defining CODE_ANALYSIS keeps the SuppressMessage
 * attributes below in the compiled assembly, since that attribute is conditional on this symbol.
 */
#define CODE_ANALYSIS

namespace Solrato.Platform20.DAL.Data.Service
{
    using System;
    using System.Collections.Generic;
    using System.Data.Entity;
    using System.Linq;
    using Solrato.Platform20.DAL.Data;
    using Solrato.Platform20.DAL.Entity.Models;
    using System.Diagnostics.CodeAnalysis;

    public class RunService : IRunService, IDisposable
    {
        #region Constructors

        /// <summary>
        /// Constructs a new service with its own context
        /// </summary>
        /// <param name="connectionString">Connection string of the database to be used by the service</param>
        public RunService(string connectionString)
        {
            this._context = new DatabaseContext(connectionString);
        }

        /// <summary>
        /// The service takes ownership of the given context: Dispose disposes it too, so the caller
        /// should not use it after disposing the service.
        /// </summary>
        public RunService(DatabaseContext context)
        {
            this._context = context;
        }

        #endregion

        #region Methods - IDisposable

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// With disposing false (the finalizer path) nothing is touched, because the managed
        /// context must not be used there; clearing the field makes a second Dispose a no-op.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposing)
                return;

            if (this._context == null)
                return;

            this._context.Dispose();
            this._context = null;
        }
        #endregion

        #region Fields


        private DatabaseContext _context;

        #endregion

        #region Properties
        /// <summary>
        /// Returns true if the entity is EntityState.Added in the context
        /// </summary>
        /// <param name="entity">Entity to check state</param>
        /// <returns>true if EntityState.Added</returns>
        public bool IsInAddedState(object entity)
        {
            return ContextExceptionHandling
                .CatchKnownExceptions(
                    delegate
                    {
                        // An entity the context does not track reports Detached, so this is false
                        // for it rather than failing.
                        return this._context.Entry(entity).State == System.Data.Entity.EntityState.Added;
                    });
        }
        #endregion

        public Run GetRun(Guid runId)
        {
            return ContextExceptionHandling
                .CatchKnownExceptions(
                    delegate
                    {
                        // Include loads the RunType navigation in the same query; the result is
                        // null when no run has this id.
                        return _context.Runs
                            .Where(r => r.RunId == runId)
                            .Include(x => x.RunType)
                            .FirstOrDefault();
                    });
        }

        /// <summary>
        /// Gets/Adds an entity for the given parameter types
        /// </summary>
        /// <param name="runType">The run type enumeration</param>
        /// <param name="subtype">The run type subtype</param>
        /// <param name="serviceModeRequired">Whether the run service mode is required or should always be false</param>
        /// <param name="description">For tool driver run types this the description to be used when storing it</param>
        /// <returns>The matching Solrato.Platform20.DAL.Entity.Models.RunType</returns>
        public RunType GetRunType(RunTypeEnumeration runType, string subtype, bool serviceModeRequired, string description)
        {
            // The member name is what the Application column is matched against, so renaming an
            // enum member stops existing rows from matching.
            string enumAsString = Enum.GetName(typeof(RunTypeEnumeration), runType);
            RunType retVal = null;
            // RunTypeEnumeration.ToolDriver is a special case, its subtype and description are stored with it
            if (runType == RunTypeEnumeration.ToolDriver)
            {
                retVal = ContextExceptionHandling
                    .CatchKnownExceptions(
                        delegate
                        {
                            // Tool driver run types are keyed by application, subtype and service
                            // mode, so two different subtypes give two separate run type rows.
                            return _context.RunTypes
                                .FirstOrDefault(r => r.Application == enumAsString && r.TypeOfRun == subtype && r.ServiceModeRequired == serviceModeRequired);
                        });

                if (retVal != null)
                {
                    // The tracked entity is updated in place and saved on the next Save; a null
                    // description is stored as "". For example, a stored null with a null argument
                    // compares "" with null, which is unequal, so the row is set to "" and becomes
                    // a pending change.
                    if ((retVal.Description ?? "").Equals(description) == false)
                        retVal.Description = description ?? "";

                    return retVal;
                }
            }
            else
            {
                retVal = ContextExceptionHandling
                    .CatchKnownExceptions(
                        delegate
                        {
                            // Every other run type is stored with an empty subtype, so the subtype
                            // and description arguments are ignored for them.
                            return _context.RunTypes
                                .FirstOrDefault(r => r.Application == enumAsString && r.TypeOfRun == "" && r.ServiceModeRequired == serviceModeRequired);
                        });

                if (retVal != null)
                    return retVal;
            }

            // The description is taken as passed here, so a null tool driver description stays
            // null on a new row, unlike the update path above.
            RunType retValue = new RunType()
            {
                RunTypeId = SequentialGuidGenerator.NewSequentialGuid(),
                ApplicationType = runType,
                TypeOfRun = runType == RunTypeEnumeration.ToolDriver ? subtype : "",
                ServiceModeRequired = serviceModeRequired,
                Description = runType == RunTypeEnumeration.ToolDriver ? description : "",
            };

            // The lookups above query the database, which does not return entities still in the
            // Added state, so this new run type is only found by later calls after Save.
            this.Add(retValue);

            return retValue;
        }

        /// <summary>
        /// Any template type not listed, including new enum values, maps to ToolDriver.
        /// </summary>
        public static RunTypeEnumeration GetRunTypeEnumeration(MethodTemplateType methodTemplateType)
        {
            switch (methodTemplateType)
            {
                case MethodTemplateType.Mdl:
                    return RunTypeEnumeration.Mdl;
                case MethodTemplateType.Immobilization:
                    return RunTypeEnumeration.Immobilization;
                // MethodRun is the one template whose run type has a different name,
                // MethodBuilder.
                case MethodTemplateType.MethodRun:
                    return RunTypeEnumeration.MethodBuilder;
                case MethodTemplateType.Tool:
                    return RunTypeEnumeration.ToolDriver;
                case MethodTemplateType.Griffin:
                    return RunTypeEnumeration.Griffin;
                default:
                    return RunTypeEnumeration.ToolDriver;
            }
        }

        /// <summary>
        /// Add a run type to the context
        /// </summary>	
        public void Add(RunType item)
        {
            // The value returned by DbSet.Add is dropped; the entity is only staged until Save.
            ContextExceptionHandling
              .CatchKnownExceptions(
                  delegate
                  {
                      return this._context.RunTypes.Add(item);
                  });
        }

        /// <summary>
        /// Add a run to the context
        /// </summary>	
        public void Add(Run item)
        {
            ContextExceptionHandling
              .CatchKnownExceptions(
                  delegate
                  {
                      return this._context.Runs.Add(item);
                  });
        }

        /// <summary>
        /// Add a detetectorread to the context
        /// </summary>	
        public void Add(DetectorRead item)
        {
            ContextExceptionHandling
              .CatchKnownExceptions(
                  delegate
                  {
                      return this._context.DetectorReads.Add(item);
                  });
        }

        public List<Axistype> FetchAllAxisType()
        {
            return ContextExceptionHandling
               .CatchKnownExceptions(
                   delegate
                   {
                       // Loads the whole table into memory on every call.
                       return _context.AxisTypes.ToList();
                   });
        }


        /// <summary>
        /// returns the published version for the publishedVersionId and version number
        /// </summary>
        public PublishedVersion GetRunService(Guid publishedVersionId, int publishedVersionNumber)
        {
            return ContextExceptionHandling
                .CatchKnownExceptions(
                    delegate
                    {
                        // Find takes the composite key in key order and returns an entity already
                        // tracked by the context, including an added one, before going to the
                        // database.
                        return _context.PublishedVersions.Find(publishedVersionId, publishedVersionNumber);
                    });
        }

        public Folder GetFolder(Guid folderId)
        {
            return ContextExceptionHandling
                .CatchKnownExceptions(
                    delegate
                    {
                        return _context.Folders.Find(folderId);
                    });
        }

        public SolratoUser GetUser(Guid userId)
        {
            return ContextExceptionHandling
                .CatchKnownExceptions(
                    delegate
                    {
                        return _context.SolratoUsers.Find(userId);
                    });
        }

        public Solrato.Platform20.DAL.Entity.Models.Version GetVersion(Guid versionId)
        {
            return ContextExceptionHandling
                .CatchKnownExceptions(
                    delegate
                    {
                        return _context.Versions.Find(versionId);
                    });
        }

        public Instrument GetInstrument(int instrumentId, short version)
        {
            return ContextExceptionHandling
                .CatchKnownExceptions(
                    delegate
                    {
                        // Key order is instrument id, then version.
                        return _context.Instruments.Find(instrumentId, version);
                    });
        }

        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "chipSpots", Justification = "Required to be in context")]
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "spots", Justification = "Required to be in context")]
        public Chip GetLatestChipChipSpotsAndSpots(Guid chipId)
        {
            // Despite their names, chipSpots holds Spot entities and spots holds ChipSpot
            // entities; neither list is used afterwards. Loading them into the same context lets
            // relationship fixup fill in the ChipSpots and their Spots on the chip returned below.
            // The filter is by ChipId only, so spots of every version of the chip are loaded, not
            // just the latest.
            var chipSpots = ContextExceptionHandling
                .CatchKnownExceptions(
                delegate
                {
                    return
                        _context.Spots
                            .Where(x => x.ChipSpots.Any(y => y.Chip.ChipId == chipId))
                            .ToList();
                });
            
            var spots = ContextExceptionHandling
                .CatchKnownExceptions(
                delegate
                {
                    return
                        _context.ChipSpots
                            .Where(x => x.Chip.ChipId == chipId)
                            .ToList();
                });
               
            var chip =
                 ContextExceptionHandling
                     .CatchKnownExceptions(
                         delegate
                         {
                             // The highest ChipVersion wins; null when the chip id is unknown.
                             return
                                 _context.Chips
                                     .Where(x => x.ChipId == chipId)
                                     .OrderByDescending(g => g.ChipVersion)
                        .FirstOrDefault();
                         });

            return chip;
        }

        public PagedList<Chip> GetPagedChips(int skip, int take, int? numberOfSpots)
        {
            IOrderedQueryable<Chip> chipsQuery;

            if (!numberOfSpots.HasValue)
            {
                // Keeps only the latest version of each chip, drops any that an instrument
                // references, and orders by most recent use. For example, a chip with versions 1
                // and 2 contributes only version 2, and is left out entirely if an instrument
                // points at version 2.
                chipsQuery = ContextExceptionHandling
                    .CatchKnownExceptions(
                    delegate
                    {
                        return
                        _context.Chips
                            .GroupBy(g => g.ChipId)
                                .SelectMany(g =>
                                    g.Where(r => r.ChipVersion == g.Max(y => y.ChipVersion))
                                    )
                                .Where(r => !_context.Instruments.Any(y => y.Chip == r))
                        .OrderByDescending(t => t.LastUseDate);
                    });
            }
            else
            {
                // Same as above, but also requires exactly numberOfSpots chip spots on the latest
                // version.
                chipsQuery = ContextExceptionHandling
                    .CatchKnownExceptions(
                    delegate
                    {
                        return
                        _context.Chips
                            .GroupBy(g => g.ChipId)
                                .SelectMany(g =>
                                    g.Where(r => r.ChipVersion == g.Max(y => y.ChipVersion))
                                    )
                                .Where(r => !_context.Instruments.Any(y => y.Chip == r)
                                              && r.ChipSpots.Count == numberOfSpots.Value)
                        .OrderByDescending(t => t.LastUseDate);
                    });
            }

            // The delegates above only build the query, so the database is hit here and in ToList,
            // outside CatchKnownExceptions. TotalCount counts all matches before paging: with 45
            // matches, skip 40 and take 10 return 5 chips and TotalCount 45.
            int totalCount = chipsQuery.Count();

            List<Chip> chips = chipsQuery.Skip(skip)
                .Take(take)
                .ToList();

            PagedList<Chip> retVal = new PagedList<Chip>()
            {
                TotalCount = totalCount
            };

            // The count and the page come from two separate queries, so rows changed between them
            // can make TotalCount and the page disagree.
            retVal.Entities.AddRange(chips);

            return retVal;
        }

        public Ifc GetIfc(Guid ifcId)
        {
            return ContextExceptionHandling
                .CatchKnownExceptions(
                    delegate
                    {
                        return _context.Ifcs.Find(ifcId);
                    });
        }

        /// <summary>
        /// This hides the ChangeTracker on the context from classes using the service
        /// </summary>
        /// <returns>true if there are any modified entities</returns>
        public bool HasChanges()
        {
            return ContextExceptionHandling
              .CatchKnownExceptions(
                  delegate
                  {
                      // Lets callers check for unsaved adds or edits, such as a run type
                      // description update, without reaching the ChangeTracker.
                      return this._context.ChangeTracker.HasChanges();
                  });
        }

        
        public void Save()
        {
            try
            {
                // Every staged add and in-place change in the context is written in this one
                // SaveChanges call.
                ContextExceptionHandling
                    .CatchKnownExceptions(
                        delegate
                        {                            
                          return _context.SaveChanges();
                        });
            }
            catch (SystemException ex)
            {
                // Any SystemException that leaves CatchKnownExceptions is wrapped in a
                // DatabaseException with the same message, keeping the original as the inner
                // exception; other exception types pass through unchanged.
                throw new DatabaseException(ex.Message, ex);
            }
        }

        public string GetFolderPath(Guid folderId)
        {
            Folder folder = ContextExceptionHandling
                    .CatchKnownExceptions(
                        delegate
                        {
                            // Include loads only the immediate parent folder in this query.
                            return _context.Folders
                                .Where(f => f.FolderId == folderId)
                                .Include(f => f.NormalParentFolder)
                                .FirstOrDefault();
                        });
                    
            if (folder != null)
                return GetFolderPath(folder);
            
            // An unknown folder id yields an empty path rather than null.
            return string.Empty;
        }

        /// <summary>
        /// Builds the path by recursion, with the folder whose ParentFolder is null as the root and
        /// a backslash between names. For example, Root containing Methods containing Assay gives
        /// "Root\Methods\Assay". Each step reads NormalParentFolder, so every ancestor must be
        /// reachable through that navigation.
        /// </summary>
        private static string GetFolderPath(Folder folder)
        {
            return folder.ParentFolder == null ?
                folder.Name :
                GetFolderPath(folder.NormalParentFolder)
                + @"\"
                + folder.Name;
        }
    }
}
