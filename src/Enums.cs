using System;

namespace Infragistics.Win.UltraWinTree
{
	/// <summary>
	/// Ids of the tree's properties, as they appear in its change notifications.
	/// </summary>
	public enum PropertyIds
	{
		ActiveCell,
		ActiveNode,
		ActiveNodeAppearance,
		AllowCellEdit,
		AllowEdit,
		Appearance,
		Appearances,
		BorderStyle,
		BorderStyleNode,
		CheckedState,
		ColumnSet,
		ColumnSets,
		ColumnSettings,
		Columns,
		DataMember,
		DataSource,
		DisplayStyle,
		DrawsFocusRect,
		Editor,
		Enabled,
		ExpandedNodeAppearance,
		ExpansionIndicatorColor,
		ExpansionIndicatorImageCollapsed,
		ExpansionIndicatorImageCollapsedHotTracked,
		ExpansionIndicatorImageExpanded,
		ExpansionIndicatorImageExpandedHotTracked,
		ExpansionIndicatorPadding,
		ExpansionIndicatorSize,
		GlyphPadding,
		HideExpansionIndicators,
		HideSelection,
		HotTrackingNodeAppearance,
		ImageSize,
		ImageTransparentColor,
		IsChaptered,
		IsExpanded,
		ItemHeight,
		LabelEdit,
		LeftImages,
		MaxLabelHeight,
		MaxLabelWidth,
		Multiline,
		NodeAppearance,
		NodeConnectorColor,
		NodeConnectorStyle,
		NodeLevelOverrides,
		NodeStyle,
		Nodes,
		Override,
		PathSeparator,
		ReserveCheckBoxSpace,
		ReserveImageSpace,
		RightImages,
		ScrollBarLook,
		SelectedNodeAppearance,
		ShowBandNodes,
		ShowColumns,
		ShowEditorButtons,
		ShowExpansionIndicator,
		Sort,
		SortComparer,
		SortType,
		SpanX,
		SpanY,
		Text,
		TopNode,
		UseEditor,
		ViewStyle,
		Visible
	}

	/// <summary>
	/// The actions that the tree's keys perform.
	/// </summary>
	public enum UltraTreeAction
	{
		AboveCell,
		BelowCell,
		CheckOptionButton,
		ClearAllSelectedNodes,
		CollapseNode,
		Copy,
		Cut,
		DeactivateCell,
		DeleteNodes,
		EnterEditMode,
		EnterEditModeOnCell,
		ExitEditMode,
		ExitEditModeAndSave,
		ExitEditModeOnCellSaveChanges,
		ExpandAllNode,
		ExpandNode,
		FirstCellInNode,
		FirstCellInNodesCollection,
		FirstCellInTree,
		FirstNode,
		FirstNodeNoSelect,
		LastCellInNode,
		LastCellInNodesCollection,
		LastCellInTree,
		LastNode,
		LastNodeNoSelect,
		NextCell,
		NextCellEnterEditMode,
		NextNode,
		NextNodeNoSelect,
		NoAction,
		PageDown,
		PageDownNoSelect,
		PageUp,
		PageUpNoSelect,
		ParentNode,
		Paste,
		PrevNode,
		PrevNodeNoSelect,
		PreviousCell,
		PreviousCellEnterEditMode,
		ScrollBottom,
		ScrollDown,
		ScrollPageDown,
		ScrollPageUp,
		ScrollTop,
		ScrollUp,
		SelectActiveNode,
		SelectNextControl,
		SelectPreviousControl,
		ToggleCheckbox,
		ToggleSelection,
		UndoCellEdit,
		UndoNodeEdit
	}

	/// <summary>
	/// The states of the tree that its key mappings look at.
	/// </summary>
	[Flags]
	public enum UltraTreeState : long
	{
		ActiveCell = 1L << 0,
		ActiveCellIsInFirstLogicalColumn = 1L << 1,
		ActiveCellIsInLastLogicalColumn = 1L << 2,
		ActiveCellIsOnFirstLogicalRow = 1L << 3,
		ActiveCellIsOnLastLogicalRow = 1L << 4,
		ActiveNodeDisplaysCells = 1L << 5,
		AllowCopy = 1L << 6,
		AllowCut = 1L << 7,
		AllowPaste = 1L << 8,
		CellInEditMode = 1L << 9,
		FirstCellActive = 1L << 10,
		FirstNodeActive = 1L << 11,
		HasNodeChangesPending = 1L << 12,
		InEdit = 1L << 13,
		IsCheckbox = 1L << 14,
		IsOptionButton = 1L << 15,
		LastCellActive = 1L << 16,
		LastNodeActive = 1L << 17,
		NextNodeDisplaysCells = 1L << 18,
		NoFocusRect = 1L << 19,
		NodeChild = 1L << 20,
		NodeExpandable = 1L << 21,
		NodeExpanded = 1L << 22,
		NodeHasChildren = 1L << 23,
		PreviousNodeDisplaysCells = 1L << 24,
		TabKeyNavigatesToNextCell = 1L << 25,
		TabKeyNavigatesToNextControl = 1L << 26
	}

	/// <summary>
	/// Whether the tree shows its scroll bars.
	/// </summary>
	public enum Scrollbar
	{
		/// <summary>Shown when not all the nodes fit.</summary>
		Default
	}

	/// <summary>
	/// When the changes of a bound node are handed on to its data source.
	/// </summary>
	public enum UpdateMode
	{
		/// <summary>When the active node changes or the tree loses focus.</summary>
		OnActiveNodeChangeOrLostFocus
	}

	/// <summary>
	/// How the nodes of a collection are sorted.
	/// </summary>
	public enum SortType
	{
		/// <summary>Resolved further: the level's override, then the tree's.</summary>
		Default,
		/// <summary>Not sorted.</summary>
		None,
		/// <summary>Ascending.</summary>
		Ascending,
		/// <summary>Descending.</summary>
		Descending
	}

	/// <summary>
	/// The tree's roles in the style library.
	/// </summary>
	internal enum UltraTreeApplicationStylingRole
	{
		TreeControlArea
	}
}
