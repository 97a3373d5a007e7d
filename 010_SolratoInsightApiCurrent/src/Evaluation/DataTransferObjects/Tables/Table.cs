/*
 * A named table whose constructor always creates an empty grid, so Grid is non-null right after
 * construction.
 */
using System.Runtime.Serialization;

namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Tables
{
  [DataContract]
  public class Table
  {
    public Table(string name)
    {
      this.Name = name;
      Grid = new TableGrid();
    }

    [DataMember]
    public string Name { get; set; }

    [DataMember]
    public TableGrid Grid { get; set; }
  }
}
