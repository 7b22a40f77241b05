using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Shared;
using Infragistics.Win.AppStyling;
using Infragistics.Win.UltraWinTree.Design;

namespace Infragistics.Win.UltraWinTree
{
	// The members of UltraTree that UltraTree.cs reads, and the parts that hand on its nodes,
	// keys and settings.
	public partial class UltraTree
	{
		#region Private Members

		/// <summary>
		/// Not read anywhere in this file; the indicator size actually used is
		/// expansionIndicatorSize.
		/// </summary>
		private static readonly Size defaultExpansionIndicatorSize = new Size( 9, 9 );

		private UltraLicense license;
		private bool initializing;
		private bool preventPropChangeNotification;
		private bool hasPainted;
		private UltraTreeUIElement element;
		private UIElementBorderStyle borderStyle = UIElementBorderStyle.Default;
		private AppearanceHolder appearanceHolder;
		private AppearancesCollection appearances;
		private SubObjectPropChangeEventHandler subObjectPropChangeHandler;

		private TreeNodesCollection nodes;
		private Override overrideObj;
		private NodeLevelOverridesCollection nodeLevelOverrides;
		/// <summary>
		/// Incremented by BumpMetricsVersion(true), which is what marks the sort as out of date.
		/// </summary>
		internal int sortVersion;
		private UltraTreeNode activeNode;
		private UltraTreeNode topNode;
		/// <summary>
		/// Stored by ScrollNodeIntoView before the first paint and replayed by
		/// VerifyPendingBringIntoViewInfo. Only the last request is kept.
		/// </summary>
		private UltraTreeNode pendingBringIntoViewNode;
		private bool pendingBringIntoViewToTop;
		private VisibleNodesManager visibleNodesManager;
		private VScrollBar verticalScroll;
		private int itemHeight;
		/// <summary>
		/// The metricsVersion that itemHeight was last measured at. ItemHeight measures again when
		/// the two differ.
		/// </summary>
		private int itemHeightVersion;
		private TreeKeyActionMappings keyActionMappings;
		private bool saveSettings;

		private int borderStyleNodeVersion;
		private int columnStructureVersion;

		// Columns, cells and the scroll bar look are not built: these stay null.
		private UltraTreeNodeColumn activeCellColumn;
		private SubObjectBase scrollbarLook;
		private SubObjectBase columnSettings;

		#endregion // Private Members

		#region Nodes

		/// <summary>
		/// The root nodes.
		/// </summary>
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Content )]
		public TreeNodesCollection Nodes
		{
			get
			{
				// Created on first read. The handler is attached only here, so a replacement
				// collection would not notify the tree.
				if ( null == this.nodes )
				{
					this.nodes = new TreeNodesCollection( this, null );
					this.nodes.SubObjectPropChanged += this.SubObjectPropChangeHandler;
				}

				return this.nodes;
			}
		}

		#endregion // Nodes

		#region Override

		/// <summary>
		/// The sort settings of the whole tree, looked at after those of a collection and of a level.
		/// </summary>
		public Override Override
		{
			get
			{
				if ( null == this.overrideObj )
				{
					this.overrideObj = new Override();
					this.overrideObj.SubObjectPropChanged += this.SubObjectPropChangeHandler;
				}

				return this.overrideObj;
			}
		}

		#endregion // Override

		#region NodeLevelOverrides

		/// <summary>
		/// The sort settings of each level.
		/// </summary>
		public NodeLevelOverridesCollection NodeLevelOverrides
		{
			get
			{
				if ( null == this.nodeLevelOverrides )
				{
					this.nodeLevelOverrides = new NodeLevelOverridesCollection();
					this.nodeLevelOverrides.SubObjectPropChanged += this.SubObjectPropChangeHandler;
				}

				return this.nodeLevelOverrides;
			}
		}

		#endregion // NodeLevelOverrides

		#region ActiveNode

		/// <summary>
		/// The node that the keys act on.
		/// </summary>
		[Browsable( false ), DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public UltraTreeNode ActiveNode
		{
			get { return this.activeNode; }
			set
			{
				// Assigning the node that is already active does nothing, so there is no redraw
				// and no notification.
				if ( value != this.activeNode )
				{
					this.activeNode = value;
					this.Invalidate();
					this.NotifyPropChange( PropertyIds.ActiveNode );
				}
			}
		}

		#endregion // ActiveNode

		#region TopNode

		/// <summary>
		/// The first node in view; the first visible node while none valid is set.
		/// </summary>
		[Browsable( false ), DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public UltraTreeNode TopNode
		{
			get
			{
				List<UltraTreeNode> visibleNodes = this.VisibleNodesArray;

				// A stored top node that is no longer visible (removed, or under a collapsed
				// parent) is not returned. The field itself is left unchanged.
				if ( visibleNodes.Contains( this.topNode ) )
					return this.topNode;

				// Null only when no node is visible.
				return visibleNodes.Count > 0 ? visibleNodes[ 0 ] : null;
			}
			set
			{
				// This compares against the field, not the getter. So assigning the fallback node
				// while the field is stale still stores it and notifies.
				if ( value != this.topNode )
				{
					this.InternalTopNode = value;
					this.NotifyPropChange( PropertyIds.TopNode );
				}
			}
		}

		// Sets the top node without a notification and moves the scroll bar to it.
		internal UltraTreeNode InternalTopNode
		{
			get { return this.topNode; }
			set
			{
				// The field is set before the scroll value. The ValueChanged handler then finds
				// the same node in TopNode and does not notify a second time.
				this.topNode = value;

				int index = this.VisibleNodesArray.IndexOf( value );
				VScrollBar scroll = this.ScrollbarControl.VerticalScroll;

				// An index of -1 (null or not visible) leaves the bar where it is. Max guards a
				// Maximum not yet updated by OnResizeHelper: a ScrollBar throws
				// ArgumentOutOfRangeException outside Minimum..Maximum.
				if ( index >= 0 && index <= scroll.Maximum )
					scroll.Value = index;

				this.UIElement.DirtyChildElements( true );
			}
		}

		#endregion // TopNode

		#region ActiveCell

		// The active node's cell in this column. Cells are not built: only null is set.
		internal UltraTreeNodeColumn ActiveCell
		{
			get { return this.activeCellColumn; }
			set { this.activeCellColumn = value; }
		}

		#endregion // ActiveCell

		#region Visible nodes and metrics

		internal VisibleNodesManager VisibleNodesManager
		{
			get
			{
				if ( null == this.visibleNodesManager )
					this.visibleNodesManager = new VisibleNodesManager( this );

				return this.visibleNodesManager;
			}
		}

		internal List<UltraTreeNode> VisibleNodesArray
		{
			get { return this.VisibleNodesManager.VisibleNodes; }
		}

		// The height of a row, measured from the font again after BumpMetricsVersion.
		internal int ItemHeight
		{
			get
			{
				if ( this.itemHeightVersion != this.metricsVersion )
				{
					// For example, a 13 px font with a 9×9 indicator gives max(13, 9) + 4 = 17 px.
					this.itemHeight = Math.Max( this.Font.Height, this.expansionIndicatorSize.Height ) + 4;
					this.itemHeightVersion = this.metricsVersion;
				}

				return this.itemHeight;
			}
		}

		// The number of whole rows inside the border.
		internal int RowsPerPage
		{
			// The integer division drops a partly shown row, for example 100 / 17 = 5. The floor
			// of 1 keeps paging moving and LargeChange non-zero when the control is shorter than a
			// row.
			get { return Math.Max( 1, this.UIElement.RectInsideBorders.Height / this.ItemHeight ); }
		}

		internal bool AllVisibleNodesAreInView
		{
			// When this is true, OnResizeHelper hides the scroll bar.
			get { return this.VisibleNodesArray.Count * this.ItemHeight <= this.UIElement.RectInsideBorders.Height; }
		}

		// Pixels from the first visible node to the top node.
		internal int VScrollOriginOffSet
		{
			// An index of -1 (no visible node) counts as 0. For example, top node at index 3 with
			// 17 px rows gives 51.
			get { return Math.Max( 0, this.VisibleNodesArray.IndexOf( this.TopNode ) ) * this.ItemHeight; }
		}

		internal void BumpMetricsVersion()
		{
			this.BumpMetricsVersion( false );
		}

		internal void BumpMetricsVersion( bool dirtySortVersion )
		{
			// The next ItemHeight read measures again.
			this.metricsVersion++;

			if ( dirtySortVersion )
				this.sortVersion++;

			this.VisibleNodesManager.IsScrollSizeDirty = true;
		}

		/// <summary>
		/// Measures the rows again for the new font.
		/// </summary>
		protected override void OnFontChanged( EventArgs e )
		{
			base.OnFontChanged( e );
			// The version is bumped before the elements are dirtied, so their new layout reads the
			// new row height.
			this.BumpMetricsVersion();
			this.UIElement.DirtyChildElements( true );
		}

		internal void DirtyBorderStyleNodeVersion()
		{
			this.borderStyleNodeVersion++;
		}

		internal void BumpColumnStructureVersion()
		{
			this.columnStructureVersion++;
		}

		internal void DirtyCanBeSelectedVersion( PropChangeInfo propChangeInfo )
		{
			this.canBeSelectedVersion++;
		}

		#endregion // Visible nodes and metrics

		#region Scrolling

		// The tree holds its own vertical scroll bar.
		internal UltraTree ScrollbarControl
		{
			get { return this; }
		}

		internal VScrollBar VerticalScroll
		{
			get
			{
				if ( null == this.verticalScroll )
				{
					// Created hidden on first read. Added to Controls so that it is laid out and
					// disposed with the tree.
					this.verticalScroll = new VScrollBar();
					this.verticalScroll.Visible = false;
					this.verticalScroll.ValueChanged += this.OnVerticalScrollValueChanged;
					this.Controls.Add( this.verticalScroll );
				}

				return this.verticalScroll;
			}
		}

		private void OnVerticalScrollValueChanged( object sender, EventArgs e )
		{
			List<UltraTreeNode> visibleNodes = this.VisibleNodesArray;

			// The visible list may have shrunk since Maximum was last set. A value past its end is
			// ignored.
			if ( this.verticalScroll.Value < visibleNodes.Count )
				this.TopNode = visibleNodes[ this.verticalScroll.Value ];
		}

		/// <summary>
		/// Scrolls so that <paramref name="node"/> is in view, at the top when <paramref name="alignToTop"/>;
		/// asked before the first paint, it is done then.
		/// </summary>
		internal void ScrollNodeIntoView( UltraTreeNode node, bool alignToTop )
		{
			// Before the first paint the layout is not yet in place, so the request is kept. A
			// second request replaces the first.
			if ( !this.hasPainted )
			{
				this.pendingBringIntoViewNode = node;
				this.pendingBringIntoViewToTop = alignToTop;
				return;
			}

			List<UltraTreeNode> visibleNodes = this.VisibleNodesArray;
			int index = visibleNodes.IndexOf( node );
			int top = visibleNodes.IndexOf( this.TopNode );

			// A node that is not visible (collapsed parent, or not in this tree) is not scrolled
			// to.
			if ( index < 0 )
				return;

			// Scrolling is minimal. A node above the view becomes the first row; one below becomes
			// the last. For example, top 10, 5 rows, index 17 gives top 13.
			if ( alignToTop || index < top )
				top = index;
			else if ( index >= top + this.RowsPerPage )
				top = index - this.RowsPerPage + 1;

			this.TopNode = visibleNodes[ top ];
		}

		internal void VerifyPendingBringIntoViewInfo()
		{
			UltraTreeNode node = this.pendingBringIntoViewNode;

			// Cleared before the replay, so a request stored again by that call is not wiped
			// afterwards.
			this.pendingBringIntoViewNode = null;

			if ( node != null )
				this.ScrollNodeIntoView( node, this.pendingBringIntoViewToTop );
		}

		// Sets the scroll bar's range and place, and keeps the top node a visible node that leaves no
		// empty rows below the last one.
		internal void OnResizeHelper()
		{
			List<UltraTreeNode> visibleNodes = this.VisibleNodesArray;
			VScrollBar scroll = this.ScrollbarControl.VerticalScroll;
			Rectangle inside = this.UIElement.RectInsideBorders;
			int rows = this.RowsPerPage;

			this.VisibleNodesManager.IsScrollSizeDirty = false;

			// Values index the visible list. An empty list gives 0.
			scroll.Maximum = Math.Max( 0, visibleNodes.Count - 1 );
			// With LargeChange = rows, the highest value a user can reach is Maximum - LargeChange
			// + 1 = count - rows. For example, 20 nodes and 5 rows gives 15, which matches the
			// clamp below.
			scroll.LargeChange = rows;
			scroll.Bounds = new Rectangle( inside.Right - scroll.Width, inside.Y, scroll.Width, inside.Height );
			scroll.Visible = !this.AllVisibleNodesAreInView;

			// This clamps so no empty rows are left below the last node. For example, 20 nodes, 5
			// rows and top index 18 gives 15. An unknown top gives 0.
			int top = Math.Min( Math.Max( 0, visibleNodes.IndexOf( this.TopNode ) ), Math.Max( 0, visibleNodes.Count - rows ) );
			// Null only when the visible list is empty.
			UltraTreeNode topNode = top < visibleNodes.Count ? visibleNodes[ top ] : null;

			// This goes through InternalTopNode, so a resize moves the view without raising a
			// TopNode notification.
			if ( topNode != this.topNode )
				this.InternalTopNode = topNode;
		}

		/// <summary>
		/// Sets the scroll bar's range again for the new size.
		/// </summary>
		protected override void OnResize( EventArgs e )
		{
			base.OnResize( e );

			// Before the first paint the range is not set here.
			if ( this.hasPainted )
				this.OnResizeHelper();
		}

		#endregion // Scrolling

		#region Appearance resolution

		/// <summary>
		/// Merges the tree's appearance into the properties still requested, then, when
		/// <paramref name="resolveDefaults"/>, fills the rest with the system window colours.
		/// </summary>
		internal void ResolveClientAreaAppearance( ref AppearanceData appData, ref AppearancePropFlags requestedProps, bool resolveDefaults )
		{
			// The tree's own appearance goes first. Merge fills only flags still requested and
			// only from non-empty colours, so the system colours fill just what is left.
			if ( this.HasAppearance )
				this.appearanceHolder.RootAppearance.MergeData( ref appData, ref requestedProps );

			if ( resolveDefaults )
			{
				AppearanceBase.Merge( ref appData.BackColor, SystemColors.Window, AppearancePropFlags.BackColor, ref requestedProps );
				AppearanceBase.Merge( ref appData.ForeColor, SystemColors.WindowText, AppearancePropFlags.ForeColor, ref requestedProps );
				AppearanceBase.Merge( ref appData.BorderColor, SystemColors.WindowFrame, AppearancePropFlags.BorderColor, ref requestedProps );
			}
		}

		// Sets the control's own BackColor to the resolved back colour.
		internal void SynchBackColor()
		{
			AppearanceData appData = new AppearanceData();
			AppearancePropFlags requestedProps = AppearancePropFlags.BackColor;

			// With defaults resolved, BackColor always ends up set, to SystemColors.Window at
			// worst.
			this.ResolveClientAreaAppearance( ref appData, ref requestedProps, true );
			base.BackColor = appData.BackColor;
		}

		/// <summary>
		/// Creates the tree's view of the style library.
		/// </summary>
		protected override ComponentRole CreateComponentRole()
		{
			return new UltraTreeRole();
		}

		#endregion // Appearance resolution

		#region Expansion indicators

		// The +/- image of a node with children: cachedBitmaps[0] collapsed, [1] expanded.
		internal Image GetExpansionIndicator( bool expanded )
		{
			int index = expanded ? 1 : 0;

			// Each image is drawn once and then reused until RefreshExpansionIndicators disposes
			// it, so callers must not keep it past that.
			if ( null == this.cachedBitmaps[ index ] )
			{
				Size size = this.expansionIndicatorSize;
				Bitmap bitmap = new Bitmap( size.Width, size.Height );
				// An empty colour means that none is set.
				Color color = this.expansionIndicatorColor.IsEmpty ? SystemColors.ControlDarkDark : this.expansionIndicatorColor;

				using ( Graphics graphics = Graphics.FromImage( bitmap ) )
				using ( Pen pen = new Pen( color ) )
				{
					graphics.DrawRectangle( pen, 0, 0, size.Width - 1, size.Height - 1 );
					// For a 9×9 size: the frame runs 0..8, the bar at y = 4 runs from x = 2 to 6,
					// and the upright at x = 4 runs from y = 2 to 6. The upright is drawn only
					// when collapsed, which makes a plus.
					graphics.DrawLine( pen, 2, size.Height / 2, size.Width - 3, size.Height / 2 );

					if ( !expanded )
						graphics.DrawLine( pen, size.Width / 2, 2, size.Width / 2, size.Height - 3 );
				}

				this.cachedBitmaps[ index ] = bitmap;
			}

			return this.cachedBitmaps[ index ];
		}

		internal void RefreshExpansionIndicators()
		{
			// Call this after the size or colour changes. The next GetExpansionIndicator draws the
			// images again.
			for ( int i = 0; i < this.cachedBitmaps.Length; i++ )
			{
				if ( null != this.cachedBitmaps[ i ] )
				{
					this.cachedBitmaps[ i ].Dispose();
					this.cachedBitmaps[ i ] = null;
				}
			}
		}

		#endregion // Expansion indicators

		#region Focus

		/// <summary>
		/// Redraws the selection and the focus rectangle.
		/// </summary>
		protected override void OnGotFocus( EventArgs e )
		{
			base.OnGotFocus( e );
			this.Invalidate();
		}

		/// <summary>
		/// Redraws the selection and the focus rectangle.
		/// </summary>
		protected override void OnLostFocus( EventArgs e )
		{
			base.OnLostFocus( e );
			this.Invalidate();
		}

		#endregion // Focus

		#region ITreeDesignInfo

		// Set by the designer, which is not built.
		bool ITreeDesignInfo.PreventColumnOverlap
		{
			get { return false; }
		}

		#endregion // ITreeDesignInfo

		#region ISupportInitialize

		/// <summary>
		/// Holds sorting and layout until EndInit.
		/// </summary>
		public void BeginInit()
		{
			this.initializing = true;
		}

		/// <summary>
		/// Applies sorting and layout once.
		/// </summary>
		public void EndInit()
		{
			this.initializing = false;
			// Visible nodes and sorting are redone once here for everything added during
			// initialization.
			this.VisibleNodesManager.IsDirty = true;
			this.OnSortCriteriaChanged();
		}

		#endregion // ISupportInitialize

		#region Keyboard

		/// <summary>
		/// The tree's key mappings.
		/// </summary>
		[Browsable( false ), DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public TreeKeyActionMappings KeyActionMappings
		{
			get
			{
				if ( null == this.keyActionMappings )
					this.keyActionMappings = new TreeKeyActionMappings();

				return this.keyActionMappings;
			}
		}

		// The states of the active node.
		internal UltraTreeState CurrentState
		{
			get
			{
				UltraTreeNode node = this.activeNode;
				List<UltraTreeNode> visibleNodes = this.VisibleNodesArray;
				UltraTreeState state = 0;

				// No active node gives an empty state, so only mappings requiring no state can
				// match.
				if ( node == null )
					return state;

				if ( node.HasNodes )
					state |= UltraTreeState.NodeHasChildren | ( node.Expanded ? UltraTreeState.NodeExpanded : UltraTreeState.NodeExpandable );

				if ( node.Parent != null )
					state |= UltraTreeState.NodeChild;

				// With a single visible node, both FirstNodeActive and LastNodeActive are set.
				if ( visibleNodes.Count > 0 && visibleNodes[ 0 ] == node )
					state |= UltraTreeState.FirstNodeActive;

				if ( visibleNodes.Count > 0 && visibleNodes[ visibleNodes.Count - 1 ] == node )
					state |= UltraTreeState.LastNodeActive;

				return state;
			}
		}

		// The mappings of the key that match the tree's state and the special keys now, in table order.
		private List<TreeKeyActionMapping> GetMatchingMappings( Keys keyData )
		{
			long state = (long)this.CurrentState;
			SpecialKeys specialKeys = 0;
			List<TreeKeyActionMapping> matches = new List<TreeKeyActionMapping>();

			if ( ( keyData & Keys.Shift ) != 0 )
				specialKeys |= SpecialKeys.Shift;

			if ( ( keyData & Keys.Control ) != 0 )
				specialKeys |= SpecialKeys.Ctrl;

			if ( ( keyData & Keys.Alt ) != 0 )
				specialKeys |= SpecialKeys.Alt;

			foreach ( TreeKeyActionMapping mapping in this.KeyActionMappings )
			{
				// The key code is compared without modifiers. A mapping needs all of its required
				// bits and none of its disallowed ones. For example, Shift required and Ctrl
				// disallowed: Shift+Down matches, Ctrl+Shift+Down does not.
				if ( mapping.KeyCode == ( keyData & Keys.KeyCode ) &&
					( state & mapping.StateDisallowed ) == 0 &&
					( state & mapping.StateRequired ) == mapping.StateRequired &&
					( specialKeys & mapping.SpecialKeysDisallowed ) == 0 &&
					( specialKeys & mapping.SpecialKeysRequired ) == mapping.SpecialKeysRequired )
					matches.Add( mapping );
			}

			return matches;
		}

		/// <summary>
		/// Claims a key when one of the tree's mappings matches it now.
		/// </summary>
		protected override bool IsInputKey( Keys keyData )
		{
			// Claiming the key keeps WinForms from using arrow keys for focus moves, so they reach
			// OnKeyDown.
			return this.GetMatchingMappings( keyData ).Count > 0 || base.IsInputKey( keyData );
		}

		/// <summary>
		/// Performs, in table order, every mapping that matches the key in the state before the key.
		/// </summary>
		protected override void OnKeyDown( KeyEventArgs e )
		{
			// The base runs first, so a KeyDown handler that sets Handled stops the mappings.
			base.OnKeyDown( e );

			if ( e.Handled )
				return;

			// Matches are found once, before any action runs. The state changes made by one action
			// do not change which later ones run.
			foreach ( TreeKeyActionMapping mapping in this.GetMatchingMappings( e.KeyData ) )
			{
				this.PerformAction( (UltraTreeAction)mapping.ActionCode );
				e.Handled = true;
			}
		}

		/// <summary>
		/// Performs <paramref name="action"/>; returns false when it is not allowed in the current state
		/// or not supported.
		/// </summary>
		public bool PerformAction( UltraTreeAction action )
		{
			// Checked against the state before the action.
			if ( !this.KeyActionMappings.IsActionAllowed( action, (long)this.CurrentState ) )
				return false;

			UltraTreeNode active = this.activeNode;
			List<UltraTreeNode> visibleNodes = this.VisibleNodesArray;
			int index = Math.Max( 0, visibleNodes.IndexOf( active ) );
			bool select = true;
			int target;

			switch ( action )
			{
				case UltraTreeAction.NextNodeNoSelect:
					select = false;
					// C# has no fall-through, so the NoSelect cases clear select and jump to the
					// plain case.
					goto case UltraTreeAction.NextNode;
				case UltraTreeAction.NextNode:
					target = index + 1;
					break;
				case UltraTreeAction.PrevNodeNoSelect:
					select = false;
					goto case UltraTreeAction.PrevNode;
				case UltraTreeAction.PrevNode:
					target = index - 1;
					break;
				case UltraTreeAction.FirstNodeNoSelect:
					select = false;
					goto case UltraTreeAction.FirstNode;
				case UltraTreeAction.FirstNode:
					target = 0;
					break;
				case UltraTreeAction.LastNodeNoSelect:
					select = false;
					goto case UltraTreeAction.LastNode;
				case UltraTreeAction.LastNode:
					target = visibleNodes.Count - 1;
					break;
				case UltraTreeAction.PageUpNoSelect:
					select = false;
					goto case UltraTreeAction.PageUp;
				case UltraTreeAction.PageUp:
					target = index - this.RowsPerPage;
					break;
				case UltraTreeAction.PageDownNoSelect:
					select = false;
					goto case UltraTreeAction.PageDown;
				case UltraTreeAction.PageDown:
					target = index + this.RowsPerPage;
					break;
				case UltraTreeAction.ParentNode:
					// A root's null parent gives -1, which the clamp below turns into the first
					// visible node.
					target = visibleNodes.IndexOf( active.Parent );
					break;
				case UltraTreeAction.ClearAllSelectedNodes:
					this.VisitNodes( this.Nodes, node => node.Selected = false );
					return true;
				case UltraTreeAction.DeleteNodes:
					List<UltraTreeNode> selected = new List<UltraTreeNode>();
					// Nodes are collected first and removed afterwards, because removing while
					// VisitNodes walks a collection would shift its indexes.
					this.VisitNodes( this.Nodes, node => { if ( node.Selected ) selected.Add( node ); } );
					selected.ForEach( node => node.parentCollection.Remove( node ) );
					return true;
				case UltraTreeAction.NoAction:
					return true;
				default:
					// The remaining actions need an active node. Without one they give false.
					return active != null && this.PerformNodeAction( action, active );
			}

			if ( visibleNodes.Count == 0 )
				return false;

			// For example, index 2, PageDown with 5 rows and 4 visible nodes gives target 7, which
			// is clamped to 3.
			UltraTreeNode targetNode = visibleNodes[ Math.Max( 0, Math.Min( visibleNodes.Count - 1, target ) ) ];

			this.ActiveNode = targetNode;

			if ( select )
			{
				// Clears the selection across the whole tree, including nodes under collapsed
				// parents, then selects only the target.
				this.VisitNodes( this.Nodes, node => node.Selected = false );
				targetNode.Selected = true;
			}

			this.ScrollNodeIntoView( targetNode, false );
			return true;
		}

		// The actions on the active node alone.
		private bool PerformNodeAction( UltraTreeAction action, UltraTreeNode active )
		{
			switch ( action )
			{
				case UltraTreeAction.ExpandNode:
					active.Expanded = true;
					return true;
				case UltraTreeAction.CollapseNode:
					active.Expanded = false;
					return true;
				case UltraTreeAction.ExpandAllNode:
					active.Expanded = true;
					// Each node is expanded before its children are visited.
					this.VisitNodes( active.Nodes, node => { if ( node.HasNodes ) node.Expanded = true; } );
					return true;
				case UltraTreeAction.ToggleSelection:
					active.Selected = !active.Selected;
					return true;
				case UltraTreeAction.SelectActiveNode:
					active.Selected = true;
					return true;
			}

			return false;
		}

		// Calls action on every node of nodes and below, depth first.
		private void VisitNodes( TreeNodesCollection nodes, Action<UltraTreeNode> action )
		{
			// Pre-order: each node comes right before its own descendants. The recursion is as
			// deep as the tree.
			for ( int i = 0; i < nodes.Count; i++ )
			{
				UltraTreeNode node = nodes[ i ];

				action( node );

				if ( node.HasNodes )
					this.VisitNodes( node.Nodes, action );
			}
		}

		#endregion // Keyboard

		#region IPersistComponentSettings

		/// <summary>
		/// Whether the host saves the tree's settings.
		/// </summary>
		public bool SaveSettings
		{
			get { return this.saveSettings; }
			set { this.saveSettings = value; }
		}

		/// <summary>
		/// The key that keeps this tree's settings apart from those of other trees.
		/// </summary>
		public string SettingsKey
		{
			get { return this.settingsKey; }
			set { this.settingsKey = value; }
		}

		/// <summary>
		/// Expands the nodes whose keys were saved under SettingsKey; the others keep their state.
		/// </summary>
		public void LoadComponentSettings()
		{
			// The stored entries of every tree share one collection. The prefix picks out this
			// tree's entries.
			StringCollection stored = new UltraTreeSettings().ExpandedNodes;

			this.VisitNodes( this.Nodes, node =>
			{
				// Only expands. A node whose key is not stored keeps its current state.
				if ( stored.Contains( this.SettingsEntryPrefix + node.Key ) )
					node.Expanded = true;
			} );
		}

		/// <summary>
		/// Saves the keys of the expanded nodes under SettingsKey.
		/// </summary>
		public void SaveComponentSettings()
		{
			List<string> expanded = new List<string>();

			this.VisitNodes( this.Nodes, node =>
			{
				// Collapsed nodes are not stored. Loading only expands, so it never collapses
				// them.
				if ( node.Expanded )
					expanded.Add( this.SettingsEntryPrefix + node.Key );
			} );

			this.StoreSettings( expanded );
		}

		/// <summary>
		/// Resets the settings saved under SettingsKey to their default: no node expanded.
		/// </summary>
		public void ResetComponentSettings()
		{
			// Removes only this tree's entries. Other trees' entries stay.
			this.StoreSettings( new List<string>() );
		}

		// What each stored entry of this tree starts with; the node's key follows.
		private string SettingsEntryPrefix
		{
			// For example, SettingsKey "Main" and node key "Docs" are stored as "Main\tDocs".
			get { return this.settingsKey + "\t"; }
		}

		// Replaces the entries under SettingsKey with entries and saves.
		private void StoreSettings( List<string> entries )
		{
			UltraTreeSettings settings = new UltraTreeSettings();
			StringCollection stored = new StringCollection();

			foreach ( string entry in settings.ExpandedNodes )
			{
				// Entries of other trees are kept. Ordinal comparison, so the culture cannot
				// change which entries count as this tree's.
				if ( !entry.StartsWith( this.SettingsEntryPrefix, StringComparison.Ordinal ) )
					stored.Add( entry );
			}

			stored.AddRange( entries.ToArray() );
			settings.ExpandedNodes = stored;
			settings.Save();
		}

		#endregion // IPersistComponentSettings
	}
}
