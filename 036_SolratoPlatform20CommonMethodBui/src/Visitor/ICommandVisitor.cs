/*
 * Visitor over command types, with one overload per concrete command type plus a BaseCommand
 * fallback, each receiving caller data of type TData. C# selects the overload from the argument's
 * static type at the call site. A call with a BaseCommand-typed argument therefore reaches the
 * fallback unless the command dispatches to its own overload.
 */
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Commands;

namespace Solrato.Platform20.Common.MethodBuilderModel.Visitor
{
    public interface ICommandVisitor<TData>
    {
        void Visit(BaseCommand command, TData data);
        void Visit(AbaCommand command, TData data);
        void Visit(AnalyteCommand command, TData data);
        void Visit(CaptureCommand command, TData data);
        void Visit(CarryOverCommand command, TData data);
        void Visit(DualCommand command, TData data);
        void Visit(EnhancementCommand command, TData data);
        void Visit(GeneralCommand command, TData data);
        void Visit(RegenerationCommand command, TData data);
        void Visit(SingleCycleKineticsCommand command, TData data);
        void Visit(SolventCorrectionClassicCommand command, TData data);
        void Visit(WaitCommand command, TData data);
        void Visit(WashCommand command, TData data);
    }
}
