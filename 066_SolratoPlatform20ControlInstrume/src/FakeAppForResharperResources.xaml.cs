using System.Windows;

namespace Solrato.Platform20.Control.Instruments.Series8
{
  public partial class FakeAppForResharperResources : Application
  {
  }
}
