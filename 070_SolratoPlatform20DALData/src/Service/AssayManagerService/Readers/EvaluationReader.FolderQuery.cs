/*
 * Builds an unexecuted query for the evaluations in one folder. In service mode every evaluation
 * in the folder is kept; otherwise evaluations requiring service mode are dropped, and GxpOnly or
 * NormalOnly further narrows them by IsGxpMode.
 */
using System;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.DAL.Data.Service.AssayManagerService.Readers
{
    /// <summary>
    /// Reader class for Evaluation
    /// </summary>
    public partial class EvaluationReader
    {
        private IQueryable<Evaluation> EvaluationsInFolderQuery(Guid selectedFolderId, bool isServiceMode,
            GxPItemsModeDal gxPItemsMode)
        {
            IQueryable<Evaluation> evaluationsInFolder;

            if (isServiceMode)
            {
                evaluationsInFolder = Context
                    .Evaluations
                    .Where(e => e.Folder.FolderId == selectedFolderId);
            } 
            else
            {
                evaluationsInFolder = Context
                    .Evaluations
                    .Where(e => e.Folder.FolderId == selectedFolderId && e.IsServiceModeRequired == false);
            }

            // The GxP filter applies only outside service mode, so service mode ignores
            // gxPItemsMode.
            if (isServiceMode == false)
            {
                if (gxPItemsMode == GxPItemsModeDal.GxpOnly ||
                    gxPItemsMode == GxPItemsModeDal.NormalOnly)
                {
                    // GxpOnly keeps rows with IsGxpMode true and NormalOnly keeps false; any other
                    // mode leaves GxP unfiltered.
                    evaluationsInFolder =
                        evaluationsInFolder.Where(r => gxPItemsMode == GxPItemsModeDal.GxpOnly
                            ? r.IsGxpMode : r.IsGxpMode == false);
                }
            }

            // Returned as IQueryable, so callers can add filters before it runs against Context.
            return evaluationsInFolder;
        }
    }
}
