/*
 * Chart boundary that raises property-change notifications and carries a settable ruler
 * identifier.
 */
#region usings


#endregion

namespace Solrato.Platform20.Common.JalviRo.Api
{
  using System.ComponentModel;
  using System.Runtime.CompilerServices;

  public interface IChartRuler : IChartBoundary, INotifyPropertyChanged
  {
    string ChartRulerId { get; set; }
  }
}
