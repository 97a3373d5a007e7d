/*
 * Pairs a run with the save service used for it. A null save service throws ArgumentNullException,
 * while the run may be null.
 */
using System;
using Solrato.Platform20.Common.Services;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.DAL.Data.Service
{
    public sealed class RunContext
    {
        public RunContext(Run run, ISaveService saveService)
        {
            Run = run;
            SaveService = saveService ?? throw new ArgumentNullException(nameof(saveService));
        }

        public Run Run { get; }

        public ISaveService SaveService { get; }
    }
}
