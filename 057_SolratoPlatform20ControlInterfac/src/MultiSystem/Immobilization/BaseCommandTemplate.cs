namespace Solrato.Platform20.Control.Interfaces.MultiSystem.Immobilization
{
    /// <summary>
    /// Defines immobilization assay command templates.
    /// </summary>
    public abstract class BaseCommandTemplate
    {
        /// <summary>
        /// Gets the command name.
        /// </summary>
        /// <value>The command name.</value>
        public string Name { get; }

        /// <summary>
        /// Gets the run order.
        /// </summary>
        /// <value>The run order.</value>
        public int RunOrder { get; }

        /// <summary>
        /// Gets the solution.
        /// </summary>
        /// <value>The solution.</value>
        public string Solution { get; }

        /// <summary>
        /// Gets the comment.
        /// </summary>
        /// <value>The comment.</value>
        public string Comment { get; }

        /// <summary>The constructor</summary>
        /// <param name="name">Command name.</param>
        /// <param name="runOrder">The order that the command will run.</param>
        /// <param name="solution">The solution.</param>
        /// <param name="comment">The comment.</param>
        protected BaseCommandTemplate(string name, int runOrder, string solution, string comment)
        {
            // Values are stored unchecked. Run order is not enforced to be unique or positive.
            Name = name;
            RunOrder = runOrder;
            Solution = solution;
            Comment = comment;
        }
    }
}
