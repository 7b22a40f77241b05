using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Configuration;
using System.Resources;
using System.Windows.Forms;
using Infragistics.Win.AppStyling;

namespace Infragistics.Win.UltraWinTree
{
	#region SR

	/// <summary>
	/// The tree's strings, read from strings.resx.
	/// </summary>
	internal class SR
	{
		private static ResourceManager resources = new ResourceManager( "Infragistics.Win.UltraWinTree.strings", typeof( SR ).Assembly );

		internal static string GetString( string name )
		{
			return SR.resources.GetString( name );
		}
	}

	#endregion // SR

	#region LocalizedDescriptionAttribute

	/// <summary>
	/// A description whose text is the SR string of its key.
	/// </summary>
	[AttributeUsage( AttributeTargets.All )]
	internal sealed class LocalizedDescriptionAttribute : DescriptionAttribute
	{
		private bool localized;

		internal LocalizedDescriptionAttribute( string key ) : base( key )
		{
		}

		public override string Description
		{
			get
			{
				if ( !this.localized )
				{
					this.localized = true;
					this.DescriptionValue = SR.GetString( this.DescriptionValue );
				}

				return this.DescriptionValue;
			}
		}
	}

	#endregion // LocalizedDescriptionAttribute

	#region LocalizedCategoryAttribute

	/// <summary>
	/// A category whose text is the SR string of its key.
	/// </summary>
	[AttributeUsage( AttributeTargets.All )]
	internal sealed class LocalizedCategoryAttribute : CategoryAttribute
	{
		internal LocalizedCategoryAttribute( string key ) : base( key )
		{
		}

		protected override string GetLocalizedString( string value )
		{
			return SR.GetString( value );
		}
	}

	#endregion // LocalizedCategoryAttribute

	#region TreeKeyActionMapping

	/// <summary>
	/// One of the tree's key mappings.
	/// </summary>
	public class TreeKeyActionMapping : KeyActionMappingBase
	{
		/// <summary>
		/// Creates the mapping of <paramref name="keyCode"/> to <paramref name="actionCode"/>.
		/// </summary>
		public TreeKeyActionMapping( Keys keyCode, UltraTreeAction actionCode, UltraTreeState stateDisallowed,
			UltraTreeState stateRequired, SpecialKeys specialKeysDisallowed, SpecialKeys specialKeysRequired )
			: base( keyCode, actionCode, (long)stateDisallowed, (long)stateRequired, specialKeysDisallowed, specialKeysRequired )
		{
		}
	}

	#endregion // TreeKeyActionMapping

	#region UltraTreeRole

	/// <summary>
	/// The tree's view of the style library; its roles are named as UltraTreeApplicationStylingRole's members.
	/// </summary>
	internal class UltraTreeRole : ComponentRole
	{
		internal UltraTreeRole() : base( Enum.GetNames( typeof( UltraTreeApplicationStylingRole ) ) )
		{
		}
	}

	internal static class UltraTreeRoleInfo
	{
		internal static int ToInteger( UltraTreeApplicationStylingRole role )
		{
			return (int)role;
		}
	}

	#endregion // UltraTreeRole

	#region VisibleNodesManager

	/// <summary>
	/// The visible nodes, depth first: the root nodes and the children of expanded nodes.
	/// </summary>
	internal class VisibleNodesManager
	{
		private UltraTree tree;
		private List<UltraTreeNode> visibleNodes = new List<UltraTreeNode>();
		private bool isDirty = true;
		private bool isScrollSizeDirty = true;

		internal VisibleNodesManager( UltraTree tree )
		{
			this.tree = tree;
		}

		internal bool IsDirty
		{
			get { return this.isDirty; }
			set { this.isDirty = value; }
		}

		internal bool IsScrollSizeDirty
		{
			get { return this.isScrollSizeDirty; }
			set { this.isScrollSizeDirty = value; }
		}

		internal List<UltraTreeNode> VisibleNodes
		{
			get
			{
				if ( this.isDirty )
				{
					this.visibleNodes.Clear();
					this.AddVisibleNodes( this.tree.Nodes );

					// reading a collection may sort it, which marks this dirty again
					this.isDirty = false;
					this.isScrollSizeDirty = true;
				}

				return this.visibleNodes;
			}
		}

		private void AddVisibleNodes( TreeNodesCollection nodes )
		{
			for ( int i = 0; i < nodes.Count; i++ )
			{
				this.visibleNodes.Add( nodes[ i ] );

				if ( nodes[ i ].Expanded && nodes[ i ].HasNodes )
					this.AddVisibleNodes( nodes[ i ].Nodes );
			}
		}
	}

	#endregion // VisibleNodesManager

	#region UltraTreeSettings

	/// <summary>
	/// The settings a user changes in a tree at run time: the keys of its expanded nodes. Each entry
	/// is "settingsKey TAB nodeKey", since not every settings provider keeps settings keys apart.
	/// </summary>
	internal class UltraTreeSettings : ApplicationSettingsBase
	{
		[UserScopedSetting]
		public StringCollection ExpandedNodes
		{
			get { return (StringCollection)this[ "ExpandedNodes" ] ?? new StringCollection(); }
			set { this[ "ExpandedNodes" ] = value; }
		}
	}

	#endregion // UltraTreeSettings

	#region Columns

	/// <summary>
	/// A column of the nodes' cells. Columns and cells are not built: no column is created.
	/// </summary>
	internal class UltraTreeNodeColumn
	{
		private bool visible = true;

		internal bool Visible
		{
			get { return this.visible; }
		}

		// The column's own settings: no column set resolves them further.
		internal UltraTreeNodeColumn SettingsResolved
		{
			get { return this; }
		}

		internal bool CanActivateCell( UltraTreeNode node )
		{
			return this.visible;
		}
	}

	/// <summary>
	/// Where a column's cells are placed. Not built.
	/// </summary>
	internal class UltraTreeNodeLayoutInfo
	{
		private UltraTreeNodeColumn column;

		internal UltraTreeNodeLayoutInfo( UltraTreeNodeColumn column )
		{
			this.column = column;
		}

		internal UltraTreeNodeColumn Column
		{
			get { return this.column; }
		}
	}

	/// <summary>
	/// The columns of a column set. Not built.
	/// </summary>
	internal class TreeColumnsCollection
	{
	}

	/// <summary>
	/// The tree's column sets. Not built.
	/// </summary>
	internal class ColumnSetsCollection
	{
	}

	#endregion // Columns
}

namespace Infragistics.Win.UltraWinTree.Design
{
	/// <summary>
	/// What the tree's designer sets on it.
	/// </summary>
	internal interface ITreeDesignInfo
	{
		bool PreventColumnOverlap { get; }
	}
}
