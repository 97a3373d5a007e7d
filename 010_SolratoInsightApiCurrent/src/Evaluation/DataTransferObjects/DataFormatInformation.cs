/*
 * Header data for an export: format version, name and version of the producing software, creation
 * time as text, and a unique export id.
 */
using System;

namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects
{
  public class DataFormatInformation
  {
    public int DataFormatVersion { get; set; }
    public string CreatedBySoftwareName { get; set; }
    public string CreatedBySoftwareVersion { get; set; }
    public string CreatedDateTime { get; set; }
    public Guid ExportUniqueId { get; set; }
  }
}
