/*
 * Keeps the root folders of a folder hierarchy, chosen from a flat list by having no parent and
 * sorted by name, along with the currently selected folder. It can flatten the whole tree again in
 * depth-first order, with each folder before its children.
 */
#region

using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Interfaces;

#endregion

namespace Solrato.Platform20.Common.AssayManagement.Models
{
	public class FolderTreeModel : IFolderTreeModel
	{
		private List<IFolder> _rootFolders;

		public List<IFolder> RootFolders
		{
			get { return _rootFolders; }
		}

		public IFolder SelectedFolder { get; set; }

		public void GenerateRootFolder(List<IFolder> foldersFlatList)
		{
			// Each call replaces the root list; RootFolders stays null until this runs, and
			// reading GetFoldersInFlatList before then fails on the foreach.
			_rootFolders = new List<IFolder>();
			foreach (IFolder rootFolder in foldersFlatList.Where(f => f.ParentFolder == null).OrderBy(f => f.Name))
			{
				RootFolders.Add(rootFolder);
			}
		}


		public List<IFolder> GetFoldersInFlatList
		{
			get
			{
				var result = new List<IFolder>();
				foreach (IFolder folder in RootFolders)
				{
					// Children follow the order of ChildFolders here; only the roots were sorted
					// by name.
					result.AddRange(GetRootTreeFlattened(folder));
				}
				return result;
			}
		}

		/// <summary>
		///     Enumerates into the root and any child folders.
		/// </summary>
		/// <param name="node"></param>
		/// <returns></returns>
		private IEnumerable<IFolder> GetRootTreeFlattened(IFolder node)
		{
			// A null node is yielded once and ends that branch.
			yield return node;
			if (node == null) yield break;
			foreach (IFolder child in node.ChildFolders)
			{
				foreach (IFolder nested in GetRootTreeFlattened(child))
				{
					yield return nested;
				}
			}
		}
	}
}
