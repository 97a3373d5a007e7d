/*
 * Image item pairing a name-map image with a list of short and full antibody names; the list
 * starts empty so pairs can be appended without a null check. Nothing here keeps short names
 * unique.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.Evaluation.ReportDataExport.DataTransferObjects
{
   public class ReportImageItemAntibodyNameMap : ReportImageItemBase
   {
      #region Constructors

      public ReportImageItemAntibodyNameMap()
      {
         AntibodyShortAndFullNames = new List<AntibodyShortAndFullName>();
      }

      #endregion

      #region Properties

      public ReportImage AntibodyNameMapImage { get; set; }

      public List<AntibodyShortAndFullName> AntibodyShortAndFullNames { get; set; }

      #endregion
   }

   public class AntibodyShortAndFullName
   {
      public string ShortName { get; set; }

      public string FullName { get; set; }
   }
}
