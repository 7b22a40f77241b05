// Stand-in for the framework that UltraTree is built on (namespace Infragistics.Win, UI elements):
// only the members the control calls, written from its callers.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win
{
	/// <summary>
	/// The style of an element's border.
	/// </summary>
	public enum UIElementBorderStyle
	{
		/// <summary>Resolved further.</summary>
		Default,
		/// <summary>No border.</summary>
		None,
		/// <summary>A one pixel line in the border colour.</summary>
		Solid,
		/// <summary>A sunken 3D border.</summary>
		Inset,
		/// <summary>A raised 3D border.</summary>
		Raised
	}

	/// <summary>
	/// A rectangle of a control that draws itself and positions its child elements.
	/// </summary>
	public abstract class UIElement
	{
		private UIElement parent;
		private Rectangle rect;
		private List<UIElement> childElements = new List<UIElement>();
		private bool childElementsDirty = true;

		/// <summary>Creates an element inside <paramref name="parent"/>.</summary>
		protected UIElement( UIElement parent )
		{
			this.parent = parent;
		}

		/// <summary>The element that holds this one, or null.</summary>
		public UIElement Parent { get { return this.parent; } }

		/// <summary>The control the element is drawn on.</summary>
		public virtual Control Control { get { return this.parent == null ? null : this.parent.Control; } }

		/// <summary>The elements inside this one, positioned again after DirtyChildElements.</summary>
		public List<UIElement> ChildElements { get { return this.childElements; } }

		/// <summary>The element's rectangle in the control's client coordinates.</summary>
		public Rectangle Rect
		{
			get { return this.rect; }
			set
			{
				if ( value != this.rect )
				{
					this.rect = value;
					this.childElementsDirty = true;
				}
			}
		}

		/// <summary>The style of the element's border.</summary>
		public virtual UIElementBorderStyle BorderStyle { get { return UIElementBorderStyle.None; } }

		/// <summary>The rectangle inside the border.</summary>
		public Rectangle RectInsideBorders
		{
			get
			{
				Rectangle inside = this.rect;

				switch ( this.BorderStyle )
				{
					case UIElementBorderStyle.Solid:
						inside.Inflate( -1, -1 );
						break;
					case UIElementBorderStyle.Inset:
					case UIElementBorderStyle.Raised:
						inside.Inflate( -2, -2 );
						break;
				}

				return inside;
			}
		}

		/// <summary>Marks the child elements to be positioned again and redraws the element.</summary>
		public void DirtyChildElements()
		{
			this.DirtyChildElements( true );
		}

		/// <summary>Marks the child elements to be positioned again; redraws when <paramref name="invalidate"/>.</summary>
		public void DirtyChildElements( bool invalidate )
		{
			this.childElementsDirty = true;

			if ( invalidate )
				this.Invalidate();
		}

		/// <summary>Redraws the element.</summary>
		public void Invalidate()
		{
			Control control = this.Control;

			if ( control != null )
				control.Invalidate( this.rect );
		}

		/// <summary>Returns the nearest element, this one included, of type <paramref name="type"/>.</summary>
		public UIElement GetAncestor( Type type )
		{
			for ( UIElement element = this; element != null; element = element.parent )
			{
				if ( type.IsInstanceOfType( element ) )
					return element;
			}

			return null;
		}

		/// <summary>Positions the child elements when they are dirty.</summary>
		public void VerifyChildElements()
		{
			if ( this.childElementsDirty )
			{
				this.childElementsDirty = false;
				this.PositionChildElements();
			}
		}

		/// <summary>Creates and positions the child elements.</summary>
		protected virtual void PositionChildElements()
		{
		}

		/// <summary>Resolves the requested properties of the element's appearance.</summary>
		protected virtual void InitAppearance( ref AppearanceData appData, ref AppearancePropFlags requestedProps )
		{
		}

		/// <summary>Draws what the element shows over its back colour.</summary>
		protected virtual void DrawForeground( Graphics graphics, ref AppearanceData appData )
		{
		}

		/// <summary>Draws the back colour, the foreground, the child elements and the border.</summary>
		public void Draw( Graphics graphics )
		{
			this.VerifyChildElements();

			AppearanceData appData = new AppearanceData();
			AppearancePropFlags requestedProps = AppearancePropFlags.BackColor | AppearancePropFlags.ForeColor | AppearancePropFlags.BorderColor;
			this.InitAppearance( ref appData, ref requestedProps );

			if ( !appData.BackColor.IsEmpty )
			{
				using ( Brush brush = new SolidBrush( appData.BackColor ) )
					graphics.FillRectangle( brush, this.rect );
			}

			this.DrawForeground( graphics, ref appData );

			foreach ( UIElement child in this.childElements )
				child.Draw( graphics );

			switch ( this.BorderStyle )
			{
				case UIElementBorderStyle.Solid:
					using ( Pen pen = new Pen( appData.BorderColor.IsEmpty ? SystemColors.WindowFrame : appData.BorderColor ) )
						graphics.DrawRectangle( pen, this.rect.X, this.rect.Y, this.rect.Width - 1, this.rect.Height - 1 );
					break;
				case UIElementBorderStyle.Inset:
					ControlPaint.DrawBorder3D( graphics, this.rect, Border3DStyle.Sunken );
					break;
				case UIElementBorderStyle.Raised:
					ControlPaint.DrawBorder3D( graphics, this.rect, Border3DStyle.Raised );
					break;
			}
		}
	}

	/// <summary>
	/// The element that covers a control's client area.
	/// </summary>
	public abstract class ControlUIElementBase : UIElement
	{
		private Control control;

		/// <summary>Creates the element of <paramref name="control"/>.</summary>
		protected ControlUIElementBase( Control control ) : base( null )
		{
			this.control = control;
		}

		/// <summary>The control the element covers.</summary>
		public override Control Control { get { return this.control; } }
	}
}
