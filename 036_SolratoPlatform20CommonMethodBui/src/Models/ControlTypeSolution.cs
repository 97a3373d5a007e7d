/*
 * Holds a solution name together with its injection control type and a GxP lock flag, all set by
 * the constructor and left writable.
 */
namespace Solrato.Platform20.Common.MethodBuilderModel.Models
{
    public class ControlTypeSolution
    {
        public ControlTypeSolution(
            bool gxpLocked,
            string solution,
            MethodRunInjectionControlType controlType)
        {
            this.GxPLocked = gxpLocked;
            this.Solution = solution;
            this.ControlType = controlType;
        }

        public string Solution { get; set; }
        public bool GxPLocked { get; set; }
        public MethodRunInjectionControlType ControlType { get; set; }
    }
}
