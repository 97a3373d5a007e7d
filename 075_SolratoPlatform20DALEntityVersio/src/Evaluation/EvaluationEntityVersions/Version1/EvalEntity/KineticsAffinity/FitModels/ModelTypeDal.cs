/*
 * Model types coded 0 to 3, with Expression at 0 as the default.
 */
using System;
using System.Data.Entity;
using System.Data.Entity.ModelConfiguration.Conventions;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.KineticsAffinity.FitModels
{
    public enum ModelTypeDal
    {
        Expression = 0,
        DLL = 1,
        ODE = 2,
        RIODE = 3,
    }
}
