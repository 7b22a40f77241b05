/*
 * Drives the tree's keyboard handling through KeyTree, which exposes the protected IsInputKey and
 * OnKeyDown so keys can be claimed and pressed without real input. It first checks the default
 * key-action table, its order, enumerator and state conditions, then walks the small tree from
 * Build with key presses, reading the active node, the selection and the expansion after each
 * step.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win.UltraWinTree;
using Xunit;

public class KeyboardTests
{
	private class KeyTree : UltraTree
	{
		public bool Claims( Keys keyData )
		{
			return this.IsInputKey( keyData );
		}

		public void Press( Keys keyData )
		{
			this.OnKeyDown( new KeyEventArgs( keyData ) );
		}
	}

	// a (a1 (a1x), a2), b (b1), c
	private static KeyTree Build()
	{
		KeyTree tree = new KeyTree();
		UltraTreeNode a = tree.Nodes.Add( "a", "a" );
		a.Nodes.Add( "a1", "a1" ).Nodes.Add( "a1x", "a1x" );
		a.Nodes.Add( "a2", "a2" );
		tree.Nodes.Add( "b", "b" ).Nodes.Add( "b1", "b1" );
		tree.Nodes.Add( "c", "c" );
		return tree;
	}

	private static string Selected( UltraTree tree )
	{
		// Keys of the selected visible nodes in display order, comma-joined; empty when nothing is
		// selected.
		return string.Join( ",", tree.VisibleNodesArray.Where( n => n.Selected ).Select( n => n.Key ) );
	}

	[Fact]
	public void TheTableLoadsInOrderAndTheTreePerformsItsKeys()
	{
		TreeKeyActionMappings mappings = new TreeKeyActionMappings();
		TreeKeyActionMapping[] copy = new TreeKeyActionMapping[ mappings.Count ];
		mappings.CopyTo( copy, 0 );
		TreeKeyActionMappings.TreeKeyActionMappingEnumerator enumerator = mappings.GetEnumerator();

		// The default table holds 72 mappings, starting with Right mapped to NextNode; the
		// enumerator yields the same objects as the indexer, in the same order.
		Assert.Equal( 72, copy.Length );
		for ( int i = 0; enumerator.MoveNext(); i++ )
			Assert.Same( mappings[ i ], enumerator.Current );
		Assert.Same( mappings[ 71 ], copy[ 71 ] );
		Assert.Equal( Keys.Right, copy[ 0 ].KeyCode );
		Assert.Equal( UltraTreeAction.NextNode, copy[ 0 ].ActionCode );
		// ExpandNode is allowed only when the state includes NodeExpandable; with no state bits it
		// is refused.
		Assert.True( mappings.IsActionAllowed( UltraTreeAction.ExpandNode, (long)UltraTreeState.NodeExpandable ) );
		Assert.False( mappings.IsActionAllowed( UltraTreeAction.ExpandNode, 0 ) );

		KeyTree tree = Build();

		using ( Form form = Host.Show( tree ) )
		{
			UltraTreeNode a = tree.Nodes[ 0 ];
			tree.Focus();

			// Down lands on b, Home goes back to a, Right expands it, and two Downs reach a2, with
			// the selection following the active node.
			tree.Press( Keys.Down );
			Assert.Equal( "b", tree.ActiveNode.Key );
			tree.Press( Keys.Home );
			tree.Press( Keys.Right );
			Assert.True( a.Expanded );
			tree.Press( Keys.Down );
			tree.Press( Keys.Down );
			Assert.Equal( "a2", Selected( tree ) );
			// Back goes to the parent, Left collapses it, and Multiply expands a's whole subtree
			// including a1.
			tree.Press( Keys.Back );
			Assert.Same( a, tree.ActiveNode );
			tree.Press( Keys.Left );
			Assert.False( a.Expanded );
			tree.Press( Keys.Multiply );
			Assert.True( a.Nodes[ 0 ].Expanded );
			// Control+Down moves the active node to a1 but leaves the selection on a;
			// Control+Space then adds a1 to it.
			tree.Press( Keys.Control | Keys.Down );
			Assert.Equal( "a1", tree.ActiveNode.Key );
			Assert.Equal( "a", Selected( tree ) );
			tree.Press( Keys.Control | Keys.Space );
			Assert.Equal( "a,a1", Selected( tree ) );
			// Delete removes the selected nodes, a with its subtree, leaving b and c and no active
			// node.
			tree.Press( Keys.Delete );
			Assert.Equal( "b,c", string.Join( ",", tree.VisibleNodesArray.Select( n => n.Key ) ) );
			Assert.Null( tree.ActiveNode );
			tree.Press( Keys.End );
			Assert.Equal( "c", tree.ActiveNode.Key );
			// c has no children, so ExpandNode is refused and PerformAction reports false.
			Assert.False( tree.PerformAction( UltraTreeAction.ExpandNode ) );
			tree.Press( Keys.PageUp );
			Assert.Equal( "b", tree.ActiveNode.Key );
		}
	}

	[Fact]
	public void EveryMatchingMappingIsPerformedOnTheStateBeforeTheKey()
	{
		KeyTree tree = Build();
		UltraTreeNode a = tree.Nodes[ 0 ];
		tree.ActiveNode = a;

		// IsInputKey claims keys found in the table, but not Right with Alt held, nor Tab.
		Assert.True( tree.Claims( Keys.Right ) );
		Assert.False( tree.Claims( Keys.Alt | Keys.Right ) );
		Assert.False( tree.Claims( Keys.Tab ) );

		// No mapping matches Alt+Right, so nothing changes.
		tree.Press( Keys.Alt | Keys.Right );
		Assert.False( a.Expanded );

		// On the collapsed, expandable a, Right expands it in place; once a is expanded the next
		// Right moves to a1 instead.
		tree.Press( Keys.Right );
		Assert.Same( a, tree.ActiveNode );
		Assert.True( a.Expanded );

		tree.Press( Keys.Right );
		Assert.Same( a.Nodes[ 0 ], tree.ActiveNode );
		// a1 is expandable too, but the mappings were checked against the state from before the
		// move, so it stays collapsed.
		Assert.False( a.Nodes[ 0 ].Expanded );

		tree.Nodes[ 2 ].Selected = true;
		// Space selects the active node alone and drops the earlier selection of c.
		tree.Press( Keys.Space );
		Assert.Equal( "a1", Selected( tree ) );
	}

	[Fact]
	public void AnActionIsAllowedWhenAnyOfItsEntriesIsMetOrItHasNone()
	{
		TreeKeyActionMappings mappings = new TreeKeyActionMappings();

		// NextNode passes with either NodeExpandable or NodeHasChildren, but adding InEdit makes
		// it fail.
		Assert.True( mappings.IsActionAllowed( UltraTreeAction.NextNode, (long)UltraTreeState.NodeExpandable ) );
		Assert.True( mappings.IsActionAllowed( UltraTreeAction.NextNode, (long)UltraTreeState.NodeHasChildren ) );
		Assert.False( mappings.IsActionAllowed( UltraTreeAction.NextNode, (long)( UltraTreeState.InEdit | UltraTreeState.NodeExpandable ) ) );
		// NoAction has no state entries, so it passes even with every state bit set.
		Assert.True( mappings.IsActionAllowed( UltraTreeAction.NoAction, -1 ) );
		Assert.True( mappings.IsActionAllowed( UltraTreeAction.BelowCell, (long)UltraTreeState.ActiveCell ) );
	}
}
