using System.Windows;

namespace Solrato.Platform20.Control.HotelPresentation
{
   public partial class FakeAppForResharperResources : Application
   {
   }
}
