// Stand-in for the framework that UltraTree is built on (namespaces Infragistics.Win.AppStyling and
// .Runtime): only the members the control calls, written from its callers. The style library is held
// in memory; loading style files is not rebuilt.
using System;
using System.Collections.Generic;

namespace Infragistics.Win.AppStyling
{
	/// <summary>
	/// Whether the style library's settings or the control's come first.
	/// </summary>
	public enum ResolutionOrder
	{
		/// <summary>Not set: StyleSheetThenControl.</summary>
		Default,
		/// <summary>The style library's settings, then the control's.</summary>
		StyleSheetThenControl,
		/// <summary>The control's settings, then the style library's.</summary>
		ControlThenStyleSheet,
		/// <summary>Only the style library's settings.</summary>
		StyleSheetOnly,
		/// <summary>Only the control's settings.</summary>
		ControlOnly
	}

	/// <summary>
	/// Which sources a resolution looks at, and in what order.
	/// </summary>
	public class ResolutionOrderInfo
	{
		private ResolutionOrder order;

		/// <summary>Creates the information of <paramref name="order"/>.</summary>
		public ResolutionOrderInfo( ResolutionOrder order )
		{
			this.order = order == ResolutionOrder.Default ? ResolutionOrder.StyleSheetThenControl : order;
		}

		/// <summary>Whether the style library is looked at before the control.</summary>
		public bool UseStyleBefore
		{
			get { return this.order == ResolutionOrder.StyleSheetThenControl || this.order == ResolutionOrder.StyleSheetOnly; }
		}

		/// <summary>Whether the control is looked at.</summary>
		public bool UseControlInfo
		{
			get { return this.order != ResolutionOrder.StyleSheetOnly; }
		}

		/// <summary>Whether the style library is looked at after the control.</summary>
		public bool UseStyleAfter
		{
			get { return this.order == ResolutionOrder.ControlThenStyleSheet; }
		}
	}

	/// <summary>
	/// The settings of one role in the style library.
	/// </summary>
	public class UIRole
	{
		private UIElementBorderStyle borderStyle;

		/// <summary>The border style; Default when the role does not set it.</summary>
		public UIElementBorderStyle BorderStyle
		{
			get { return this.borderStyle; }
			set { this.borderStyle = value; }
		}
	}

	/// <summary>
	/// The style library, held in memory: its resolution order and each role's settings by role name.
	/// </summary>
	public static class StyleLibrary
	{
		private static ResolutionOrder resolutionOrder;
		private static Dictionary<string, UIRole> roles = new Dictionary<string, UIRole>();

		/// <summary>The library's resolution order.</summary>
		public static ResolutionOrder ResolutionOrder
		{
			get { return resolutionOrder; }
			set { resolutionOrder = value; }
		}

		/// <summary>The roles by name.</summary>
		public static Dictionary<string, UIRole> Roles { get { return roles; } }
	}

	/// <summary>
	/// A control's view of the style library: its roles, found by index, are cached until cleared.
	/// </summary>
	public abstract class ComponentRole
	{
		private string[] roleNames;
		private Dictionary<int, UIRole> cachedRoles = new Dictionary<int, UIRole>();

		/// <summary>Creates the view; <paramref name="roleNames"/> are the library names of the roles by index.</summary>
		protected ComponentRole( string[] roleNames )
		{
			this.roleNames = roleNames;
		}

		/// <summary>The library's resolution order.</summary>
		public ResolutionOrderInfo GetResolutionOrderInfo()
		{
			return new ResolutionOrderInfo( StyleLibrary.ResolutionOrder );
		}

		/// <summary>The library's role at <paramref name="roleIndex"/>, or null when the library has none.</summary>
		public UIRole GetRole( int roleIndex )
		{
			UIRole role;

			if ( !this.cachedRoles.TryGetValue( roleIndex, out role ) &&
				StyleLibrary.Roles.TryGetValue( this.roleNames[ roleIndex ], out role ) )
				this.cachedRoles[ roleIndex ] = role;

			return role;
		}

		/// <summary>Drops the cached roles, so that a later change of the library is seen.</summary>
		public void ClearCachedPropertyValues()
		{
			this.cachedRoles.Clear();
		}
	}
}

namespace Infragistics.Win.AppStyling.Runtime
{
	/// <summary>
	/// Helpers of application styling.
	/// </summary>
	public static class ApplicationStylingUtilities
	{
		/// <summary>The appearance properties of a border.</summary>
		public static readonly AppearancePropFlags BorderPropFlags = AppearancePropFlags.BorderColor;
	}
}
