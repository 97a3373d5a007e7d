/*
 * Reports whether an inject variable is one of the three concentration kinds; every other value,
 * including undefined ones, falls through to false.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.DataModels
{
    public static class InjectVariableTypes
    {
        public static bool IsConcentration(InjectVariableType injectVariable)
        {
            switch (injectVariable)
            {
                case InjectVariableType.Concentration:
                case InjectVariableType.ConcentrationA:
                case InjectVariableType.ConcentrationB:
                    return true;
            }
            return false;
        }
    }
}
