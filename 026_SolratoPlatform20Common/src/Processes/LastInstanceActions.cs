/*
 * Collects actions to run when this process exits, but only if no other process with the entry
 * assembly's file name is still running; the count of at most one includes this process itself.
 * The constructor hooks ProcessExit, so actions added at any time before exit are included.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading.Tasks;

namespace Solrato.Platform20.Common.Processes
{
    public sealed class LastInstanceActions
    {
        private readonly List<Action> _actions = new List<Action>();

        public LastInstanceActions()
        {
            AppDomain.CurrentDomain.ProcessExit += OnExit;
        }

        public void Add(Action action)
        {
            _actions.Add(action);
        }

        private void OnExit(object sender, EventArgs e)
        {
            if (IsLastInstance())
            {
                // Actions run in parallel, so their order is not fixed.
                Parallel.ForEach(_actions, action => { action(); });
            }
        }

        public static bool IsLastInstance()
        {
            return Process.GetProcessesByName(Path.GetFileNameWithoutExtension(Assembly.GetEntryAssembly()?.Location)).Length <= 1;
        }
    }
}
