namespace Solrato.Automation.Api.Plugin.Assay
{
   
   using Solrato.Insight.Api.Current.Assay;

   /// <summary>
   /// Defines solrato specific API operations
   /// </summary>
   public interface ISolratoAssayManager
   {
      /// <summary>
      /// A tree shape operation for searching assays with 3.0 shape
      /// </summary>
      IFunctionInvocator<AssaySearchRequest, AssaySearchResponse> SearchAssay { get; }
      
      /// <summary>
      /// A tree shape operation for searching assays with 3.2 shape
      /// </summary>
      IFunctionInvocator<AssayTreeSearchRequest, AssayTreeSearchResponse> SearchAssayTree { get; }
   }
}
