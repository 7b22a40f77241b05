using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Infragistics.Shared;

namespace Infragistics.Win.UltraWinTree
{
	#region UltraTreeNode

	/// <summary>
	/// A node of the tree; its changes are handed up to its collection.
	/// </summary>
	public class UltraTreeNode : SubObjectBase
	{
		private string key;
		private string text;
		private TreeNodesCollection nodes;
		private bool expanded;
		private bool selected;
		internal TreeNodesCollection parentCollection;

		internal UltraTreeNode( string key, string text )
		{
			this.key = key;
			this.text = text;
		}

		/// <summary>
		/// The node's key.
		/// </summary>
		public string Key
		{
			get { return this.key; }
		}

		/// <summary>
		/// The text the node shows; a change re-sorts the node's collection.
		/// </summary>
		public string Text
		{
			get { return this.text; }
			set
			{
				if ( value != this.text )
				{
					this.text = value;
					this.NotifyPropChange( PropertyIds.Text );
				}
			}
		}

		/// <summary>
		/// The node's child nodes.
		/// </summary>
		public TreeNodesCollection Nodes
		{
			get
			{
				if ( null == this.nodes )
				{
					this.nodes = new TreeNodesCollection( null, this );
					this.nodes.SubObjectPropChanged += this.OnNodesPropChanged;
				}

				return this.nodes;
			}
		}

		private void OnNodesPropChanged( PropChangeInfo propChange )
		{
			this.NotifyPropChange( PropertyIds.Nodes, propChange );
		}

		/// <summary>
		/// Whether the node has child nodes.
		/// </summary>
		public bool HasNodes
		{
			get { return null != this.nodes && this.nodes.Count > 0; }
		}

		/// <summary>
		/// The depth of the node: 0 for a root node.
		/// </summary>
		public int Level
		{
			get { return this.parentCollection == null ? 0 : this.parentCollection.Level; }
		}

		/// <summary>
		/// The node that holds this one, or null for a root node.
		/// </summary>
		public UltraTreeNode Parent
		{
			get { return this.parentCollection == null ? null : this.parentCollection.ParentNode; }
		}

		/// <summary>
		/// Whether the node's children are shown.
		/// </summary>
		public bool Expanded
		{
			get { return this.expanded; }
			set
			{
				if ( value != this.expanded )
				{
					this.expanded = value;
					this.NotifyPropChange( PropertyIds.IsExpanded );
				}
			}
		}

		/// <summary>
		/// Whether the node is selected.
		/// </summary>
		public bool Selected
		{
			get { return this.selected; }
			set
			{
				if ( value != this.selected )
				{
					this.selected = value;

					if ( this.Control != null )
						this.Control.Invalidate();
				}
			}
		}

		internal UltraTree Control
		{
			get { return this.parentCollection == null ? null : this.parentCollection.Control; }
		}
	}

	#endregion // UltraTreeNode

	#region TreeNodesCollection

	/// <summary>
	/// The nodes of the tree, or the child nodes of a node, in their sorted order.
	/// </summary>
	public class TreeNodesCollection : SubObjectBase
	{
		private UltraTree tree;
		private UltraTreeNode parentNode;
		private List<UltraTreeNode> list = new List<UltraTreeNode>();
		private Override overrideObj;
		private int sortVersion = int.MinValue;

		internal TreeNodesCollection( UltraTree tree, UltraTreeNode parentNode )
		{
			this.tree = tree;
			this.parentNode = parentNode;
		}

		/// <summary>
		/// The tree the collection belongs to.
		/// </summary>
		public UltraTree Control
		{
			get { return this.parentNode == null ? this.tree : this.parentNode.Control; }
		}

		internal UltraTreeNode ParentNode
		{
			get { return this.parentNode; }
		}

		internal int Level
		{
			get { return this.parentNode == null ? 0 : this.parentNode.Level + 1; }
		}

		/// <summary>
		/// The number of nodes.
		/// </summary>
		public int Count
		{
			get { return this.list.Count; }
		}

		/// <summary>
		/// The node at <paramref name="index"/>; the collection is sorted first when the tree's sort changed.
		/// </summary>
		public UltraTreeNode this[ int index ]
		{
			get
			{
				UltraTree tree = this.Control;

				if ( tree != null && this.sortVersion != tree.sortVersion )
					this.ApplySort();

				return this.list[ index ];
			}
		}

		/// <summary>
		/// Adds a node with the key <paramref name="key"/> and the text <paramref name="text"/>.
		/// </summary>
		public UltraTreeNode Add( string key, string text )
		{
			UltraTreeNode node = new UltraTreeNode( key, text );
			node.parentCollection = this;
			node.SubObjectPropChanged += this.OnChildPropChanged;
			this.list.Add( node );
			this.NotifyChange( PropertyIds.Nodes, null );
			return node;
		}

		/// <summary>
		/// Removes <paramref name="node"/> and its child nodes.
		/// </summary>
		public void Remove( UltraTreeNode node )
		{
			UltraTree tree = this.Control;

			for ( UltraTreeNode active = tree == null ? null : tree.ActiveNode; active != null; active = active.Parent )
			{
				if ( active == node )
					tree.ActiveNode = null;
			}

			if ( this.list.Remove( node ) )
			{
				node.SubObjectPropChanged -= this.OnChildPropChanged;
				node.parentCollection = null;
				this.NotifyChange( PropertyIds.Nodes, null );
			}
		}

		/// <summary>
		/// The sort settings of this collection, looked at before the level's and the tree's.
		/// </summary>
		public Override Override
		{
			get
			{
				if ( null == this.overrideObj )
				{
					this.overrideObj = new Override();
					this.overrideObj.SubObjectPropChanged += this.OnChildPropChanged;
				}

				return this.overrideObj;
			}
		}

		private void OnChildPropChanged( PropChangeInfo propChange )
		{
			this.NotifyChange( propChange.Source == this.overrideObj ? PropertyIds.Override : PropertyIds.Nodes, propChange );
		}

		private void NotifyChange( PropertyIds propId, PropChangeInfo trigger )
		{
			UltraTree tree = this.Control;

			if ( tree != null )
				tree.VisibleNodesManager.IsDirty = true;

			this.NotifyPropChange( propId, trigger );
		}

		// The collection's override, then its level's, then the tree's.
		private IEnumerable<Override> Overrides
		{
			get
			{
				UltraTree tree = this.Control;

				if ( this.overrideObj != null )
					yield return this.overrideObj;

				if ( tree != null )
				{
					yield return tree.NodeLevelOverrides[ this.Level ];
					yield return tree.Override;
				}
			}
		}

		internal SortType SortResolved
		{
			get
			{
				Override resolved = this.Overrides.FirstOrDefault( o => o.Sort != SortType.Default );
				return resolved == null ? SortType.None : resolved.Sort;
			}
		}

		internal void DirtySortVersion()
		{
			this.sortVersion = int.MinValue;
		}

		/// <summary>
		/// Sorts the nodes as SortResolved says, by the first comparer that resolves or else by text;
		/// equal nodes keep their order.
		/// </summary>
		internal void ApplySort()
		{
			UltraTree tree = this.Control;
			SortType sort = this.SortResolved;

			if ( tree != null )
				this.sortVersion = tree.sortVersion;

			if ( sort == SortType.None )
				return;

			Override withComparer = this.Overrides.FirstOrDefault( o => o.SortComparer != null );
			IComparer<UltraTreeNode> comparer = withComparer != null
				? Comparer<UltraTreeNode>.Create( ( x, y ) => withComparer.SortComparer.Compare( x, y ) )
				: Comparer<UltraTreeNode>.Create( ( x, y ) => string.Compare( x.Text, y.Text, StringComparison.CurrentCulture ) );

			this.list = ( sort == SortType.Descending
				? this.list.OrderByDescending( node => node, comparer )
				: this.list.OrderBy( node => node, comparer ) ).ToList();

			if ( tree != null )
				tree.VisibleNodesManager.IsDirty = true;
		}

		// Band nodes come from data binding, which is not built: the display is built again.
		internal void RefreshShowBandNode()
		{
			this.Control.VisibleNodesManager.IsDirty = true;
		}
	}

	#endregion // TreeNodesCollection

	#region Override

	/// <summary>
	/// Sort settings of the tree, of a level or of a collection.
	/// </summary>
	public class Override : SubObjectBase
	{
		private SortType sort = SortType.Default;
		private IComparer sortComparer;

		/// <summary>
		/// How the nodes are sorted; Default looks further.
		/// </summary>
		public SortType Sort
		{
			get { return this.sort; }
			set
			{
				if ( value != this.sort )
				{
					this.sort = value;
					this.NotifyPropChange( PropertyIds.Sort );
				}
			}
		}

		/// <summary>
		/// The comparer given two UltraTreeNodes; null orders by text.
		/// </summary>
		public IComparer SortComparer
		{
			get { return this.sortComparer; }
			set
			{
				if ( value != this.sortComparer )
				{
					this.sortComparer = value;
					this.NotifyPropChange( PropertyIds.SortComparer );
				}
			}
		}
	}

	#endregion // Override

	#region NodeLevelOverridesCollection

	/// <summary>
	/// The Override of each level, created on first use.
	/// </summary>
	public class NodeLevelOverridesCollection : SubObjectBase
	{
		private Dictionary<int, Override> overrides = new Dictionary<int, Override>();

		/// <summary>
		/// The Override of the nodes at <paramref name="level"/>.
		/// </summary>
		public Override this[ int level ]
		{
			get
			{
				Override levelOverride;

				if ( !this.overrides.TryGetValue( level, out levelOverride ) )
				{
					levelOverride = new Override();
					levelOverride.SubObjectPropChanged += this.OnOverridePropChanged;
					this.overrides[ level ] = levelOverride;
				}

				return levelOverride;
			}
		}

		private void OnOverridePropChanged( PropChangeInfo propChange )
		{
			this.NotifyPropChange( PropertyIds.Override, propChange );
		}
	}

	#endregion // NodeLevelOverridesCollection
}
