/*
 * Holds a ligand's optional molecular weight and level; NonzeroMw gives 1 when Mw is unset, zero,
 * negative or NaN.
 */
namespace Solrato.Platform20.Control.MethodRun.Simulator
{
    public class SimulatorLigand
    {
        public const double DefaultMw = 150000;
        public const double DefaultLigandLevel = 9000;
        public double? Mw { get; set; }
        public double? LigandLevel { get; set; }
        public double NonzeroMw { get { return !((Mw ?? 1) > 0) ? 1 : (Mw ?? 1); } }
    }
}
