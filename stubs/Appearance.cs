// Stand-in for the framework that UltraTree is built on (namespace Infragistics.Win, appearances):
// only the members the control calls, written from its callers.
using System;
using System.Collections.Generic;
using System.Drawing;
using Infragistics.Shared;

namespace Infragistics.Win
{
	/// <summary>
	/// Ids of the appearance properties.
	/// </summary>
	public enum AppearancePropIds
	{
		/// <summary>BackColor.</summary>
		BackColor,
		/// <summary>ForeColor.</summary>
		ForeColor,
		/// <summary>BorderColor.</summary>
		BorderColor,
		/// <summary>BorderAlpha.</summary>
		BorderAlpha,
		/// <summary>FontData.</summary>
		FontData
	}

	/// <summary>
	/// The appearance properties asked of a resolution.
	/// </summary>
	[Flags]
	public enum AppearancePropFlags
	{
		/// <summary>BackColor.</summary>
		BackColor = 1,
		/// <summary>ForeColor.</summary>
		ForeColor = 2,
		/// <summary>BorderColor.</summary>
		BorderColor = 4
	}

	/// <summary>
	/// Resolved appearance values.
	/// </summary>
	public struct AppearanceData
	{
		/// <summary>The back colour.</summary>
		public Color BackColor;
		/// <summary>The fore colour.</summary>
		public Color ForeColor;
		/// <summary>The border colour.</summary>
		public Color BorderColor;
	}

	/// <summary>
	/// Colours of an object; a change notifies its AppearancePropIds.
	/// </summary>
	public abstract class AppearanceBase : SubObjectBase
	{
		private Color backColor = Color.Empty;
		private Color foreColor = Color.Empty;
		private Color borderColor = Color.Empty;

		/// <summary>The back colour; Empty when not set.</summary>
		public Color BackColor
		{
			get { return this.backColor; }
			set { this.Set( ref this.backColor, value, AppearancePropIds.BackColor ); }
		}

		/// <summary>The fore colour; Empty when not set.</summary>
		public Color ForeColor
		{
			get { return this.foreColor; }
			set { this.Set( ref this.foreColor, value, AppearancePropIds.ForeColor ); }
		}

		/// <summary>The border colour; Empty when not set.</summary>
		public Color BorderColor
		{
			get { return this.borderColor; }
			set { this.Set( ref this.borderColor, value, AppearancePropIds.BorderColor ); }
		}

		private void Set( ref Color field, Color value, AppearancePropIds propId )
		{
			if ( field != value )
			{
				field = value;
				this.NotifyPropChange( propId );
			}
		}

		/// <summary>Whether a value other than its default is set.</summary>
		public bool ShouldSerialize()
		{
			return !this.backColor.IsEmpty || !this.foreColor.IsEmpty || !this.borderColor.IsEmpty;
		}

		/// <summary>
		/// Copies the set values that are still requested into <paramref name="appData"/> and
		/// takes them out of <paramref name="requestedProps"/>.
		/// </summary>
		public void MergeData( ref AppearanceData appData, ref AppearancePropFlags requestedProps )
		{
			Merge( ref appData.BackColor, this.backColor, AppearancePropFlags.BackColor, ref requestedProps );
			Merge( ref appData.ForeColor, this.foreColor, AppearancePropFlags.ForeColor, ref requestedProps );
			Merge( ref appData.BorderColor, this.borderColor, AppearancePropFlags.BorderColor, ref requestedProps );
		}

		/// <summary>
		/// Sets <paramref name="target"/> to <paramref name="value"/> when <paramref name="flag"/> is still
		/// requested and the value is set, and takes the flag out of <paramref name="requestedProps"/>.
		/// </summary>
		public static void Merge( ref Color target, Color value, AppearancePropFlags flag, ref AppearancePropFlags requestedProps )
		{
			if ( ( requestedProps & flag ) != 0 && !value.IsEmpty )
			{
				target = value;
				requestedProps &= ~flag;
			}
		}
	}

	/// <summary>
	/// An appearance, kept in an AppearancesCollection under its key when shared.
	/// </summary>
	public class Appearance : AppearanceBase
	{
		private string key;

		/// <summary>Creates an appearance with the key <paramref name="key"/>.</summary>
		public Appearance( string key )
		{
			this.key = key;
		}

		/// <summary>The key of a shared appearance.</summary>
		public string Key { get { return this.key; } }
	}

	/// <summary>
	/// Keyed appearances shared by the objects of a control; their changes come from the collection.
	/// </summary>
	public class AppearancesCollection : SubObjectBase
	{
		private List<Appearance> list = new List<Appearance>();

		/// <summary>Creates the collection of the appearances of <paramref name="owner"/>.</summary>
		public AppearancesCollection( object owner )
		{
		}

		/// <summary>The number of appearances.</summary>
		public int Count { get { return this.list.Count; } }

		/// <summary>The appearance at <paramref name="index"/>.</summary>
		public Appearance this[ int index ] { get { return this.list[ index ]; } }

		/// <summary>The appearance with the key <paramref name="key"/>, or null.</summary>
		public Appearance this[ string key ] { get { return this.list.Find( a => a.Key == key ); } }

		/// <summary>Adds a new shared appearance with the key <paramref name="key"/>.</summary>
		public Appearance Add( string key )
		{
			Appearance appearance = new Appearance( key );
			appearance.SubObjectPropChanged += this.OnAppearancePropChanged;
			this.list.Add( appearance );
			return appearance;
		}

		private void OnAppearancePropChanged( PropChangeInfo propChange )
		{
			this.NotifyPropChange( propChange.PropId, propChange );
		}
	}

	/// <summary>
	/// Holds an object's appearance: its own, created on first use, or a shared one assigned to it.
	/// Changes of the held appearance are handed on as they come (their source is the appearance).
	/// </summary>
	public class AppearanceHolder : SubObjectBase
	{
		private AppearanceBase appearance;
		private AppearancesCollection collection;

		/// <summary>The collection the shared appearances come from.</summary>
		public AppearancesCollection Collection
		{
			get { return this.collection; }
			set { this.collection = value; }
		}

		/// <summary>The held appearance; an own one is created when none is held.</summary>
		public AppearanceBase Appearance
		{
			get
			{
				if ( this.appearance == null )
					this.Appearance = new Appearance( null );

				return this.appearance;
			}
			set
			{
				if ( this.appearance != null )
					this.appearance.SubObjectPropChanged -= this.OnSubObjectPropChanged;

				this.appearance = value;

				if ( this.appearance != null )
					this.appearance.SubObjectPropChanged += this.OnSubObjectPropChanged;
			}
		}

		/// <summary>The held appearance, or null; never creates one.</summary>
		public AppearanceBase RootAppearance { get { return this.appearance; } }

		/// <summary>Whether an appearance is held.</summary>
		public bool HasAppearance { get { return this.appearance != null; } }

		/// <summary>Whether the held appearance has a value other than its default.</summary>
		public bool ShouldSerialize()
		{
			return this.appearance != null && this.appearance.ShouldSerialize();
		}

		/// <summary>Lets go of the held appearance.</summary>
		public void Reset()
		{
			this.Appearance = null;
		}
	}
}
