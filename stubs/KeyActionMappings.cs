// Stand-in for the framework that UltraTree is built on (namespace Infragistics.Win, keyboard tables):
// only the members the control calls, written from its callers.
using System;
using System.Collections;
using System.Windows.Forms;

namespace Infragistics.Win
{
	/// <summary>
	/// The modifier keys a key mapping looks at.
	/// </summary>
	[Flags]
	public enum SpecialKeys
	{
		/// <summary>Shift.</summary>
		Shift = 1,
		/// <summary>Ctrl.</summary>
		Ctrl = 2,
		/// <summary>Alt.</summary>
		Alt = 4,
		/// <summary>Shift, Ctrl and Alt.</summary>
		All = Shift | Ctrl | Alt
	}

	/// <summary>
	/// One key mapping: the key, the action, and the states and special keys that must be absent or present.
	/// </summary>
	public abstract class KeyActionMappingBase
	{
		private Keys keyCode;
		private Enum actionCode;
		private long stateDisallowed;
		private long stateRequired;
		private SpecialKeys specialKeysDisallowed;
		private SpecialKeys specialKeysRequired;

		/// <summary>Creates the mapping.</summary>
		protected KeyActionMappingBase( Keys keyCode, Enum actionCode, long stateDisallowed, long stateRequired,
			SpecialKeys specialKeysDisallowed, SpecialKeys specialKeysRequired )
		{
			this.keyCode = keyCode;
			this.actionCode = actionCode;
			this.stateDisallowed = stateDisallowed;
			this.stateRequired = stateRequired;
			this.specialKeysDisallowed = specialKeysDisallowed;
			this.specialKeysRequired = specialKeysRequired;
		}

		/// <summary>The key.</summary>
		public Keys KeyCode { get { return this.keyCode; } }

		/// <summary>The action performed.</summary>
		public Enum ActionCode { get { return this.actionCode; } }

		/// <summary>States that must all be absent.</summary>
		public long StateDisallowed { get { return this.stateDisallowed; } }

		/// <summary>States that must all be present.</summary>
		public long StateRequired { get { return this.stateRequired; } }

		/// <summary>Special keys that must all be up.</summary>
		public SpecialKeys SpecialKeysDisallowed { get { return this.specialKeysDisallowed; } }

		/// <summary>Special keys that must all be down.</summary>
		public SpecialKeys SpecialKeysRequired { get { return this.specialKeysRequired; } }
	}

	/// <summary>
	/// The states in which an action may be performed.
	/// </summary>
	public class ActionStateMapping
	{
		private Enum action;
		private long stateDisallowed;
		private long stateRequired;

		/// <summary>Creates the entry of <paramref name="action"/>.</summary>
		public ActionStateMapping( Enum action, long stateDisallowed, long stateRequired )
		{
			this.action = action;
			this.stateDisallowed = stateDisallowed;
			this.stateRequired = stateRequired;
		}

		/// <summary>Whether <paramref name="state"/> has none of the disallowed states and all of the required ones.</summary>
		public bool IsMet( long state )
		{
			return ( state & this.stateDisallowed ) == 0 && ( state & this.stateRequired ) == this.stateRequired;
		}

		/// <summary>The action.</summary>
		public Enum Action { get { return this.action; } }
	}

	/// <summary>
	/// The action-state table of a control.
	/// </summary>
	public class ActionStateMappingsCollection
	{
		private ActionStateMapping[] mappings;

		/// <summary>Creates the table.</summary>
		public ActionStateMappingsCollection( ActionStateMapping[] mappings )
		{
			this.mappings = mappings;
		}

		/// <summary>
		/// Whether <paramref name="action"/> may be performed in <paramref name="state"/>: when any of its
		/// entries is met, or when it has no entry.
		/// </summary>
		public bool IsActionAllowed( Enum action, long state )
		{
			bool hasEntry = false;

			foreach ( ActionStateMapping mapping in this.mappings )
			{
				if ( object.Equals( mapping.Action, action ) )
				{
					if ( mapping.IsMet( state ) )
						return true;

					hasEntry = true;
				}
			}

			return !hasEntry;
		}
	}

	/// <summary>
	/// A control's key mappings, loaded on first use, and its action-state table.
	/// </summary>
	public abstract class KeyActionMappingsBase : IEnumerable
	{
		private ArrayList list;
		private bool loaded;
		private ActionStateMappingsCollection actionStateMappings;

		/// <summary>Creates the collection with room for <paramref name="initialCapacity"/> mappings.</summary>
		protected KeyActionMappingsBase( int initialCapacity )
		{
			this.list = new ArrayList( initialCapacity );
		}

		/// <summary>Adds the default mappings.</summary>
		public abstract void LoadDefaultMappings();

		/// <summary>Creates the action-state table.</summary>
		protected abstract ActionStateMappingsCollection CreateActionStateMappingsCollection();

		/// <summary>Loads the default mappings the first time.</summary>
		protected void VerifyMappingsAreLoaded()
		{
			if ( !this.loaded )
			{
				this.loaded = true;
				this.LoadDefaultMappings();
			}
		}

		/// <summary>The mappings.</summary>
		protected IList List { get { return this.list; } }

		/// <summary>The mapping at <paramref name="index"/>.</summary>
		protected object GetItem( int index )
		{
			return this.list[ index ];
		}

		/// <summary>The number of mappings.</summary>
		public int Count
		{
			get
			{
				this.VerifyMappingsAreLoaded();
				return this.list.Count;
			}
		}

		/// <summary>Adds <paramref name="mapping"/> at the end.</summary>
		public void Add( KeyActionMappingBase mapping )
		{
			this.list.Add( mapping );
		}

		/// <summary>Copies the mappings into <paramref name="array"/> from <paramref name="index"/> on.</summary>
		public void CopyTo( Array array, int index )
		{
			this.VerifyMappingsAreLoaded();
			this.list.CopyTo( array, index );
		}

		/// <summary>Whether <paramref name="action"/> may be performed in <paramref name="state"/>.</summary>
		public bool IsActionAllowed( Enum action, long state )
		{
			if ( this.actionStateMappings == null )
				this.actionStateMappings = this.CreateActionStateMappingsCollection();

			return this.actionStateMappings.IsActionAllowed( action, state );
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			this.VerifyMappingsAreLoaded();
			return this.list.GetEnumerator();
		}
	}
}
