/*
 * Builds the search filters for MethodTemplate records in the same way, reading name, description,
 * modifier, folder and date directly from the template. The filters are set once in the
 * constructor and exposed read-only.
 */
using System;
using Solrato.Platform20.DAL.Entity.Interfaces;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.DAL.Data.Service.Predicate
{
  public class RunMethodSearchCriteria
  {
    public MultiFilterCriteria<MethodTemplate, String> NameCriteria { get; }
    public MultiFilterCriteria<MethodTemplate, String> DescriptionCriteria { get; }
    public BooleanFilterCriteria<MethodTemplate> ServiceModeCriteria { get; }
    public MultiFilterCriteria<MethodTemplate, Guid> UserCriteria { get; }
    public SingleDataPointFilterCriteria<MethodTemplate, DoubleDate> DateCriteria { get; }
    public MultiFilterCriteria<MethodTemplate, IFolder> FolderCriteria { get; }

    public RunMethodSearchCriteria()
    {
      NameCriteria = new MultiFilterCriteria<MethodTemplate, string>((r, s) => r.Name.Contains(s), false);
      DescriptionCriteria = new MultiFilterCriteria<MethodTemplate, string>((r, s) => r.Description.Contains(s), false);
      // The flag is negated, so a template passes only when viewing it does not require service
      // mode.
      ServiceModeCriteria = new BooleanFilterCriteria<MethodTemplate>(true, r => !r.IsServiceModeRequiredToView);
      // Matches the user who last modified the template, by exact Guid equality.
      UserCriteria = new MultiFilterCriteria<MethodTemplate, Guid>((r, id) => r.SolratoUserModifiedBy.UserId == id, true);
      // Folders are compared by FolderId rather than as IFolder objects.
      FolderCriteria = new MultiFilterCriteria<MethodTemplate, IFolder>((r, folder) => r.Folder.FolderId == folder.FolderId, true);
      // From and To are cut to their date part, and the whole To day is included.
      DateCriteria = new SingleDataPointFilterCriteria<MethodTemplate, DoubleDate>((r, date) => date.From.Date <= r.ModifiedDate && r.ModifiedDate < date.To.Date.AddDays(1), true);
    }
  }
}
