/*
 * Requests to revise or withdraw a published procedure, used by PublishedProcedureViewModel's
 * commands.
 */
namespace Solrato.Platform20.Common.GxP.ViewModels
{
    public interface IEditPublishedProcedureViewModel
    {
        void EditPublishedProcedure();
        void WithdrawPublishedProcedure();
    }
}
