/*
 * Checks how sorting of the tree's node collections is resolved and applied: tree, level and
 * collection overrides, stable ordering under a custom comparer, deferral between BeginInit and
 * EndInit, the scopes of RefreshSort, and the scroll position after a resort. Build adds three
 * levels out of order so an unsorted and a sorted collection differ at every level, and Texts
 * reads a collection's texts by index for the assertions.
 */
using System;
using System.Collections;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win.UltraWinTree;
using Xunit;

public class NodesTests
{
	// Three levels, each added out of order: c, a, b / cz, cx, cy / czq, czp.
	private static UltraTree Build()
	{
		UltraTree tree = new UltraTree();

		foreach ( string root in new[] { "c", "a", "b" } )
		{
			UltraTreeNode node = tree.Nodes.Add( root, root );

			foreach ( string child in new[] { "z", "x", "y" } )
			{
				UltraTreeNode childNode = node.Nodes.Add( root + child, root + child );
				childNode.Nodes.Add( root + child + "q", root + child + "q" );
				childNode.Nodes.Add( root + child + "p", root + child + "p" );
			}
		}

		return tree;
	}

	private static string Texts( TreeNodesCollection nodes )
	{
		return string.Join( ",", Enumerable.Range( 0, nodes.Count ).Select( i => nodes[ i ].Text ) );
	}

	private class LengthComparer : IComparer
	{
		/// <summary>
		/// Flipping Sign reverses the comparer without replacing it, so the stored order goes stale
		/// and the tests can see which collections RefreshSort reorders.
		/// </summary>
		public int Sign = 1;

		public int Compare( object x, object y )
		{
			// Compares text lengths only, so texts of equal length tie and show whether ties keep
			// their added order.
			return this.Sign * ( (UltraTreeNode)x ).Text.Length.CompareTo( ( (UltraTreeNode)y ).Text.Length );
		}
	}

	[Fact]
	public void AscendingSortOrdersEveryLevelAndTheDisplayFollowsIt()
	{
		UltraTree tree = Build();
		// One tree-wide setting sorts all three levels at once.
		tree.Override.Sort = SortType.Ascending;

		Assert.Equal( "a,b,c", Texts( tree.Nodes ) );
		Assert.Equal( "ax,ay,az", Texts( tree.Nodes[ 0 ].Nodes ) );
		Assert.Equal( "axp,axq", Texts( tree.Nodes[ 0 ].Nodes[ 0 ].Nodes ) );
		// Level counts from zero at the roots.
		Assert.Equal( 2, tree.Nodes[ 0 ].Nodes[ 0 ].Nodes[ 0 ].Level );

		// Renaming a to d re-sorts its collection at once, moving it to the end.
		tree.Nodes[ 0 ].Text = "d";
		Assert.Equal( "b,c,d", Texts( tree.Nodes ) );

		// After the rename Nodes[0] is b, so its children are the only second-level rows shown.
		tree.Nodes[ 0 ].Expanded = true;

		using ( Form form = Host.Show( tree ) )
		{
			// The shown elements follow the sorted display order, each row ItemHeight below the
			// one before.
			string shown = string.Join( ",", tree.UIElement.ChildElements.Select( e => ( (UltraTreeNodeUIElement)e ).Node.Text ) );
			Assert.Equal( "b,bx,by,bz,c,d", shown );
			Assert.Equal( tree.ItemHeight, tree.UIElement.ChildElements[ 1 ].Rect.Top - tree.UIElement.ChildElements[ 0 ].Rect.Top );
		}
	}

	[Fact]
	public void SortResolvesFromTheCollectionThenTheLevelThenTheTree()
	{
		UltraTree tree = Build();
		// Set while the roots are still c, a, b, so Nodes[2] is b: its children keep their added
		// order whatever the level or the tree says.
		tree.Nodes[ 2 ].Nodes.Override.Sort = SortType.None;
		tree.NodeLevelOverrides[ 1 ].Sort = SortType.Descending;
		tree.NodeLevelOverrides[ 2 ].Sort = SortType.Default;
		tree.Override.Sort = SortType.Ascending;

		Assert.Equal( "a,b,c", Texts( tree.Nodes ) );
		// a's children take the level-1 Descending over the tree's Ascending.
		Assert.Equal( "az,ay,ax", Texts( tree.Nodes[ 0 ].Nodes ) );
		Assert.Equal( "bz,bx,by", Texts( tree.Nodes[ 1 ].Nodes ) );
		// Level 2 says Default, so b's grandchildren fall back to the tree's Ascending.
		Assert.Equal( "bzp,bzq", Texts( tree.Nodes[ 1 ].Nodes[ 0 ].Nodes ) );

		tree.Override.Sort = SortType.Default;
		// With the tree back on Default a new node is appended, and the existing order is left as
		// it was.
		tree.Nodes.Add( "0", "0" );
		Assert.Equal( "a,b,c,0", Texts( tree.Nodes ) );
	}

	[Fact]
	public void ChangesDuringInitialisationAreSortedAtEndInit()
	{
		UltraTree tree = new UltraTree();
		tree.Override.Sort = SortType.Ascending;
		tree.Nodes.Add( "a", "a" );
		tree.Nodes.Add( "b", "b" );
		Assert.Equal( "a,b", Texts( tree.Nodes ) );

		tree.BeginInit();
		// During initialisation a rename does not re-sort.
		tree.Nodes[ 0 ].Text = "c";
		Assert.Equal( "c,b", Texts( tree.Nodes ) );

		// EndInit sorts, and TopNode follows the new first node.
		tree.EndInit();
		Assert.Equal( "b,c", Texts( tree.Nodes ) );
		Assert.Same( tree.Nodes[ 0 ], tree.TopNode );
	}

	[Fact]
	public void EqualNodesKeepTheirOrderBothWays()
	{
		UltraTree tree = new UltraTree();
		tree.Override.SortComparer = new LengthComparer();

		foreach ( string text in new[] { "bb", "a", "cc", "d", "aa" } )
			tree.Nodes.Add( text, text );

		tree.Override.Sort = SortType.Ascending;
		// Lengths are bb 2, a 1, cc 2, d 1, aa 2; ascending gives a, d, then bb, cc, aa, each tie
		// in added order.
		Assert.Equal( "a,d,bb,cc,aa", Texts( tree.Nodes ) );

		tree.Override.Sort = SortType.Descending;
		// Descending puts the longer texts first but keeps ties in added order rather than
		// reversing them.
		Assert.Equal( "bb,cc,aa,a,d", Texts( tree.Nodes ) );
	}

	[Fact]
	public void RefreshSortReappliesAChangedComparerWhereItSays()
	{
		UltraTree tree = new UltraTree();
		LengthComparer comparer = new LengthComparer();
		tree.Override.SortComparer = comparer;
		tree.Override.Sort = SortType.Ascending;

		foreach ( string text in new[] { "ccc", "a", "bb" } )
			tree.Nodes.Add( text, text ).Nodes.Add( text + "1", text + "1" ).Nodes.Add( text + "11", text + "11" );
		foreach ( string text in new[] { "xx", "y" } )
			tree.Nodes[ 0 ].Nodes.Add( text, text );

		// The comparer sorts as nodes are added; in a's children a1 and xx tie at length 2 and
		// follow y.
		Assert.Equal( "a,bb,ccc", Texts( tree.Nodes ) );
		Assert.Equal( "y,a1,xx", Texts( tree.Nodes[ 0 ].Nodes ) );

		comparer.Sign = -1;
		// With the sign flipped only the roots reorder; passing false leaves a's children, now at
		// Nodes[2], untouched.
		tree.RefreshSort( tree.Nodes, false );
		Assert.Equal( "ccc,bb,a", Texts( tree.Nodes ) );
		Assert.Equal( "y,a1,xx", Texts( tree.Nodes[ 2 ].Nodes ) );

		// RefreshSort(1) reorders the level-1 collections: a1 and xx keep their tie order ahead of
		// y.
		tree.RefreshSort( 1 );
		Assert.Equal( "a1,xx,y", Texts( tree.Nodes[ 2 ].Nodes ) );

		comparer.Sign = 1;
		// Re-sorting only ccc's children leaves the stale root order alone.
		tree.RefreshSort( tree.Nodes[ 0 ].Nodes );
		Assert.Equal( "ccc,bb,a", Texts( tree.Nodes ) );

		// The parameterless call re-sorts every collection with the current comparer.
		tree.RefreshSort();
		Assert.Equal( "a,bb,ccc", Texts( tree.Nodes ) );
		Assert.Equal( "y,a1,xx", Texts( tree.Nodes[ 0 ].Nodes ) );
	}

	[Fact]
	public void AfterAResortTheActiveNodeIsScrolledIntoView()
	{
		UltraTree tree = new UltraTree();
		// Texts run from 00 to 49, so text order matches number order.
		for ( int i = 0; i < 50; i++ )
			tree.Nodes.Add( i.ToString(), i.ToString( "00" ) );
		tree.ActiveNode = tree.Nodes[ 45 ];

		using ( Form form = Host.Show( tree, 121, 97 ) )
		{
			// Descending puts 45 at index 4 (49, 48, 47, 46, 45); the active node must then lie
			// within the page that starts at TopNode.
			tree.Override.Sort = SortType.Descending;
			Host.Pump();

			int top = tree.VisibleNodesArray.IndexOf( tree.TopNode );
			Assert.InRange( 4, top, top + tree.RowsPerPage - 1 );
			// The vertical scrollbar's value is TopNode's index among the visible nodes, and
			// setting it moves TopNode as well.
			Assert.Equal( top, tree.ScrollbarControl.VerticalScroll.Value );
			Assert.True( tree.ScrollbarControl.VerticalScroll.Visible );

			tree.ScrollbarControl.VerticalScroll.Value = 0;
			Assert.Same( tree.Nodes[ 0 ], tree.TopNode );
		}
	}

	[Fact]
	public void BringIntoViewAskedBeforeTheFirstPaintIsDoneByIt()
	{
		UltraTree tree = new UltraTree();
		for ( int i = 0; i < 50; i++ )
			tree.Nodes.Add( i.ToString(), i.ToString() );

		// Before the tree is shown the request leaves TopNode on the first node.
		tree.ScrollNodeIntoView( tree.Nodes[ 40 ], false );
		Assert.Same( tree.Nodes[ 0 ], tree.TopNode );

		using ( Form form = Host.Show( tree, 121, 97 ) )
		{
			int top = tree.VisibleNodesArray.IndexOf( tree.TopNode );
			// After the first paint node 40 is the last row of the page: TopNode's index plus
			// RowsPerPage minus one.
			Assert.Equal( 40, top + tree.RowsPerPage - 1 );
		}
	}
}
