/*
 * Lets an add dialog cancel or save a new published procedure and reach its data service.
 */
using Solrato.Platform20.DAL.Data.Service;

namespace Solrato.Platform20.Common.GxP.ViewModels
{
    public interface IAddPublishedProcedureViewModel
    {
        void CancelAdd();
        void SaveAdd();
        PublishedProcedureService PublishedProcedureService { get; }
    }
}
