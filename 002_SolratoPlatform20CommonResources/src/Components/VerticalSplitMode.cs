/*
 * Holds two flags, fixed at construction, for whether the left and right panes show.
 */
namespace Solrato.Platform20.Common.Resources.Components
{
	public class VerticalSplitMode
	{
		#region Properties

		public bool ShowLeft
		{
			get;
			private set;
		}

		public bool ShowRight
		{
			get;
			private set;
		}

		/// <summary>
		/// True only when both flags are true.
		/// </summary>
		public bool ShowBoth
		{
			get
			{
				return ShowLeft && ShowRight;
			}
		}

		#endregion

		#region Construction

		public VerticalSplitMode(bool showLeft, bool showRight)
		{
			ShowLeft = showLeft;
			ShowRight = showRight;
		}

		#endregion
	}
}
