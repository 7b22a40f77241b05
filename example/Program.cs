using System;
using System.Windows.Forms;
using Infragistics.Win.UltraWinTree;

// One form that hosts an UltraTree with a few nodes on three levels, added out of order and sorted.
static class Program
{
	[STAThread]
	static void Main()
	{
		Form form = new Form();
		form.Text = "UltraTree example";

		UltraTree tree = new UltraTree();
		tree.Dock = DockStyle.Fill;

		UltraTreeNode fruit = tree.Nodes.Add( "fruit", "Fruit" );
		fruit.Nodes.Add( "pear", "Pear" );
		fruit.Nodes.Add( "apple", "Apple" ).Nodes.Add( "gala", "Gala" );
		fruit.Nodes.Add( "fig", "Fig" );
		tree.Nodes.Add( "vegetables", "Vegetables" ).Nodes.Add( "leek", "Leek" );
		tree.Nodes.Add( "bread", "Bread" );
		fruit.Expanded = true;

		tree.Override.Sort = SortType.Ascending;

		form.Controls.Add( tree );
		form.Shown += delegate { tree.Focus(); };
		Application.Run( form );
	}
}
