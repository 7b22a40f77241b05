using System;
using System.Collections;
using System.Windows.Forms;


using Infragistics.Shared;


namespace Infragistics.Win.UltraWinTree
{
	#region TreeKeyActionMappings

	/// <summary>
	/// Strongly typed collection of key action mappings.
	/// </summary>
    public class TreeKeyActionMappings : KeyActionMappingsBase
	{
		#region Constructor

		/// <summary>
		/// Constructor.
		/// </summary>
		public TreeKeyActionMappings( )
			: base( 75 )
		{
		}

		#endregion // Constructor

		#region LoadDefaultMappings

		/// <summary>
		/// Overriden. Called the first time the collection is checked
		/// for mapping availability.
		/// </summary>
		public override void LoadDefaultMappings( )
		{
			// Each entry gives a key and the action it triggers, then a mask of tree states that
			// rule the entry out, a mask of states that must be present, and two modifier masks.
			// In modifier pairs such as Ctrl+X for Cut, the fifth argument is every modifier but
			// Ctrl and the sixth is Ctrl. Plain keys pass 0 as the sixth. One key often has
			// several entries that differ only in their masks. For example, Right with
			// NodeHasChildren and without NodeExpandable gives NextNode. Right with NodeExpandable
			// gives ExpandNode under the Alt mask. Right without NodeHasChildren matches the
			// NoAction entry. Editing one mask can make an entry overlap a sibling for the same
			// key, or leave a state that no entry for that key covers. The node entries disallow
			// ActiveCell. The cell entries near the end require ActiveCell and disallow
			// CellInEditMode, so arrow keys do not navigate cells while a cell editor is active.
			// Only the F2 and Escape cell entries require CellInEditMode.
			TreeKeyActionMapping[] mappings = new TreeKeyActionMapping[]
			{
				new TreeKeyActionMapping( 

					Keys.Right, UltraTreeAction.NextNode, 
					UltraTreeState.InEdit | 
					UltraTreeState.NodeExpandable | 
					UltraTreeState.ActiveCell,						// Disallowed states
					UltraTreeState.NodeHasChildren, 				// Required states
					SpecialKeys.All & ~SpecialKeys.Shift,	// Special Keys
					0 ),

				new TreeKeyActionMapping( 

					Keys.Left, UltraTreeAction.ParentNode, 
					UltraTreeState.InEdit | 
					UltraTreeState.NodeExpanded | 
					UltraTreeState.ActiveCell,						// Disallowed states
					UltraTreeState.NodeChild, 						// Required states
					SpecialKeys.All & ~SpecialKeys.Shift,	// Special Keys
					0 ),

				new TreeKeyActionMapping( 

					Keys.Up, UltraTreeAction.PrevNode, 
					UltraTreeState.InEdit |
					UltraTreeState.ActiveCell,						// Disallowed states
					0, 							// Required states
					SpecialKeys.All & ~SpecialKeys.Shift,	// Special Keys
					0 ),

				new TreeKeyActionMapping( 

					Keys.Down, UltraTreeAction.NextNode, 
					UltraTreeState.InEdit |
					UltraTreeState.ActiveCell,						// Disallowed states
					0, 							// Required states
					SpecialKeys.All & ~SpecialKeys.Shift,	// Special Keys
					0 ),

				new TreeKeyActionMapping( 

					Keys.Home, UltraTreeAction.FirstNode, 
					UltraTreeState.InEdit |
					UltraTreeState.ActiveCell,						// Disallowed states
					0, 							// Required states
					SpecialKeys.All & ~SpecialKeys.Shift,	// Special Keys
					0 ),

				new TreeKeyActionMapping( 

					Keys.End, UltraTreeAction.LastNode, 
					UltraTreeState.InEdit |
					UltraTreeState.ActiveCell,						// Disallowed states
					0, 							// Required states
					SpecialKeys.All & ~SpecialKeys.Shift,	// Special Keys
					0 ),
				
				new TreeKeyActionMapping( 

					Keys.Right, UltraTreeAction.ExpandNode, 
					UltraTreeState.InEdit |
					UltraTreeState.ActiveCell,						// Disallowed states
					UltraTreeState.NodeExpandable,					// Required states
					SpecialKeys.Alt,					// Special Keys
					0 ),

				new TreeKeyActionMapping( 

					Keys.Left, UltraTreeAction.CollapseNode, 
					UltraTreeState.InEdit |
					UltraTreeState.ActiveCell,						// Disallowed states
					UltraTreeState.NodeExpanded, 					// Required states
					SpecialKeys.Alt,					// Special Keys
					0 ),

				new TreeKeyActionMapping( 

					Keys.Prior, UltraTreeAction.PageUp, 
					UltraTreeState.InEdit |
					UltraTreeState.ActiveCell,						// Disallowed states
					0, 							// Required states
					SpecialKeys.All & ~SpecialKeys.Shift,	// Special Keys
					0 ),

				new TreeKeyActionMapping( 

					Keys.Next, UltraTreeAction.PageDown, 
					UltraTreeState.InEdit |
					UltraTreeState.ActiveCell, 						// Disallowed states
					0, 							// Required states
					SpecialKeys.All & ~SpecialKeys.Shift,	// Special Keys
					0 ),

				new TreeKeyActionMapping( 

					Keys.Escape, UltraTreeAction.ExitEditMode, 
					UltraTreeState.CellInEditMode,					// Disallowed states
					UltraTreeState.InEdit, 							// Required states
					SpecialKeys.Alt,					// Special Keys
					0 ),

				new TreeKeyActionMapping( 

					Keys.Return, UltraTreeAction.ExitEditModeAndSave, 
					UltraTreeState.CellInEditMode,					// Disallowed states
					UltraTreeState.InEdit, 							// Required states
					SpecialKeys.All & ~SpecialKeys.Shift,	// Special Keys
					0 ),

				new TreeKeyActionMapping( 

					Keys.F2, UltraTreeAction.EnterEditMode, 
					UltraTreeState.InEdit |
					UltraTreeState.ActiveCell,						// Disallowed states
					0, 							// Required states
					SpecialKeys.Alt,					// Special Keys
					0 ),

				new TreeKeyActionMapping( 

					Keys.F2, UltraTreeAction.ExitEditModeAndSave, 
					UltraTreeState.CellInEditMode,					// Disallowed states
					UltraTreeState.InEdit, 							// Required states
					SpecialKeys.Alt,					// Special Keys
					0 ),

				new TreeKeyActionMapping( 

					Keys.Multiply, UltraTreeAction.ExpandAllNode, 
					UltraTreeState.InEdit |
					UltraTreeState.ActiveCell,						// Disallowed states
					0, 							// Required states
					SpecialKeys.All,	// Special Keys
					0 ),
				
				new TreeKeyActionMapping( 

					Keys.Add, UltraTreeAction.ExpandNode, 
					UltraTreeState.InEdit |
					UltraTreeState.ActiveCell,						// Disallowed states
					UltraTreeState.NodeExpandable,					// Required states
					SpecialKeys.Alt,					// Special Keys
					0 ),

				new TreeKeyActionMapping( 

					Keys.Subtract, UltraTreeAction.CollapseNode, 
					UltraTreeState.InEdit |
					UltraTreeState.ActiveCell,						// Disallowed states
					UltraTreeState.NodeExpanded, 					// Required states
					SpecialKeys.Alt,					// Special Keys
					0 ),

				new TreeKeyActionMapping( 

					Keys.Back, UltraTreeAction.ParentNode, 
					UltraTreeState.InEdit |
					UltraTreeState.ActiveCell,						// Disallowed states
					UltraTreeState.NodeChild, 						// Required states
					SpecialKeys.All & ~SpecialKeys.Shift,	// Special Keys
					0 ),

				new TreeKeyActionMapping( 

					Keys.Space, UltraTreeAction.ToggleSelection, 
					UltraTreeState.InEdit |
					UltraTreeState.ActiveCell,						// Disallowed states
					0, 							// Required states
					SpecialKeys.Alt, 					// Special Keys
					SpecialKeys.Ctrl ),

				new TreeKeyActionMapping( 

					Keys.Space, UltraTreeAction.ClearAllSelectedNodes, 
					UltraTreeState.InEdit |
					UltraTreeState.ActiveCell,						// Disallowed states
					0, 							// Required states
					SpecialKeys.All & ~SpecialKeys.Shift,	// Special Keys
					0 ),

				new TreeKeyActionMapping( 

					Keys.Space, UltraTreeAction.SelectActiveNode, 
					UltraTreeState.InEdit |
					UltraTreeState.ActiveCell,						// Disallowed states
					0, 							// Required states
					SpecialKeys.All & ~SpecialKeys.Shift,	// Special Keys
					0 ),

				new TreeKeyActionMapping( 

					Keys.Space, UltraTreeAction.ToggleCheckbox, 
					UltraTreeState.InEdit |
					UltraTreeState.ActiveCell,						// Disallowed states
					UltraTreeState.IsCheckbox, 						// Required states
					SpecialKeys.All & ~SpecialKeys.Shift,	// Special Keys
					0 ),

				new TreeKeyActionMapping( 

					Keys.Space, UltraTreeAction.CheckOptionButton, 
					UltraTreeState.InEdit |
					UltraTreeState.ActiveCell,						// Disallowed states
					UltraTreeState.IsOptionButton, 					// Required states
					SpecialKeys.All & ~SpecialKeys.Shift,	// Special Keys
					0 ),

				new TreeKeyActionMapping( 

					Keys.Delete, UltraTreeAction.DeleteNodes, 
					UltraTreeState.InEdit |
					UltraTreeState.ActiveCell,						// Disallowed states
					0, 							// Required states
					SpecialKeys.All & ~SpecialKeys.Shift, 	// Special Keys
					0 ),

				new TreeKeyActionMapping( 

					Keys.Right, UltraTreeAction.ExpandNode, 
					UltraTreeState.InEdit |
					UltraTreeState.ActiveCell,						// Disallowed states
					UltraTreeState.NodeExpandable,					// Required states
					SpecialKeys.Alt, 					// Special Keys
					SpecialKeys.Ctrl ),

				new TreeKeyActionMapping( 

					Keys.Left, UltraTreeAction.CollapseNode, 
					UltraTreeState.InEdit |
					UltraTreeState.ActiveCell,						// Disallowed states
					UltraTreeState.NodeExpanded, 					// Required states
					SpecialKeys.Alt, 					// Special Keys
					SpecialKeys.Ctrl ),

				new TreeKeyActionMapping( 

					Keys.Up, UltraTreeAction.PrevNodeNoSelect, 
					UltraTreeState.InEdit |
					UltraTreeState.ActiveCell | 
					UltraTreeState.NoFocusRect,					// Disallowed states
					0, 							// Required states
					SpecialKeys.Alt, 					// Special Keys
					SpecialKeys.Ctrl ),

				new TreeKeyActionMapping( 

					Keys.Down, UltraTreeAction.NextNodeNoSelect, 
					UltraTreeState.InEdit |
					UltraTreeState.ActiveCell | 
					UltraTreeState.NoFocusRect,					// Disallowed states
					0, 							// Required states
					SpecialKeys.Alt, 					// Special Keys
					SpecialKeys.Ctrl ),

				new TreeKeyActionMapping( 

					Keys.Home, UltraTreeAction.FirstNodeNoSelect, 
					UltraTreeState.InEdit |
					UltraTreeState.ActiveCell | 
					UltraTreeState.NoFocusRect,					// Disallowed states
					0, 							// Required states
					SpecialKeys.Alt, 					// Special Keys
					SpecialKeys.Ctrl ),

				new TreeKeyActionMapping( 

					Keys.End, UltraTreeAction.LastNodeNoSelect, 
					UltraTreeState.InEdit |
					UltraTreeState.ActiveCell | 
					UltraTreeState.NoFocusRect,					// Disallowed states
					0, 							// Required states
					SpecialKeys.Alt, 					// Special Keys
					SpecialKeys.Ctrl ),

				new TreeKeyActionMapping( 

					Keys.Prior, UltraTreeAction.PageUpNoSelect, 
					UltraTreeState.InEdit |
					UltraTreeState.ActiveCell | 
					UltraTreeState.NoFocusRect,					// Disallowed states
					0, 							// Required states
					SpecialKeys.Alt, 					// Special Keys
					SpecialKeys.Ctrl ),

				new TreeKeyActionMapping( 

					Keys.Next, UltraTreeAction.PageDownNoSelect, 
					UltraTreeState.InEdit |
					UltraTreeState.ActiveCell | 
					UltraTreeState.NoFocusRect,					// Disallowed states
					0, 							// Required states
					SpecialKeys.Alt, 					// Special Keys
					SpecialKeys.Ctrl ),
				
				new TreeKeyActionMapping( 

					Keys.Up, UltraTreeAction.ScrollUp, 
					UltraTreeState.InEdit |
					UltraTreeState.ActiveCell,						// Disallowed states
					UltraTreeState.NoFocusRect, 					// Required states
					SpecialKeys.Alt, 					// Special Keys
					SpecialKeys.Ctrl ),

				new TreeKeyActionMapping( 

					Keys.Down, UltraTreeAction.ScrollDown, 
					UltraTreeState.InEdit |
					UltraTreeState.ActiveCell,						// Disallowed states
					UltraTreeState.NoFocusRect, 					// Required states
					SpecialKeys.Alt, 					// Special Keys
					SpecialKeys.Ctrl ),

				new TreeKeyActionMapping( 

					Keys.Home, UltraTreeAction.ScrollTop, 
					UltraTreeState.InEdit |
					UltraTreeState.ActiveCell,						// Disallowed states
					UltraTreeState.NoFocusRect, 					// Required states
					SpecialKeys.Alt, 					// Special Keys
					SpecialKeys.Ctrl ),

				new TreeKeyActionMapping( 

					Keys.End, UltraTreeAction.ScrollBottom, 
					UltraTreeState.InEdit |
					UltraTreeState.ActiveCell,						// Disallowed states
					UltraTreeState.NoFocusRect, 					// Required states
					SpecialKeys.Alt, 					// Special Keys
					SpecialKeys.Ctrl ),

				new TreeKeyActionMapping( 

					Keys.Prior, UltraTreeAction.ScrollPageUp, 
					UltraTreeState.InEdit |
					UltraTreeState.ActiveCell,						// Disallowed states
					UltraTreeState.NoFocusRect, 					// Required states
					SpecialKeys.Alt, 					// Special Keys
					SpecialKeys.Ctrl ),

				new TreeKeyActionMapping( 

					Keys.Next, UltraTreeAction.ScrollPageDown, 
					UltraTreeState.InEdit |
					UltraTreeState.ActiveCell,						// Disallowed states
					UltraTreeState.NoFocusRect, 					// Required states
					SpecialKeys.Alt, 					// Special Keys
					SpecialKeys.Ctrl ),

				new TreeKeyActionMapping( 

					Keys.X, UltraTreeAction.Cut, 
					UltraTreeState.InEdit |
					UltraTreeState.ActiveCell,						// Disallowed states
					UltraTreeState.AllowCut, 						// Required states
					SpecialKeys.All & ~SpecialKeys.Ctrl, 						// Special Keys
					SpecialKeys.Ctrl ),

				new TreeKeyActionMapping( 

					Keys.C, UltraTreeAction.Copy, 
					UltraTreeState.InEdit |
					UltraTreeState.ActiveCell,						// Disallowed states
					UltraTreeState.AllowCopy, 						// Required states
					SpecialKeys.All & ~SpecialKeys.Ctrl, 						// Special Keys
					SpecialKeys.Ctrl ),

				new TreeKeyActionMapping( 

					Keys.V, UltraTreeAction.Paste, 
					UltraTreeState.InEdit |
					UltraTreeState.ActiveCell,						// Disallowed states
					UltraTreeState.AllowPaste, 						// Required states
					SpecialKeys.All & ~SpecialKeys.Ctrl, 						// Special Keys
					SpecialKeys.Ctrl ),

				new TreeKeyActionMapping( 

					Keys.Delete, UltraTreeAction.Cut, 
					UltraTreeState.InEdit |
					UltraTreeState.ActiveCell,						// Disallowed states
					UltraTreeState.AllowCut, 						// Required states
					SpecialKeys.All & ~SpecialKeys.Shift, 					// Special Keys
					SpecialKeys.Shift ),

				new TreeKeyActionMapping( 

					Keys.Insert, UltraTreeAction.Copy, 
					UltraTreeState.InEdit |
					UltraTreeState.ActiveCell,						// Disallowed states
					UltraTreeState.AllowCopy, 						// Required states
					SpecialKeys.All & ~SpecialKeys.Ctrl, 						// Special Keys
					SpecialKeys.Ctrl ),

				new TreeKeyActionMapping( 

					Keys.Insert, UltraTreeAction.Paste, 
					UltraTreeState.InEdit |
					UltraTreeState.ActiveCell,						// Disallowed states
					UltraTreeState.AllowPaste, 						// Required states
					SpecialKeys.All & ~SpecialKeys.Shift, 					// Special Keys
					SpecialKeys.Shift ),

				new TreeKeyActionMapping( 

					Keys.Left, UltraTreeAction.NoAction, 
					UltraTreeState.InEdit |
					UltraTreeState.NodeChild | UltraTreeState.NodeExpanded |
					UltraTreeState.ActiveCell,						// Disallowed states
					0, 							// Required states
					SpecialKeys.All & ~SpecialKeys.Shift,	// Special Keys
					0 ),

				new TreeKeyActionMapping( 

					Keys.Right, UltraTreeAction.NoAction, 
					UltraTreeState.InEdit |
					UltraTreeState.NodeHasChildren |
					UltraTreeState.ActiveCell,						// Disallowed states
					0, 							// Required states
					SpecialKeys.All & ~SpecialKeys.Shift,	// Special Keys
					0 ),

				new TreeKeyActionMapping( 

					Keys.Left, UltraTreeAction.ParentNode, 
					UltraTreeState.InEdit |
					UltraTreeState.NodeHasChildren |
					UltraTreeState.ActiveCell,						// Disallowed states
					UltraTreeState.NodeChild | UltraTreeState.NodeExpanded,					// Required states
					SpecialKeys.All & ~SpecialKeys.Shift,	// Special Keys
					0 ),

				new TreeKeyActionMapping( 

					Keys.Right, UltraTreeAction.NextNode, 
					UltraTreeState.CellInEditMode |
					UltraTreeState.NextNodeDisplaysCells,			// Disallowed states
					UltraTreeState.ActiveCell |
					UltraTreeState.ActiveCellIsInLastLogicalColumn, // Required states
					SpecialKeys.All,	// Special Keys
					0 ),

				new TreeKeyActionMapping( 

					Keys.Down, UltraTreeAction.NextNode, 
					UltraTreeState.CellInEditMode |
					UltraTreeState.NextNodeDisplaysCells,			// Disallowed states
					UltraTreeState.ActiveCell |
					UltraTreeState.ActiveCellIsOnLastLogicalRow, 	// Required states
					SpecialKeys.All,	// Special Keys
					0 ),

				new TreeKeyActionMapping( 

					Keys.Left, UltraTreeAction.PrevNode, 
					UltraTreeState.CellInEditMode |
					UltraTreeState.PreviousNodeDisplaysCells,		// Disallowed states
					UltraTreeState.ActiveCell |
					UltraTreeState.ActiveCellIsInFirstLogicalColumn, // Required states
					SpecialKeys.All,	// Special Keys
					0 ),

				new TreeKeyActionMapping( 

					Keys.Up, UltraTreeAction.PrevNode, 
					UltraTreeState.CellInEditMode |
					UltraTreeState.PreviousNodeDisplaysCells,		// Disallowed states
					UltraTreeState.ActiveCell |
					UltraTreeState.ActiveCellIsOnFirstLogicalRow, 	// Required states
					SpecialKeys.All,	// Special Keys
					0 ),

				new TreeKeyActionMapping( 

					Keys.Home, UltraTreeAction.FirstCellInNode,
					UltraTreeState.CellInEditMode |
					UltraTreeState.FirstCellActive,					// Disallowed states
					UltraTreeState.ActiveCell, 						// Required states
					SpecialKeys.All,	// Special Keys
					0 ),

				new TreeKeyActionMapping( 

					Keys.End, UltraTreeAction.LastCellInNode,
					UltraTreeState.CellInEditMode |
					UltraTreeState.LastCellActive,					// Disallowed states
					UltraTreeState.ActiveCell, 						// Required states
					SpecialKeys.All,	// Special Keys
					0 ),

				new TreeKeyActionMapping( 

					Keys.Home, UltraTreeAction.FirstCellInNodesCollection,
					UltraTreeState.CellInEditMode,					// Disallowed states
					UltraTreeState.FirstCellActive, 				// Required states
					SpecialKeys.All,	// Special Keys
					0 ),

				new TreeKeyActionMapping( 

					Keys.End, UltraTreeAction.LastCellInNodesCollection,
					UltraTreeState.CellInEditMode,					// Disallowed states
					UltraTreeState.LastCellActive, 					// Required states
					SpecialKeys.All,	// Special Keys
					0 ),

				new TreeKeyActionMapping( 

					Keys.Home, UltraTreeAction.FirstCellInTree,
					UltraTreeState.CellInEditMode,					// Disallowed states
					UltraTreeState.ActiveCell, 						// Required states
					SpecialKeys.All & ~SpecialKeys.Ctrl, 					// Special Keys
					SpecialKeys.Ctrl ),

				new TreeKeyActionMapping( 

					Keys.End, UltraTreeAction.LastCellInTree,
					UltraTreeState.CellInEditMode,					// Disallowed states
					UltraTreeState.ActiveCell, 						// Required states
					SpecialKeys.All & ~SpecialKeys.Ctrl, 					// Special Keys
					SpecialKeys.Ctrl ),

				new TreeKeyActionMapping( 

					Keys.End, UltraTreeAction.LastCellInTree,
					UltraTreeState.CellInEditMode,					// Disallowed states
					UltraTreeState.ActiveCell, 						// Required states
					SpecialKeys.All & ~SpecialKeys.Ctrl, 					// Special Keys
					SpecialKeys.Ctrl ),
				
				new TreeKeyActionMapping( 

					Keys.Right, UltraTreeAction.NextCell,
					UltraTreeState.CellInEditMode, 					// Disallowed states
					UltraTreeState.ActiveCell,						// Required states
					SpecialKeys.All,	// Special Keys
					0 ),
				
				new TreeKeyActionMapping( 

					Keys.Left, UltraTreeAction.PreviousCell,
					UltraTreeState.CellInEditMode, 					// Disallowed states
					UltraTreeState.ActiveCell,						// Required states
					SpecialKeys.All,	// Special Keys
					0 ),
				
				new TreeKeyActionMapping( 

					Keys.Up, UltraTreeAction.AboveCell,
					UltraTreeState.CellInEditMode, 					// Disallowed states
					UltraTreeState.ActiveCell,						// Required states
					SpecialKeys.All,	// Special Keys
					0 ),
				
				new TreeKeyActionMapping( 

					Keys.Down, UltraTreeAction.BelowCell,
					UltraTreeState.CellInEditMode, 					// Disallowed states
					UltraTreeState.ActiveCell,						// Required states
					SpecialKeys.All,	// Special Keys
					0 ),
				
				new TreeKeyActionMapping( 

					Keys.F2, UltraTreeAction.EnterEditModeOnCell,
					UltraTreeState.CellInEditMode, 					// Disallowed states
					UltraTreeState.ActiveCell,						// Required states
					SpecialKeys.All,	// Special Keys
					0 ),
				
				new TreeKeyActionMapping( 

					Keys.F2, UltraTreeAction.ExitEditModeOnCellSaveChanges,
					0, 		// Disallowed states
					UltraTreeState.ActiveCell | UltraTreeState.CellInEditMode,						// Required states
					SpecialKeys.All,	// Special Keys
					0 ),
				
				new TreeKeyActionMapping( 

					Keys.Escape, UltraTreeAction.UndoCellEdit,
					0, 		// Disallowed states
					UltraTreeState.ActiveCell | UltraTreeState.CellInEditMode,						// Required states
					SpecialKeys.All,	// Special Keys
					0 ),
				
				new TreeKeyActionMapping( 

					Keys.Escape, UltraTreeAction.UndoNodeEdit,
					UltraTreeState.InEdit | UltraTreeState.CellInEditMode, 		// Disallowed states
					UltraTreeState.HasNodeChangesPending,			// Required states
					SpecialKeys.All,	// Special Keys
					0 ),
					

				new TreeKeyActionMapping( 

					Keys.Tab, UltraTreeAction.SelectNextControl,
					UltraTreeState.TabKeyNavigatesToNextCell|UltraTreeState.TabKeyNavigatesToNextControl, 				// Disallowed states
					UltraTreeState.LastCellActive | UltraTreeState.LastNodeActive,					// Required states
					SpecialKeys.All,	// Special Keys
					0 ),

				new TreeKeyActionMapping( 

					Keys.Tab, UltraTreeAction.SelectPreviousControl,
					UltraTreeState.TabKeyNavigatesToNextCell|UltraTreeState.TabKeyNavigatesToNextControl, 				// Disallowed states
					UltraTreeState.FirstCellActive | UltraTreeState.FirstNodeActive,				// Required states
					SpecialKeys.All & ~SpecialKeys.Shift,	// Special Keys
					SpecialKeys.Shift ),

				new TreeKeyActionMapping( 

					Keys.Tab, UltraTreeAction.NextCellEnterEditMode,
					0, 				// Disallowed states
					UltraTreeState.ActiveCell,						// Required states
					SpecialKeys.All,	// Special Keys
					0 ),

				new TreeKeyActionMapping( 

					Keys.Tab, UltraTreeAction.PreviousCellEnterEditMode,
					0, 				// Disallowed states
					UltraTreeState.ActiveCell,						// Required states
					SpecialKeys.All & ~SpecialKeys.Shift, 		// Special Keys
					SpecialKeys.Shift ),

				new TreeKeyActionMapping( 

					Keys.Space, UltraTreeAction.DeactivateCell,
					UltraTreeState.CellInEditMode, 					// Disallowed states
					UltraTreeState.ActiveCell,						// Required states
					SpecialKeys.All & ~SpecialKeys.Ctrl, 					// Special Keys
					SpecialKeys.Ctrl ),

				new TreeKeyActionMapping( 

					Keys.Space, UltraTreeAction.FirstCellInNode,
					UltraTreeState.ActiveCell, 					// Disallowed states
					UltraTreeState.ActiveNodeDisplaysCells,			// Required states
					SpecialKeys.All & ~SpecialKeys.Ctrl, 					// Special Keys
					SpecialKeys.Ctrl ),
			};

			// Entries are added one by one in table order, so the positions seen through the
			// indexer follow the table. Entries for the same key keep their relative order.
			foreach ( TreeKeyActionMapping mapping in mappings )
				this.Add( mapping );
		}

		#endregion // LoadDefaultMappings

		#region this - indexer

		/// <summary>
		/// Indexer used to obtain a mapping at the specified index.
		/// </summary>
        public TreeKeyActionMapping this[ int index ]
		{
			get
			{
				// LoadDefaultMappings is not called from the constructor, so a fresh collection is
				// empty until this check runs. Every accessor calls it first, so the default table
				// is in place on first access.
				this.VerifyMappingsAreLoaded();
                return (TreeKeyActionMapping)this.GetItem( index );
			}
			set
			{
				// Loading comes first here too, so that index refers to a slot in the default
				// table and not to a still-empty list.
				this.VerifyMappingsAreLoaded();
				// Writes straight to the underlying list, replacing the entry at index. The
				// parameter type keeps other object types out through this path.
				this.List[ index ] = value;
			}
		}

		#endregion // this - indexer

		#region GetEnumerator / CopyTo - public methods

		/// <summary>
		/// Gets a type-safe enumerator to iterate through the collection.
		/// </summary>
		/// <returns>A TreeKeyActionMappingEnumerator.</returns>
        public TreeKeyActionMappings.TreeKeyActionMappingEnumerator GetEnumerator()
		{
			// Defaults are loaded before the enumerator takes hold of the collection, so
			// enumerating a fresh collection yields the default table rather than nothing.
			this.VerifyMappingsAreLoaded();
			return new TreeKeyActionMappings.TreeKeyActionMappingEnumerator( this );
		}

		/// <summary>
		/// Copies the elements of the collection to an array, 
		/// starting at an index inside the destination array.
		/// </summary>
        /// <param name="array">An array of TreeKeyActionMappings objects.</param>
		/// <param name="index">The index in the destination array.</param>
		public void CopyTo( TreeKeyActionMapping[] array, int index )
		{
			// Same load-first rule as the indexer, so a copy from a fresh collection holds the
			// defaults.
			this.VerifyMappingsAreLoaded();
			// The cast to Array sends the call to the base collection's CopyTo. Without it,
			// overload resolution would pick this same TreeKeyActionMapping[] overload, and the
			// method would call itself until the stack overflows.
			this.CopyTo( (Array)( array ), index );
		}

		#endregion // GetEnumerator / CopyTo - public methods

		#region CreateActionStateMappingsCollection

		/// <summary>
		/// Overridden. Returns a new ActionStateMappingsCollection holding
		/// the state requirements of each action.
		/// </summary>
		protected override ActionStateMappingsCollection CreateActionStateMappingsCollection( )
		{
			// Holds the states each action itself needs, whichever key triggers it. The key table
			// above decides which entry a key press matches. Several actions appear here more than
			// once with different masks: NextNode, ParentNode, ExpandNode, CollapseNode and
			// FirstCellInNode. Some masks here differ from the key entries for the same action.
			// For example, NextCellEnterEditMode disallows TabKeyNavigatesToNextControl here,
			// while its Tab entry disallows nothing. Both tables have to be checked when an
			// action's rules change.
			return new ActionStateMappingsCollection( new ActionStateMapping[] 
			{
				new ActionStateMapping( 

					UltraTreeAction.NextNode, 
					
					(long)UltraTreeState.NodeExpandable,		// Disallowed States

					(long)UltraTreeState.NodeHasChildren ),	// Required States

				new ActionStateMapping( 

					UltraTreeAction.ParentNode, 
					
					(long)UltraTreeState.NodeExpanded,		// Disallowed States

					(long)UltraTreeState.NodeChild ),	// Required States

				new ActionStateMapping( 

					UltraTreeAction.PrevNode, 
					
					(long)UltraTreeState.InEdit,		// Disallowed States

					0 ),	// Required States

				new ActionStateMapping( 

					UltraTreeAction.NextNode, 
					
					(long)UltraTreeState.InEdit,		// Disallowed States

					0 ),	// Required States
				
				new ActionStateMapping( 

					UltraTreeAction.FirstNode, 
					
					(long)UltraTreeState.InEdit,		// Disallowed States

					0 ),	// Required States

				new ActionStateMapping( 

					UltraTreeAction.LastNode, 
					
					(long)UltraTreeState.InEdit,		// Disallowed States

					0 ),	// Required States
				
				new ActionStateMapping( 

					UltraTreeAction.ExpandNode, 
					
					(long)UltraTreeState.InEdit,		// Disallowed States

					(long)UltraTreeState.NodeExpandable ),	// Required States

				new ActionStateMapping( 

					UltraTreeAction.CollapseNode, 
					
					(long)UltraTreeState.InEdit,		// Disallowed States

					(long)UltraTreeState.NodeExpanded ),	// Required States

				new ActionStateMapping( 

					UltraTreeAction.PageUp, 
					
					(long)UltraTreeState.InEdit,		// Disallowed States

					0 ),	// Required States

				new ActionStateMapping( 

					UltraTreeAction.PageDown, 
					
					(long)UltraTreeState.InEdit,		// Disallowed States

					0 ),	// Required States

				new ActionStateMapping( 

					UltraTreeAction.ExitEditMode, 
					
					0,		// Disallowed States

					(long)UltraTreeState.InEdit ),	// Required States

				new ActionStateMapping( 

					UltraTreeAction.ExitEditModeAndSave, 
					
					0,		// Disallowed States

					(long)UltraTreeState.InEdit ),	// Required States
				
				new ActionStateMapping( 

					UltraTreeAction.EnterEditMode, 
					
					(long)UltraTreeState.InEdit,		// Disallowed States

					0 ),	// Required States

				new ActionStateMapping( 

					UltraTreeAction.ExpandAllNode, 
					
					(long)UltraTreeState.InEdit,		// Disallowed States

					0 ),	// Required States
				
				new ActionStateMapping( 

					UltraTreeAction.ExpandNode, 
					
					(long)UltraTreeState.InEdit,		// Disallowed States

					(long)UltraTreeState.NodeExpandable ),	// Required States

				new ActionStateMapping( 

					UltraTreeAction.CollapseNode, 
					
					(long)UltraTreeState.InEdit,		// Disallowed States

					(long)UltraTreeState.NodeExpanded ),	// Required States

				new ActionStateMapping( 

					UltraTreeAction.ParentNode, 
					
					(long)UltraTreeState.InEdit,		// Disallowed States

					(long)UltraTreeState.NodeChild ),	// Required States
				
				new ActionStateMapping( 

					UltraTreeAction.ToggleSelection, 
					
					(long)UltraTreeState.InEdit | 
					(long)UltraTreeState.ActiveCell,		// Disallowed States

					0 ),	// Required States
				
				new ActionStateMapping( 

					UltraTreeAction.ClearAllSelectedNodes, 
					
					(long)UltraTreeState.InEdit,		// Disallowed States

					0 ),	// Required States
				
				new ActionStateMapping( 

					UltraTreeAction.SelectActiveNode, 
					
					(long)UltraTreeState.InEdit,		// Disallowed States

					0 ),	// Required States

				new ActionStateMapping( 

					UltraTreeAction.ToggleCheckbox, 
					
					(long)UltraTreeState.InEdit,		// Disallowed States

					(long)UltraTreeState.IsCheckbox ),	// Required States
				
				new ActionStateMapping( 

					UltraTreeAction.CheckOptionButton, 
					
					(long)UltraTreeState.InEdit,		// Disallowed States

					(long)UltraTreeState.IsOptionButton ),	// Required States
				
				new ActionStateMapping( 

					UltraTreeAction.DeleteNodes, 
					
					(long)UltraTreeState.InEdit,		// Disallowed States

					0 ),	// Required States
				
				new ActionStateMapping( 

					UltraTreeAction.ExpandNode, 
					
					(long)UltraTreeState.InEdit,		// Disallowed States

					(long)UltraTreeState.NodeExpandable ),	// Required States

				new ActionStateMapping( 

					UltraTreeAction.CollapseNode, 
					
					(long)UltraTreeState.InEdit,		// Disallowed States

					(long)UltraTreeState.NodeExpanded ),	// Required States
				
				new ActionStateMapping( 

					UltraTreeAction.PrevNodeNoSelect, 
					
					(long)UltraTreeState.InEdit | 
					(long)UltraTreeState.NoFocusRect,		// Disallowed States

					0 ),	// Required States

				new ActionStateMapping( 

					UltraTreeAction.NextNodeNoSelect, 
					
					(long)UltraTreeState.InEdit | 
					(long)UltraTreeState.NoFocusRect,		// Disallowed States

					0 ),	// Required States

				new ActionStateMapping( 

					UltraTreeAction.FirstNodeNoSelect, 
					
					(long)UltraTreeState.InEdit | 
					(long)UltraTreeState.NoFocusRect,		// Disallowed States

					0 ),	// Required States

				new ActionStateMapping( 

					UltraTreeAction.LastNodeNoSelect, 
					
					(long)UltraTreeState.InEdit | 
					(long)UltraTreeState.NoFocusRect,		// Disallowed States

					0 ),	// Required States

				new ActionStateMapping( 

					UltraTreeAction.PageUpNoSelect, 
					
					(long)UltraTreeState.InEdit | 
					(long)UltraTreeState.NoFocusRect,		// Disallowed States

					0 ),	// Required States

				new ActionStateMapping( 

					UltraTreeAction.PageDownNoSelect, 
					
					(long)UltraTreeState.InEdit | 
					(long)UltraTreeState.NoFocusRect,		// Disallowed States

					0 ),	// Required States

				new ActionStateMapping( 

					UltraTreeAction.ScrollUp, 
					
					(long)UltraTreeState.InEdit,		// Disallowed States

					(long)UltraTreeState.NoFocusRect ),	// Required States

				new ActionStateMapping( 

					UltraTreeAction.ScrollDown, 
					
					(long)UltraTreeState.InEdit,		// Disallowed States

					(long)UltraTreeState.NoFocusRect ),	// Required States

				new ActionStateMapping( 

					UltraTreeAction.ScrollTop, 
					
					(long)UltraTreeState.InEdit,		// Disallowed States

					(long)UltraTreeState.NoFocusRect ),	// Required States

				new ActionStateMapping( 

					UltraTreeAction.ScrollBottom, 
					
					(long)UltraTreeState.InEdit,		// Disallowed States

					(long)UltraTreeState.NoFocusRect ),	// Required States

				new ActionStateMapping( 

					UltraTreeAction.ScrollPageUp, 
					
					(long)UltraTreeState.InEdit,		// Disallowed States

					(long)UltraTreeState.NoFocusRect ),	// Required States

				new ActionStateMapping( 

					UltraTreeAction.ScrollPageDown, 
					
					(long)UltraTreeState.InEdit,		// Disallowed States

					(long)UltraTreeState.NoFocusRect ),	// Required States

				new ActionStateMapping( 

					UltraTreeAction.Cut, 
					
					0,		// Disallowed States

					(long)UltraTreeState.AllowCut ),	// Required States

				new ActionStateMapping( 

					UltraTreeAction.Copy, 
					
					0,		// Disallowed States

					(long)UltraTreeState.AllowCopy ),	// Required States

				new ActionStateMapping( 

					UltraTreeAction.Paste, 
					
					0,		// Disallowed States

					(long)UltraTreeState.AllowPaste ),	// Required States

				new ActionStateMapping( 

					UltraTreeAction.NextCell, 
					
					(long)UltraTreeState.CellInEditMode,		// Disallowed States

					(long)UltraTreeState.ActiveCell ),	// Required States

				new ActionStateMapping( 

					UltraTreeAction.PreviousCell, 
					
					(long)UltraTreeState.CellInEditMode,		// Disallowed States

					(long)UltraTreeState.ActiveCell ),	// Required States

				new ActionStateMapping( 

					UltraTreeAction.FirstCellInNode, 
					
					(long)UltraTreeState.CellInEditMode,		// Disallowed States

					(long)UltraTreeState.ActiveCell ),	// Required States

				new ActionStateMapping( 

					UltraTreeAction.LastCellInNode, 
					
					(long)UltraTreeState.CellInEditMode,		// Disallowed States

					(long)UltraTreeState.ActiveCell ),	// Required States

				new ActionStateMapping( 

					UltraTreeAction.FirstCellInNodesCollection, 
					
					(long)UltraTreeState.CellInEditMode,		// Disallowed States

					(long)UltraTreeState.FirstCellActive ),	// Required States

				new ActionStateMapping( 

					UltraTreeAction.LastCellInNodesCollection, 
					
					(long)UltraTreeState.CellInEditMode,		// Disallowed States

					(long)UltraTreeState.LastCellActive ),	// Required States

				new ActionStateMapping( 

					UltraTreeAction.FirstCellInTree, 
					
					(long)UltraTreeState.CellInEditMode,		// Disallowed States

					(long)UltraTreeState.ActiveCell ),	// Required States

				new ActionStateMapping( 

					UltraTreeAction.LastCellInTree, 
					
					(long)UltraTreeState.CellInEditMode,		// Disallowed States

					(long)UltraTreeState.ActiveCell ),	// Required States
				
				new ActionStateMapping( 

					UltraTreeAction.AboveCell, 
					
					(long)UltraTreeState.CellInEditMode,		// Disallowed States

					(long)UltraTreeState.ActiveCell ),	// Required States
				
				new ActionStateMapping( 

					UltraTreeAction.BelowCell, 
					
					(long)UltraTreeState.CellInEditMode,		// Disallowed States

					(long)UltraTreeState.ActiveCell ),	// Required States
				
				new ActionStateMapping( 

					UltraTreeAction.EnterEditModeOnCell, 
					
					(long)UltraTreeState.CellInEditMode,		// Disallowed States

					(long)UltraTreeState.ActiveCell ),	// Required States
				
				new ActionStateMapping( 

					UltraTreeAction.ExitEditModeOnCellSaveChanges, 
					
					0,		// Disallowed States

					(long)UltraTreeState.ActiveCell | 
					(long)UltraTreeState.CellInEditMode ),	// Required States
				
				new ActionStateMapping( 

					UltraTreeAction.UndoCellEdit, 
					
					0,		// Disallowed States

					(long)UltraTreeState.ActiveCell | 
					(long)UltraTreeState.CellInEditMode ),	// Required States
				
				new ActionStateMapping( 

					UltraTreeAction.UndoNodeEdit, 
					
					(long)UltraTreeState.InEdit | 
					(long)UltraTreeState.CellInEditMode,		// Disallowed States

					0 ),	// Required States

				new ActionStateMapping( 

					UltraTreeAction.SelectNextControl, 
					
					(long)UltraTreeState.TabKeyNavigatesToNextCell |
					(long)UltraTreeState.TabKeyNavigatesToNextControl,		// Disallowed States

					(long)UltraTreeState.LastCellActive | 
					(long)UltraTreeState.LastNodeActive ),	// Required States
				
				new ActionStateMapping( 

					UltraTreeAction.SelectPreviousControl, 
					
					(long)UltraTreeState.TabKeyNavigatesToNextCell |
					(long)UltraTreeState.TabKeyNavigatesToNextControl,		// Disallowed States

					(long)UltraTreeState.FirstCellActive | 
					(long)UltraTreeState.FirstNodeActive ),	// Required States
				
				new ActionStateMapping( 

					UltraTreeAction.NextCellEnterEditMode, 
					
					(long)UltraTreeState.TabKeyNavigatesToNextControl,		// Disallowed States

					(long)UltraTreeState.ActiveCell ),	// Required States
				
				new ActionStateMapping( 

					UltraTreeAction.PreviousCellEnterEditMode, 
					
					(long)UltraTreeState.TabKeyNavigatesToNextControl,		// Disallowed States

					(long)UltraTreeState.ActiveCell ),	// Required States

				new ActionStateMapping( 

					UltraTreeAction.DeactivateCell, 
					
					(long)UltraTreeState.CellInEditMode,		// Disallowed States

					(long)UltraTreeState.ActiveCell ),	// Required States

				new ActionStateMapping( 

					UltraTreeAction.FirstCellInNode, 
					
					(long)UltraTreeState.ActiveCell,		// Disallowed States

					(long)UltraTreeState.ActiveNodeDisplaysCells )	// Required States
			} );
		}

		#endregion // CreateActionStateMappingsCollection

		#region TreeKeyActionMappingEnumerator

		/// <summary>
		/// Implements a type-safe enumerator that allows iterating through 
		/// a KeyActionMappings collection.
		/// </summary>
        public class TreeKeyActionMappingEnumerator : DisposableObjectEnumeratorBase
		{
			/// <summary>
			/// Creates a new instance of a KeyActionMappingEnumerator.
			/// </summary>
			/// <param name="mappings">The collection to work with.</param>
            public TreeKeyActionMappingEnumerator( TreeKeyActionMappings mappings )
				: base( mappings )
			{
			}

			/// <summary>
			/// Gets the current object.
			/// </summary>
            public TreeKeyActionMapping Current
			{
				get
				{
                    // The cast to the non-generic IEnumerator reaches the base enumerator's
                    // Current. Reading this.Current here would call this property again and
                    // recurse without end.
                    return (TreeKeyActionMapping)( (System.Collections.IEnumerator)this ).Current;
				}
			}
		}

		#endregion // TreeKeyActionMappingEnumerator
	}

	#endregion // TreeKeyActionMappings

	#region Class CellMouseDownInfo

	/// <summary>
	/// Carries what is known about a mouse press on a tree cell: the mouse args, the cell element,
	/// and whether the point was in the edit or button area. It also holds two flags that later
	/// handling can change.
	/// </summary>
	internal class CellMouseDownInfo
	{
		private MouseEventArgs mouseEventArgs;
		private UltraTreeNodeCellUIElement cellElement;
		private bool pointInEditArea;
		private bool pointInButtonArea;
		private bool eatMessage;
		/// <summary>
		/// Neither constructor sets this, so it is false until assigned through
		/// NotifyParentElement.
		/// </summary>
		private bool notifyParentElement;

		/// <summary>
		/// Built from an embedded editor's mouse-down args. The cell element is found by walking up
		/// from the embeddable element.
		/// </summary>
		internal CellMouseDownInfo( EmbeddableMouseDownEventArgs e, bool pointInEditArea )
		{
			// as yields null rather than throwing when no UltraTreeNodeCellUIElement ancestor
			// exists, so CellElement can be null when this constructor is used.
			this.cellElement = e.EmbeddableElement.GetAncestor( typeof( UltraTreeNodeCellUIElement ) ) 
				as UltraTreeNodeCellUIElement;

			this.mouseEventArgs = e.MouseArgs;
			
			this.pointInButtonArea = e.IsButton;
			this.pointInEditArea = pointInEditArea;

			// Starts from the editor's EatMessage value. bool is copied, so the two values are
			// independent from here on.
			this.eatMessage = e.EatMessage;
		}

		/// <summary>
		/// Built from plain mouse args with the cell already known. There are no editor args, so
		/// the button area is false and EatMessage keeps its default of false.
		/// </summary>
		internal CellMouseDownInfo( MouseEventArgs e, UltraTreeNodeCellUIElement cellElement, bool pointInEditArea )
		{
			this.cellElement = cellElement;
			this.mouseEventArgs = e;
			this.pointInButtonArea = false;
			this.pointInEditArea = pointInEditArea;
		}

		internal MouseEventArgs MouseEventArgs
		{
			get
			{
				return this.mouseEventArgs;
			}
		}

		internal UltraTreeNodeCellUIElement CellElement
		{
			get
			{
				return this.cellElement;
			}
		}

		internal bool PointInEditArea
		{
			get
			{
				return this.pointInEditArea;
			}
		}

		internal bool PointInButtonArea
		{
			get
			{
				return this.pointInButtonArea;
			}
		}

		internal bool EatMessage
		{
			get
			{
				return this.eatMessage;
			}
			// Changes only this object's flag. The EmbeddableMouseDownEventArgs it was first read
			// from keeps its own value.
			set
			{
				this.eatMessage = value;
			}
		}

		/// <summary>
		/// False unless a caller sets it after construction.
		/// </summary>
		internal bool NotifyParentElement
		{
			get
			{
				return this.notifyParentElement;
			}
			set
			{
				this.notifyParentElement = value;
			}
		}
	}
	#endregion // Class CellMouseDownInfo	
}
