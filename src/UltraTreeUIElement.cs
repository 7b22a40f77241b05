using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win.AppStyling.Runtime;

namespace Infragistics.Win.UltraWinTree
{
	#region UltraTreeUIElement

	/// <summary>
	/// The element that covers the tree: its back colour, its border and one element per node in view.
	/// </summary>
	public class UltraTreeUIElement : ControlUIElementBase
	{
		private UltraTree tree;

		internal UltraTreeUIElement( UltraTree tree ) : base( tree )
		{
			this.tree = tree;
		}

		/// <summary>
		/// The tree's resolved border style.
		/// </summary>
		public override UIElementBorderStyle BorderStyle
		{
			get { return this.tree.BorderStyleResolved; }
		}

		/// <summary>
		/// Resolves the border colour as the tree's border and the other colours as its client area.
		/// </summary>
		protected override void InitAppearance( ref AppearanceData appData, ref AppearancePropFlags requestedProps )
		{
			AppearancePropFlags borderProps = requestedProps;
			this.tree.ResolveBorderProperties( ref appData, ref borderProps );

			requestedProps &= ~ApplicationStylingUtilities.BorderPropFlags;
			this.tree.ResolveClientAreaAppearance( ref appData, ref requestedProps );
		}

		/// <summary>
		/// Positions one element per visible node from the top node down, while the rows fit.
		/// </summary>
		protected override void PositionChildElements()
		{
			List<UltraTreeNode> visibleNodes = this.tree.VisibleNodesArray;

			if ( this.tree.VisibleNodesManager.IsScrollSizeDirty )
				this.tree.OnResizeHelper();

			Rectangle inside = this.RectInsideBorders;
			int height = this.tree.ItemHeight;

			if ( !this.tree.AllVisibleNodesAreInView )
				inside.Width -= this.tree.ScrollbarControl.VerticalScroll.Width;

			this.ChildElements.Clear();

			for ( int i = Math.Max( 0, visibleNodes.IndexOf( this.tree.TopNode ) ), y = inside.Y;
				i < visibleNodes.Count && y + height <= inside.Bottom; i++, y += height )
			{
				this.ChildElements.Add( new UltraTreeNodeUIElement( this, visibleNodes[ i ], new Rectangle( inside.X, y, inside.Width, height ) ) );
			}
		}
	}

	#endregion // UltraTreeUIElement

	#region UltraTreeNodeUIElement

	/// <summary>
	/// The row of one node: its expansion indicator, its text, its selection and its focus rectangle.
	/// </summary>
	internal class UltraTreeNodeUIElement : UIElement
	{
		private UltraTreeNode node;

		internal UltraTreeNodeUIElement( UIElement parent, UltraTreeNode node, Rectangle rect ) : base( parent )
		{
			this.node = node;
			this.Rect = rect;
		}

		internal UltraTreeNode Node
		{
			get { return this.node; }
		}

		protected override void InitAppearance( ref AppearanceData appData, ref AppearancePropFlags requestedProps )
		{
			requestedProps &= AppearancePropFlags.ForeColor;
			this.node.Control.ResolveClientAreaAppearance( ref appData, ref requestedProps );
		}

		protected override void DrawForeground( Graphics graphics, ref AppearanceData appData )
		{
			UltraTree tree = this.node.Control;
			Rectangle rect = this.Rect;
			int x = rect.X + this.node.Level * tree.indent;

			if ( this.node.HasNodes )
			{
				Image indicator = tree.GetExpansionIndicator( this.node.Expanded );
				graphics.DrawImage( indicator, x + ( tree.indent - indicator.Width ) / 2, rect.Y + ( rect.Height - indicator.Height ) / 2 );
			}

			Rectangle textRect = new Rectangle( x + tree.indent, rect.Y,
				TextRenderer.MeasureText( graphics, this.node.Text, tree.Font ).Width, rect.Height );
			Color foreColor = appData.ForeColor;

			if ( this.node.Selected && ( tree.Focused || !tree.hideSelection ) )
			{
				graphics.FillRectangle( SystemBrushes.Highlight, textRect );
				foreColor = SystemColors.HighlightText;
			}

			TextRenderer.DrawText( graphics, this.node.Text, tree.Font, textRect, foreColor,
				TextFormatFlags.VerticalCenter | TextFormatFlags.NoPrefix );

			if ( tree.Focused && this.node == tree.ActiveNode )
				ControlPaint.DrawFocusRectangle( graphics, textRect );
		}
	}

	#endregion // UltraTreeNodeUIElement

	#region UltraTreeNodeCellUIElement

	/// <summary>
	/// The element of a node's cell. Columns and cells are not built: none is created.
	/// </summary>
	internal class UltraTreeNodeCellUIElement : UIElement
	{
		internal UltraTreeNodeCellUIElement( UIElement parent ) : base( parent )
		{
		}
	}

	#endregion // UltraTreeNodeCellUIElement
}
