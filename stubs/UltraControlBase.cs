// Stand-in for the framework that UltraTree is built on (namespace Infragistics.Win and the
// namespaces that only hold interfaces): only the members the control calls, written from its callers.
using System;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Shared;
using Infragistics.Win.AppStyling;

namespace Infragistics.Win
{
	/// <summary>
	/// Data of the PropertyChanged event: the change and its trigger chain.
	/// </summary>
	public class PropertyChangedEventArgs : EventArgs
	{
		private PropChangeInfo changeInfo;

		/// <summary>Creates the event data for <paramref name="changeInfo"/>.</summary>
		public PropertyChangedEventArgs( PropChangeInfo changeInfo )
		{
			this.changeInfo = changeInfo;
		}

		/// <summary>The change.</summary>
		public PropChangeInfo ChangeInfo { get { return this.changeInfo; } }
	}

	/// <summary>
	/// Handles a control's PropertyChanged event.
	/// </summary>
	public delegate void PropertyChangedEventHandler( object sender, PropertyChangedEventArgs e );

	/// <summary>
	/// A control that draws itself through a tree of UI elements and reports property changes.
	/// </summary>
	public abstract class UltraControlBase : Control
	{
		private ComponentRole componentRole;

		/// <summary>
		/// Raised when a property of the control, or of one of its sub-objects, changes.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// The element that covers the control's client area.
		/// </summary>
		protected abstract ControlUIElementBase ControlUIElement { get; }

		/// <summary>
		/// The control's application styling role, created once by CreateComponentRole.
		/// </summary>
		protected ComponentRole ComponentRole
		{
			get
			{
				if ( this.componentRole == null )
					this.componentRole = this.CreateComponentRole();

				return this.componentRole;
			}
		}

		/// <summary>
		/// Creates the control's application styling role; null when it has none.
		/// </summary>
		protected virtual ComponentRole CreateComponentRole()
		{
			return null;
		}

		/// <summary>
		/// Raises the PropertyChanged event.
		/// </summary>
		protected virtual void OnPropertyChanged( PropertyChangedEventArgs e )
		{
			if ( this.PropertyChanged != null )
				this.PropertyChanged( this, e );
		}

		/// <summary>
		/// Reports that the property <paramref name="propId"/> changed.
		/// </summary>
		protected void NotifyPropChange( object propId )
		{
			this.NotifyPropChange( propId, null );
		}

		/// <summary>
		/// Reports that the property <paramref name="propId"/> changed because of <paramref name="trigger"/>.
		/// </summary>
		protected void NotifyPropChange( object propId, PropChangeInfo trigger )
		{
			this.OnPropertyChanged( new PropertyChangedEventArgs( new PropChangeInfo( this, propId, trigger ) ) );
		}

		/// <summary>
		/// Keeps the element's rectangle equal to the client rectangle.
		/// </summary>
		protected override void OnResize( EventArgs e )
		{
			this.ControlUIElement.Rect = this.ClientRectangle;
			base.OnResize( e );
		}

		/// <summary>
		/// Draws the element.
		/// </summary>
		protected override void OnPaint( PaintEventArgs e )
		{
			ControlUIElementBase element = this.ControlUIElement;
			element.Rect = this.ClientRectangle;
			element.Draw( e.Graphics );
			base.OnPaint( e );
		}
	}

	/// <summary>
	/// How far a control may scroll.
	/// </summary>
	public enum ScrollBounds
	{
		/// <summary>The control's own default.</summary>
		Default
	}

	/// <summary>
	/// Data of a mouse press on an embedded editor's element.
	/// </summary>
	public class EmbeddableMouseDownEventArgs : EventArgs
	{
		private UIElement embeddableElement;
		private MouseEventArgs mouseArgs;
		private bool isButton;
		private bool eatMessage;

		/// <summary>Creates the event data.</summary>
		public EmbeddableMouseDownEventArgs( UIElement embeddableElement, MouseEventArgs mouseArgs, bool isButton )
		{
			this.embeddableElement = embeddableElement;
			this.mouseArgs = mouseArgs;
			this.isButton = isButton;
		}

		/// <summary>The element pressed.</summary>
		public UIElement EmbeddableElement { get { return this.embeddableElement; } }

		/// <summary>The mouse data.</summary>
		public MouseEventArgs MouseArgs { get { return this.mouseArgs; } }

		/// <summary>Whether the press is on a button of the editor.</summary>
		public bool IsButton { get { return this.isButton; } }

		/// <summary>Whether the press is not handed on.</summary>
		public bool EatMessage { get { return this.eatMessage; } set { this.eatMessage = value; } }
	}

	/// <summary>
	/// Plain stand-in: the grid-bag layout engine is not rebuilt, so no item is ever moved.
	/// </summary>
	public class GridBagLayoutDragManager
	{
		/// <summary>
		/// Would move <paramref name="item"/> so it overlaps no other item; does nothing here.
		/// </summary>
		public static void EnsureItemDoesntOverlap( object item, bool moveOthers, bool checkX, bool checkY )
		{
		}
	}

	/// <summary>A control that manages a selection.</summary>
	public interface ISelectionManager
	{
	}

	/// <summary>A control that scrolls.</summary>
	public interface IScrollableControl
	{
	}

	/// <summary>A control that provides image lists.</summary>
	public interface IImageListProvider
	{
	}
}

namespace Infragistics.Win.UltraWinEditors
{
	/// <summary>A control that owns a text box used without notifications.</summary>
	public interface ISilentTextBoxOwner
	{
	}

	/// <summary>A control whose values are validated.</summary>
	public interface IValidatorClient
	{
	}
}

namespace Infragistics.Win.Touch
{
	/// <summary>A control that consumes touch gestures.</summary>
	public interface IGestureConsumer
	{
	}
}
