/*
 * Provides the Host helpers that the other test classes use to show, pump and snapshot a tree, and
 * checks a new tree's defaults, its painting, the properties it hides and its designer metadata.
 * Show docks the tree on a form and pumps messages so it has resized and painted before the caller
 * asserts; Snapshot redraws the tree's element into an off-screen bitmap of the tree's size.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Shared;
using Infragistics.Win.UltraWinTree;
using Xunit;

// WinForms under Mono is single-threaded.
[assembly: CollectionBehavior( DisableTestParallelization = true )]

public static class Host
{
	// Shows tree on a form of the given client size and lets it paint.
	public static Form Show( UltraTree tree, int width = 200, int height = 200 )
	{
		Form form = new Form();
		form.ClientSize = new Size( width, height );
		tree.Dock = DockStyle.Fill;
		form.Controls.Add( tree );
		form.Show();
		Pump();
		return form;
	}

	public static void Pump()
	{
		// Each DoEvents handles only the messages already queued, so several passes also handle
		// messages posted while earlier passes ran.
		for ( int i = 0; i < 5; i++ )
			Application.DoEvents();
	}

	public static Bitmap Snapshot( UltraTree tree )
	{
		// Drawing the element directly gives the same pixels whether or not the form is covered on
		// screen; bitmap and client coordinates coincide because the element's Rect is the client
		// rectangle.
		Bitmap bitmap = new Bitmap( tree.Width, tree.Height );
		using ( Graphics graphics = Graphics.FromImage( bitmap ) )
			tree.UIElement.Draw( graphics );
		return bitmap;
	}
}

public class HostTests
{
	[Fact]
	public void NewTreeIsUnlicensedAndPaintsItsBackgroundBorderAndNodes()
	{
		UltraTree tree = new UltraTree();
		Assert.Null( ( (IUltraLicensedComponent)tree ).License );
		// Before it is docked the tree has its default size of 121 by 97.
		Assert.Equal( new Size( 121, 97 ), tree.Size );

		tree.Nodes.Add( "a", "Alpha" );
		tree.Nodes.Add( "b", "Beta" );

		using ( Form form = Host.Show( tree ) )
		{
			Assert.True( tree.HasPainted );
			Assert.Equal( tree.ClientRectangle, tree.UIElement.Rect );
			// One child element per visible node: the two collapsed roots.
			Assert.Equal( 2, tree.UIElement.ChildElements.Count );

			using ( Bitmap bitmap = Host.Snapshot( tree ) )
			{
				Assert.Equal( SystemColors.Window.ToArgb(), bitmap.GetPixel( tree.Width / 2, tree.Height - 10 ).ToArgb() );
				// The top row shows ControlDark, the outer line of the default sunken border,
				// while the lower client area shows the window colour.
				Assert.Equal( SystemColors.ControlDark.ToArgb(), bitmap.GetPixel( tree.Width / 2, 0 ).ToArgb() );
			}
		}
	}

	[Fact]
	public void HiddenPropertiesReadEmptyAndRefuseWithTheirMessages()
	{
		UltraTree tree = new UltraTree();

		// ForeColor and Text read back empty and refuse to be set; the messages point to
		// Appearance and to the nodes instead.
		Assert.Equal( Color.Empty, tree.ForeColor );
		Assert.Equal( "", tree.Text );
		Assert.Null( tree.About );
		Assert.Contains( "Appearance", Assert.Throws<NotSupportedException>( () => tree.ForeColor = Color.Red ).Message );
		Assert.Contains( "nodes", Assert.Throws<NotSupportedException>( () => tree.Text = "x" ).Message );

		// BackColor and Cursor, by contrast, are still passed on to the base Control.
		tree.BackColor = Color.Red;
		tree.Cursor = Cursors.Hand;
		Assert.Equal( Color.Red, ( (Control)tree ).BackColor );
		Assert.Equal( Cursors.Hand, ( (Control)tree ).Cursor );
	}

	[Fact]
	public void DesignerMetadataResolvesToLocalizedText()
	{
		PropertyDescriptorCollection properties = TypeDescriptor.GetProperties( typeof( UltraTree ) );

		// The designer gets finished description and category text for the properties and for the
		// class.
		Assert.Equal( "Determines the border style of the control.", properties[ "BorderStyle" ].Description );
		Assert.Equal( "Appearance", properties[ "BorderStyle" ].Category );
		Assert.Equal( "Design", properties[ "About" ].Category );
		AttributeCollection attributes = TypeDescriptor.GetAttributes( typeof( UltraTree ) );
		Assert.Equal( "A tree control that shows hierarchical nodes.", ( (DescriptionAttribute)attributes[ typeof( DescriptionAttribute ) ] ).Description );

		// The toolbox bitmap resolves from the type and is 16 by 16.
		using ( Image image = ( (ToolboxBitmapAttribute)attributes[ typeof( ToolboxBitmapAttribute ) ] ).GetImage( typeof( UltraTree ) ) )
			Assert.Equal( new Size( 16, 16 ), image.Size );
	}
}
