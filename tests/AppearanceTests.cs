/*
 * Checks how the tree's border style and appearance are resolved, serialized, reset and drawn, and
 * how changes made on its sub-objects arrive through PropertyChanged. Pixel checks render the
 * tree's element into a bitmap with Host.Snapshot and sample it through BorderPixel and
 * ClientPixel. The style-library test changes the static StyleLibrary role table and resolution
 * order, so it restores both in a finally block before any other test can see them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Shared;
using Infragistics.Win;
using Appearance = Infragistics.Win.Appearance;
using Infragistics.Win.AppStyling;
using Infragistics.Win.UltraWinTree;
using Xunit;

public class AppearanceTests
{
	/// <summary>
	/// Samples row 0 at mid-width, where the outer line of a Solid, Inset or Raised border is
	/// drawn.
	/// </summary>
	private static Color BorderPixel( UltraTree tree )
	{
		using ( Bitmap bitmap = Host.Snapshot( tree ) )
			return bitmap.GetPixel( tree.Width / 2, 0 );
	}

	/// <summary>
	/// Samples 10 pixels above the bottom edge at mid-width, inside any border; the test that uses
	/// it adds no nodes, so the pixel shows the resolved back colour.
	/// </summary>
	private static Color ClientPixel( UltraTree tree )
	{
		using ( Bitmap bitmap = Host.Snapshot( tree ) )
			return bitmap.GetPixel( tree.Width / 2, tree.Height - 10 );
	}

	[Fact]
	public void BorderStyleIsSetResetAndDrawn()
	{
		UltraTree tree = new UltraTree();
		// The red border colour is set up front so that BorderPixel should read red, not the
		// WindowFrame fallback, whenever the border is Solid.
		tree.Appearance.BorderColor = Color.Red;

		using ( Form form = Host.Show( tree ) )
		{
			Assert.Throws<InvalidEnumArgumentException>( () => tree.BorderStyle = (UIElementBorderStyle)99 );

			tree.BorderStyle = UIElementBorderStyle.Solid;
			// After an explicit set the property serializes; ResetBorderStyle further down clears
			// that again.
			Assert.True( TypeDescriptor.GetProperties( tree )[ "BorderStyle" ].ShouldSerializeValue( tree ) );
			Assert.Equal( Color.Red.ToArgb(), BorderPixel( tree ).ToArgb() );

			tree.BorderStyle = UIElementBorderStyle.None;
			// With no border the top row is plain client area, so it reads the default window back
			// colour.
			Assert.Equal( SystemColors.Window.ToArgb(), BorderPixel( tree ).ToArgb() );

			tree.BorderStyle = UIElementBorderStyle.Raised;
			// A Raised 3D border's outer top line is expected in SystemColors.Control, not in the
			// red border colour, so the 3D styles take no colour from BorderColor.
			Assert.Equal( SystemColors.Control.ToArgb(), BorderPixel( tree ).ToArgb() );

			tree.ResetBorderStyle();
			Assert.False( TypeDescriptor.GetProperties( tree )[ "BorderStyle" ].ShouldSerializeValue( tree ) );
			// After the reset nothing is serialized and the resolved style falls back to Inset.
			Assert.Equal( UIElementBorderStyle.Inset, tree.BorderStyleResolved );
		}
	}

	[Fact]
	public void BorderStyleResolvesThroughTheStyleLibraryInItsOrder()
	{
		UltraTree tree = new UltraTree();
		UIRole role = new UIRole();

		try
		{
			// The role and the control ask for different styles, Raised and Solid, so each
			// assertion shows which side the current resolution order lets win.
			role.BorderStyle = UIElementBorderStyle.Raised;
			StyleLibrary.Roles[ "TreeControlArea" ] = role;
			tree.BorderStyle = UIElementBorderStyle.Solid;

			// Under the default order the style sheet's Raised beats the control's Solid.
			Assert.Equal( UIElementBorderStyle.Raised, tree.BorderStyleResolved );

			StyleLibrary.ResolutionOrder = ResolutionOrder.ControlThenStyleSheet;
			// ControlThenStyleSheet lets the control's own Solid win; after ResetBorderStyle the
			// control has no value, so the role's Raised is used.
			Assert.Equal( UIElementBorderStyle.Solid, tree.BorderStyleResolved );

			tree.ResetBorderStyle();
			Assert.Equal( UIElementBorderStyle.Raised, tree.BorderStyleResolved );

			StyleLibrary.ResolutionOrder = ResolutionOrder.ControlOnly;
			// ControlOnly ignores the role, so with the control reset the style falls back to
			// Inset.
			Assert.Equal( UIElementBorderStyle.Inset, tree.BorderStyleResolved );

			StyleLibrary.ResolutionOrder = ResolutionOrder.StyleSheetOnly;
			// StyleSheetOnly ignores the control's Solid, and a role set to Default supplies
			// nothing, so the result is again Inset.
			tree.BorderStyle = UIElementBorderStyle.Solid;
			role.BorderStyle = UIElementBorderStyle.Default;
			Assert.Equal( UIElementBorderStyle.Inset, tree.BorderStyleResolved );
		}
		finally
		{
			// Clears the static role table and order so later tests resolve against the defaults.
			StyleLibrary.Roles.Clear();
			StyleLibrary.ResolutionOrder = ResolutionOrder.Default;
		}
	}

	[Fact]
	public void AppearanceColoursTheTreeAndResets()
	{
		UltraTree tree = new UltraTree();

		using ( Form form = Host.Show( tree ) )
		{
			// A new tree has no appearance worth serializing.
			Assert.False( tree.ShouldSerializeAppearance() );

			tree.Appearance.BackColor = Color.Beige;
			// The appearance's back colour is read back through BackColor and is also what the
			// client area paints.
			Assert.Equal( Color.Beige, tree.BackColor );
			Assert.Equal( Color.Beige.ToArgb(), ClientPixel( tree ).ToArgb() );
			Assert.True( tree.ShouldSerializeAppearance() );

			Appearance shared = tree.Appearances.Add( "shared" );
			// Assigning a named appearance from Appearances replaces the tree's own; the named one
			// has no back colour yet, so BackColor resolves to SystemColors.Window.
			tree.Appearance = shared;
			Assert.Equal( SystemColors.Window, tree.BackColor );

			// Later edits to the shared appearance reach the tree without reassigning it.
			shared.BackColor = Color.Green;
			Assert.Equal( Color.Green, tree.BackColor );
			Assert.Equal( Color.Green.ToArgb(), ClientPixel( tree ).ToArgb() );

			// ResetAppearance drops the appearance altogether, not just its colours.
			tree.ResetAppearance();
			Assert.False( tree.HasAppearance );
			Assert.False( tree.ShouldSerializeAppearance() );
			Assert.Equal( SystemColors.Window, tree.BackColor );
		}
	}

	[Fact]
	public void SubObjectChangesReachPropertyChangedWithTheirTriggers()
	{
		UltraTree tree = new UltraTree();
		UltraTreeNode child = tree.Nodes.Add( "a", "a" ).Nodes.Add( "b", "b" );
		Appearance shared = tree.Appearances.Add( "shared" );
		List<PropChangeInfo> changes = new List<PropChangeInfo>();
		tree.TopNode = tree.Nodes[ 0 ];
		// The handler is attached after the nodes, the shared appearance and TopNode are set up,
		// so only the five edits below are recorded.
		tree.PropertyChanged += ( sender, e ) => changes.Add( e.ChangeInfo );

		tree.Appearance.BackColor = Color.Red;
		shared.ForeColor = Color.Blue;
		tree.Override.Sort = SortType.Ascending;
		tree.NodeLevelOverrides[ 1 ].Sort = SortType.Descending;
		child.Text = "c";

		// Each edit yields exactly one PropertyChanged, with the tree as source and the id of the
		// tree property that owns the edited object, in edit order.
		Assert.Equal( new object[] { PropertyIds.Appearance, PropertyIds.Appearances, PropertyIds.Override, PropertyIds.NodeLevelOverrides, PropertyIds.Nodes },
			changes.ConvertAll( c => c.PropId ) );
		Assert.True( changes.TrueForAll( c => c.Source == tree ) );
		// The sub-object's own change hangs in the trigger chain: one step down for the appearance
		// and the override, while FindTrigger(null) reaches the innermost change of the deeper
		// chains.
		Assert.Equal( AppearancePropIds.BackColor, changes[ 0 ].Trigger.PropId );
		Assert.Equal( AppearancePropIds.ForeColor, changes[ 1 ].FindTrigger( null ).PropId );
		Assert.Equal( PropertyIds.Sort, changes[ 2 ].Trigger.PropId );
		// A level override's change passes through the NodeLevelOverrides collection, so the
		// Override sits two triggers below the tree's change.
		Assert.IsType<Override>( changes[ 3 ].Trigger.Trigger.Source );
		// A node's text change surfaces under Nodes, with the node itself as the innermost source.
		Assert.Same( child, changes[ 4 ].FindTrigger( null ).Source );
		Assert.Equal( PropertyIds.Text, changes[ 4 ].FindTrigger( null ).PropId );
	}
}
