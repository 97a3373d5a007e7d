/*
 * Declares an empty public class that has no members or behavior of its own.
 */
using System.Windows;

namespace Solrato.Platform20.Evaluation.EpitopeBinningPresentation
{
   public class FakeAppForResharperResources
   {

   }
}
