/*
 * Holds a title and text pair for a details display, with a run state that is RunState.None when
 * the two-argument constructor is used.
 */
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Common.ActionHistory.ViewModels
{
    public class DetailsViewModel
    {
        public string Title { get; set; }
        public string Text { get; set; }
        public RunState State { get; set; }

        public DetailsViewModel(string title, string text)
        {
            Title = title;
            Text = text;
            State = RunState.None;
        }

        public DetailsViewModel(string title, string text, RunState state)
        {
            Title = title;
            Text = text;
            State = state;
        }
    }
}
