/*
 * Declares export options for image position, image size, sort order by channel or cycle, and
 * which table columns to export; first members are the defaults.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.EvaluationExport
{
  public enum ExportImagePositionDal
  {
    OneRow, MultipleRows, TableColumn
  }

  public enum ExportImageSizeDal
  {
    Small, Medium, Large
  }

  public enum ExportSortByChannelCycleDal
  {
    SortByChannel, SortByCycle
  }

  public enum ExportTableColumnOptionDal
  {
    All, CurrentlyDisplayed
  }
}
