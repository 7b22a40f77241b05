using System;
using System.Data;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Shared;
using System.Reflection;
using System.Configuration;
using System.ComponentModel.Design.Serialization;
using Infragistics.Win;
using Infragistics.Win.AppStyling;
using Infragistics.Win.AppStyling.Runtime;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinTree.Design;
using Win = Infragistics.Win;
using Infragistics.Win.Touch;

namespace Infragistics.Win.UltraWinTree
{
	#region ToolBoxBitmap attribute

	[
		ToolboxBitmapAttribute(typeof(UltraTree), "ToolboxBitmaps.CLR2.UltraTree.png"),
		ComplexBindingProperties("DataSource", "DataMember"),
		LocalizedDescription( "LD_UltraTree" ),
		DefaultEvent("AfterSelect"), 
		DefaultProperty("Nodes"),
        Designer("Infragistics.Win.UltraWinTree.Design.UltraTreeDesigner, Fensarix.Win.v19.2.Design, Version=19.2.20192.302, Culture=neutral"),
		DesignerSerializer("Infragistics.Win.UltraWinTree.TreeCodeDomSerializer, Fensarix.Win.v19.2.Design, Version=19.2.20192.302, Culture=neutral", "System.ComponentModel.Design.Serialization.CodeDomSerializer, System.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")
	]
	#endregion ToolBoxBitmap attribute
	public partial class UltraTree : Win.UltraControlBase, IUltraLicensedComponent, ISelectionManager, 
        System.ComponentModel.ISupportInitialize, IScrollableControl, ISilentTextBoxOwner, Infragistics.Win.IImageListProvider, ITreeDesignInfo, System.Configuration.IPersistComponentSettings, IValidatorClient, 
        IGestureConsumer
	{
		#region Fields

		internal int keyboardSearchInterval = 500;

		internal int imagePadding = 3;
		internal int indent = 19;
		internal Scrollbar scrollable = Scrollbar.Default;
		internal bool showLines = true;
		internal bool showRootLines = true;
		internal Color nodeConnectorColor = Color.Empty;
		internal Color expansionIndicatorColor = Color.Empty;
		internal bool hideSelection = true;
		internal Size leftImagesSize = new Size(16, 16);
		internal Size rightImagesSize = new Size(16, 16);
		internal string pathSeparator = "\\";
		internal bool recalcVScrollbars = true;
		internal bool recalcHScrollbars = true;
		internal bool allowKeyboardSearch = true;
		internal string keyboardSearchString = "";
		/// <summary>
		/// Starts from Environment.TickCount, which is in milliseconds and wraps to a negative
		/// value after about 24.9 days of uptime.
		/// </summary>
		internal int timerCount = Environment.TickCount;
		internal bool allowAutoDragScrolling = true;
		internal int autoDragExpandDelay = 2000; // 2 secs
		internal Color imageTransparentColor = Color.Empty;
		internal int metricsVersion = 1;
        internal string settingsKey = string.Empty;
		internal UpdateMode updateMode = UpdateMode.OnActiveNodeChangeOrLostFocus;

		internal ScrollBounds scrollBounds = ScrollBounds.Default;

		internal int canBeSelectedVersion = int.MinValue;

		internal Size expansionIndicatorSize = UltraTree.defaultExpansionIndicatorSize;
		internal int expansionIndicatorPadding = -1;

		internal short expansionIndicatorAlpha = 255;
		internal short expansionIndicatorAlphaTarget = 255;

		internal int horizontalScrollPositionTarget = int.MinValue;

		/// <summary>
		/// Both arrays have four slots and are indexed alike.
		/// </summary>
		private Image[] cachedBitmaps = new Image[4];
		private System.IO.Stream[] cachedBitmapStreams = new System.IO.Stream[4];

        // Version for the column set.
        //
        internal int columnSetVersion = int.MinValue;
		#endregion //Fields 


		#region UltraTree Constructor
        ///<summary>
        ///Default constructor.
        ///</summary>		
		public UltraTree() : base()
		{
			// load any license info
			//
			try
			{
				// A missing license file leaves license null and construction continues. Any other
				// exception from validation propagates out of the constructor.
				this.license = LicenseManager.Validate( typeof( UltraTree ), this) as UltraLicense;
			}
			catch (System.IO.FileNotFoundException)
			{
			}

			// All painting happens in WM_PAINT, so background erasing is skipped; ResizeRedraw
			// invalidates the whole control on every resize.
			this.SetStyle( ControlStyles.AllPaintingInWmPaint, true );
			this.SetStyle( ControlStyles.ResizeRedraw, true );
			this.SetStyle( ControlStyles.Selectable, true );
			this.SetStyle( ControlStyles.OptimizedDoubleBuffer, false );
			this.SetStyle( ControlStyles.StandardClick, true );
			this.SetStyle( ControlStyles.StandardDoubleClick, true );
			// Lets BackColor carry an alpha below 255.
			this.SetStyle( ControlStyles.SupportsTransparentBackColor, true );

			// The nodes field may not exist yet at this point. When it does and has nodes, the
			// first root node becomes the top node.
			if ( this.nodes != null && this.nodes.Count > 0 )
			{
				this.InternalTopNode = this.nodes[0];
			}
		}
		#endregion

		#region About



		/// <summary>
		/// For internal use only.
		/// </summary>
		[LocalizedCategory("LC_Design")]
		[LocalizedDescription("LD_UltraTree_P_About")]
		[ParenthesizePropertyName( true )]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[DesignOnly(true)]
		[Editor(typeof(AboutDialogEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object About
		{
			get
			{
				// Always null; the property exists only so the designer can show the about dialog
				// through its editor.
				return null;
			}
		}
		#endregion About


        #region Protected and Private Properties

        UltraLicense IUltraLicensedComponent.License
		{
			get
			{
				return this.license;
			}
            
		}

        /// <summary>
        /// Protected Read Only Property which lazy instantiates a property change delegate. 
        /// </summary>
		protected SubObjectPropChangeEventHandler SubObjectPropChangeHandler
		{
			get
			{
				// The handler is created once and reused, so every sub-object subscribes with the
				// same delegate instance.
				if (this.subObjectPropChangeHandler == null)
					this.subObjectPropChangeHandler = new SubObjectPropChangeEventHandler( this.OnSubObjectPropChanged );
				
				return this.subObjectPropChangeHandler;
			}
		}

        #endregion

    
        // We need to expose a way to get to our ControlUIElement that does not rely on it being an 
        // UltraControlUIElementBase-derived class.
        //
        /// <summary>
        /// <see cref="UIElement"/>
        /// </summary>
        protected override ControlUIElementBase ControlUIElement
        {
            get { return this.UIElement; }
        }

        #region OnSubObjectPropChanged
		/// <summary>
		/// Called when one of the subobject property has changed.
		/// </summary>
		/// <param name="propChangeInfo">Information regarding the change</param>
		protected void OnSubObjectPropChanged( PropChangeInfo propChangeInfo )
		{
			// Between BeginInit and EndInit, sub-object changes are ignored entirely. Nothing is
			// forwarded and no version is bumped.
			if (this.initializing)
				return;

			// This guards the PropertyIds casts below; other id enums, such as appearance ids,
			// only take the source-based branch.
			if (propChangeInfo.PropId is PropertyIds)
			{
				// Need to iterate through the trigger chain instead of checking the immediate
				// prop id because a column set could have been added as a result of adding a
				// new band for the layout.
				//
				for (PropChangeInfo info = propChangeInfo; info != null; info = info.Trigger )
				{
					if ( !(info.PropId is PropertyIds) )
						continue;

					PropertyIds id = (PropertyIds)info.PropId;

					if (id == PropertyIds.Columns ||
						id == PropertyIds.ColumnSet ||
						id == PropertyIds.ColumnSets ||
						id == PropertyIds.ShowColumns)
					{
						OnColumnSettingsChanged(propChangeInfo);
						break;
					}
				}

	            // If one of the properties related to appearances, metrics or node glyphs has
                // been changed, need to bump the metrics version and force recalculate of the 
                // metrics.
                //
                switch ( (PropertyIds)propChangeInfo.PropId )
                {
                    case PropertyIds.ItemHeight:
                    case PropertyIds.ActiveNodeAppearance:
                    case PropertyIds.ExpandedNodeAppearance:
                    case PropertyIds.HotTrackingNodeAppearance:
                    case PropertyIds.NodeAppearance:
                    case PropertyIds.SelectedNodeAppearance:
                    case PropertyIds.BorderStyleNode:
                    case PropertyIds.LeftImages:
                    case PropertyIds.NodeStyle:
                    case PropertyIds.ReserveCheckBoxSpace:
                    case PropertyIds.ReserveImageSpace:
                    case PropertyIds.ImageSize:
                    case PropertyIds.ShowExpansionIndicator:
                    case PropertyIds.RightImages:
                    case PropertyIds.Editor:
                    case PropertyIds.MaxLabelWidth:
                    case PropertyIds.MaxLabelHeight:
                    case PropertyIds.Multiline:
                    case PropertyIds.UseEditor:
                    case PropertyIds.ShowEditorButtons:
                    case PropertyIds.GlyphPadding:
                        this.BumpMetricsVersion();
                        break;
                    case PropertyIds.SortComparer:
                    case PropertyIds.Sort:
                        this.OnSortCriteriaChanged();
                        break;
                    case PropertyIds.ShowBandNodes:
                        this.Nodes.RefreshShowBandNode();
                        break;
                    case PropertyIds.DataSource:
                    case PropertyIds.DataMember:
                        this.BumpColumnSetVersion();
                        break;
                }
            }           

            // The sources are tested in order and only the first match applies. Each notification
            // is forwarded under exactly one property id.
            if (propChangeInfo.Source == this.overrideObj )
			{
				this.NotifyPropChange(PropertyIds.Override, propChangeInfo );
			}
			else if (HasAppearance && propChangeInfo.Source == this.appearanceHolder.RootAppearance )
			{
				//As per OnBackColorChanged
				if (propChangeInfo.PropId is AppearancePropIds && (AppearancePropIds)propChangeInfo.PropId == AppearancePropIds.BackColor)
					this.SynchBackColor();
				
				this.NotifyPropChange(PropertyIds.Appearance, propChangeInfo );
			}
			else if (propChangeInfo.Source == this.appearances )
			{
				this.NotifyPropChange(PropertyIds.Appearances, propChangeInfo );
			}
			else if (propChangeInfo.Source == this.nodes )
			{
				bool resortAllNodes = false;
				// A Complete notification, or a change to text, nodes or sort settings, bumps
				// sortVersion. Every collection then compares against a new sort version.
				PropChangeInfo trigger = propChangeInfo.FindTrigger(null);

				if (trigger != null)
				{
					if ( trigger.PropId is SubObjectBase.NotifyId && (SubObjectBase.NotifyId)trigger.PropId == SubObjectBase.NotifyId.Complete )
						resortAllNodes = true;
					else if (trigger.PropId is PropertyIds)
					{
						switch( (PropertyIds)trigger.PropId)
						{
							case PropertyIds.Text:
							case PropertyIds.Nodes:
							case PropertyIds.Sort:
							case PropertyIds.SortComparer:
								resortAllNodes = true;
								break;
						}
					}
				}

				if (resortAllNodes)
					this.sortVersion ++;

				this.NotifyPropChange(PropertyIds.Nodes, propChangeInfo );
			}
			else if (propChangeInfo.Source == this.nodeLevelOverrides )
			{
				// Only the direct trigger is examined here. A sort or metrics change nested deeper
				// than one level under an Override is forwarded but does not bump any version.
				PropChangeInfo trigger = propChangeInfo.Trigger;
				if (trigger != null && (trigger.Source is Override))
				{
					switch((PropertyIds)trigger.PropId)
					{
						case PropertyIds.SortComparer:
						case PropertyIds.Sort:
							// With no nodes there is nothing to re-sort, so the scroll reset and
							// the scroll-into-view in OnSortCriteriaChanged are skipped.
							if (this.nodes != null && this.nodes.Count > 0)
								this.OnSortCriteriaChanged();
							break;
						case PropertyIds.ItemHeight:
						case PropertyIds.ActiveNodeAppearance:
						case PropertyIds.ExpandedNodeAppearance:
						case PropertyIds.HotTrackingNodeAppearance:
						case PropertyIds.NodeAppearance:
						case PropertyIds.SelectedNodeAppearance:
						case PropertyIds.BorderStyleNode:
						case PropertyIds.NodeStyle:
						case PropertyIds.ReserveCheckBoxSpace:
						case PropertyIds.ReserveImageSpace:
						case PropertyIds.ImageSize:
						case PropertyIds.ShowExpansionIndicator:
						case PropertyIds.Editor:
						case PropertyIds.MaxLabelWidth:
						case PropertyIds.MaxLabelHeight:
						case PropertyIds.Multiline:
						case PropertyIds.UseEditor:
						case PropertyIds.ShowEditorButtons:
							this.BumpMetricsVersion();
							// At the node-level-override level, metrics changes also dirty the
							// child elements right away. The root-level switch above only bumps
							// the version.
							this.UIElement.DirtyChildElements();
							break;
                        case PropertyIds.ColumnSet:
							this.BumpColumnSetVersion();
							break;
					}
				}

				this.NotifyPropChange(PropertyIds.NodeLevelOverrides, propChangeInfo );
			}
			else if (propChangeInfo.Source == this.scrollbarLook)
			{
				this.NotifyPropChange(PropertyIds.ScrollBarLook, propChangeInfo );
			}
			else if (propChangeInfo.Source == this.columnSettings)
			{
				this.OnColumnSettingsChanged(propChangeInfo);
			}
		}
        #endregion //OnSubObjectPropChanged

		#region OnColumnSettingsChanged
		/// <summary>
		/// Any column settings change bumps the column set version, marks the scroll size dirty and
		/// refreshes metrics. Metrics are told separately whether the sort type was part of the
		/// change.
		/// </summary>
		private void OnColumnSettingsChanged( PropChangeInfo propChangeInfo )
		{
			this.BumpColumnSetVersion();

			this.VisibleNodesManager.IsScrollSizeDirty = true;

			// FindPropId searches the whole trigger chain, so a SortType or AllowCellEdit change
			// nested under another change is still found.
			bool sortTypeChanged = propChangeInfo.FindPropId(PropertyIds.SortType) != null;

			if (propChangeInfo.FindPropId(PropertyIds.AllowCellEdit) != null)
				this.VerifyActiveCell();

			this.BumpMetricsVersion(sortTypeChanged);

			if (this.UIElement != null)
				this.UIElement.DirtyChildElements( true );

			this.NotifyPropChange(PropertyIds.ColumnSettings, propChangeInfo );
		}
		#endregion //OnColumnSettingsChanged

        #region BumpColumnSetVersion
        internal int ColumnSetVersion
        {
            get { return this.columnSetVersion; }
        }

        private void BumpColumnSetVersion()
        {
            // Only equality with a cached copy matters. In the default unchecked context, the
            // increment wraps from int.MaxValue to int.MinValue instead of throwing.
            this.columnSetVersion++;
        }
        #endregion //BumpColumnSetVersion

        #region VerifyActiveCell
        internal void VerifyActiveCell()
		{
			// The active cell is cleared once its column can no longer activate a cell in the
			// active node, for example after cell editing was turned off.
			if (this.activeCellColumn != null && this.ActiveNode != null && false == this.activeCellColumn.SettingsResolved.CanActivateCell(this.ActiveNode) )
				this.ActiveCell = null;
		}
		#endregion //VerifyActiveCell
			
		#region OnPropertyChanged
        ///<summary>
        ///Raises the PropertyChanged event to trigger change notifications to SubObjects.
        ///</summary>
        ///<param name="e">Property change information which is passed to the method when an event is raised.</param>
		protected override void OnPropertyChanged( PropertyChangedEventArgs e )
		{
			// When notifications are suppressed this returns before the try block, so
			// base.OnPropertyChanged is skipped too and nothing is forwarded to listeners.
			if (this.preventPropChangeNotification)
				return;
		
			// The finally block makes sure the base notification still runs after the early return
			// for expansion, visibility, enabled and checked changes, and when a handler in this
			// block throws.
			try
			{
				if (this.Created && !this.initializing)
				{

					PropChangeInfo info = e.ChangeInfo.FindTrigger( null );

					// Expansion, visibility, enabled and checked-state changes only dirty the
					// child elements and return. They skip the version bumps and the active-cell
					// check below.
					if (info != null && info.PropId is PropertyIds)
					{
						// We need to Dirty the child elements.
						//
						if (
							(PropertyIds)info.PropId == PropertyIds.IsExpanded || 
							(PropertyIds)info.PropId == PropertyIds.Visible ||
							(PropertyIds)info.PropId == PropertyIds.Enabled ||
							(PropertyIds)info.PropId == PropertyIds.CheckedState
							)
						{
							this.UIElement.DirtyChildElements( true );
							return;
						}
					}
				
					if ( e.ChangeInfo.Source == this && e.ChangeInfo.PropId is PropertyIds )
					{
						switch ( (PropertyIds)e.ChangeInfo.PropId )
						{
							// These cases are deliberately empty so that they fall outside the
							// default branch. Changing them does not mark the visible nodes dirty
							// or rebuild child elements.
							case PropertyIds.LabelEdit:
								break;

							case PropertyIds.ActiveNode:
								break;

							case PropertyIds.PathSeparator:
								break;

							case PropertyIds.TopNode:
								break;

							case PropertyIds.ActiveCell:
								break;
							
							case PropertyIds.ColumnSettings:
								// When column overlap is prevented, a column that was made
								// visible, or whose span changed, is moved off any column it now
								// covers. X is always checked; Y is checked only when SpanY
								// changed.
								if (((ITreeDesignInfo)this).PreventColumnOverlap)
								{
									PropChangeInfo cinfo = e.ChangeInfo.FindTrigger(null);

									if (cinfo.PropId is PropertyIds)
									{
										PropertyIds id = (PropertyIds)cinfo.PropId;

										UltraTreeNodeColumn col = null;
										bool checkForOverlapOnX = true;
										bool checkForOverlapOnY = id == PropertyIds.SpanY;

										if (id == PropertyIds.Visible)
											col = cinfo.Source as UltraTreeNodeColumn;
										else if (id == PropertyIds.SpanX || id == PropertyIds.SpanY)
										{
											UltraTreeNodeLayoutInfo li = cinfo.Source as UltraTreeNodeLayoutInfo;
											col = li == null ? null : li.Column;
										}

										if (col != null && col.Visible)
											GridBagLayoutDragManager.EnsureItemDoesntOverlap(col, true, checkForOverlapOnX, checkForOverlapOnY);
									}

								}
								break;

							case PropertyIds.HideSelection:
								this.UIElement.Invalidate();
								break;
							case PropertyIds.ActiveNodeAppearance:
							case PropertyIds.ExpandedNodeAppearance:
							case PropertyIds.HotTrackingNodeAppearance:
							case PropertyIds.NodeAppearance:
							case PropertyIds.SelectedNodeAppearance:
							case PropertyIds.Appearance:
							{
								PropChangeInfo trigger = e.ChangeInfo.Trigger;
								// Only border alpha, fore color and font changes can alter node
								// sizes, so only these bump the metrics version. Any other
								// appearance change just rebuilds the elements.
								if ( trigger != null && trigger.PropId is AppearancePropIds )
								{
									switch( (AppearancePropIds)trigger.PropId )
									{
										case AppearancePropIds.BorderAlpha:
										case AppearancePropIds.ForeColor:
										case AppearancePropIds.FontData:
											this.BumpMetricsVersion();
											break;
									}
								}
								
								this.VisibleNodesManager.IsDirty = true;
								this.UIElement.DirtyChildElements( true );
								
								break;
							}
							case PropertyIds.NodeConnectorColor:
							case PropertyIds.NodeConnectorStyle:
							case PropertyIds.ImageTransparentColor:
							case PropertyIds.ExpansionIndicatorColor:
							case PropertyIds.DisplayStyle:
							case PropertyIds.DrawsFocusRect:
							case PropertyIds.ExpansionIndicatorImageCollapsed:
							case PropertyIds.ExpansionIndicatorImageExpanded:
							case PropertyIds.ExpansionIndicatorImageCollapsedHotTracked:
							case PropertyIds.ExpansionIndicatorImageExpandedHotTracked:
							case PropertyIds.ExpansionIndicatorSize:
							case PropertyIds.ExpansionIndicatorPadding:
							case PropertyIds.HideExpansionIndicators:
								// Cached role values are cleared first so the new indicator
								// settings are resolved rather than read from the cache.
								this.ComponentRole.ClearCachedPropertyValues();
								this.RefreshExpansionIndicators();
								this.VisibleNodesManager.IsDirty = true;
								this.UIElement.DirtyChildElements( true );
								break;
							case PropertyIds.ViewStyle:
								// Changing the view style has no affect on the columnsettingsversion.
								// This is because that version is relative to the colum set and not
								// the columns that are in a particular set.
								//
								this.BumpColumnSetVersion();
								this.VisibleNodesManager.IsDirty = true;
								this.UIElement.DirtyChildElements( true );
								break;
							default:
								this.VisibleNodesManager.IsDirty = true;
								this.UIElement.DirtyChildElements( true );
								break;
						}
					}
					else
						this.UIElement.DirtyChildElements( true );

					
					PropChangeInfo tinfo = e.ChangeInfo.FindTrigger( null );
					if (tinfo.PropId is PropertyIds)
					{
						switch((PropertyIds)tinfo.PropId)
						{
							case PropertyIds.AllowCellEdit:
							case PropertyIds.AllowEdit:
								this.VerifyActiveCell();
								break;
						}

						if ( tinfo.Source is Override )
						{
							// Any Override property change dirties the node border-style version.
							// Only a ColumnSet change on the control's Override or on a node-level
							// override also bumps the column structure version.
							this.DirtyBorderStyleNodeVersion();

							if ((e.ChangeInfo.Source is NodeLevelOverridesCollection ||
								e.ChangeInfo.Source ==this.Override) &&
								(PropertyIds)tinfo.PropId == PropertyIds.ColumnSet)
								this.BumpColumnStructureVersion();
						}
						else if (tinfo.Source is UltraTreeNodeColumn)
						{
							switch((PropertyIds)tinfo.PropId)
							{
								case PropertyIds.Visible:
								case PropertyIds.IsChaptered:
									this.BumpColumnStructureVersion();
									break;
							}
						}
						else if (tinfo.Source is TreeColumnsCollection)
						{
							if ((PropertyIds)tinfo.PropId == PropertyIds.Columns)
								this.BumpColumnStructureVersion();
						}
						else if(tinfo.Source is ColumnSetsCollection)
						{
							if ((PropertyIds)tinfo.PropId == PropertyIds.ColumnSets)
                                this.BumpColumnStructureVersion();
						}

						this.DirtyCanBeSelectedVersion(tinfo);
					}
				}
			}
			finally
			{
				base.OnPropertyChanged( e );
			}
		}
		#endregion //OnPropertyChanged

		#region OnSortCriteriaChanged

		private void OnSortCriteriaChanged()
		{
			// increment the sort versions
			this.sortVersion ++;

			// cache the current distance from the top of the actual visible node and the topnode
			//
			int topNodeDistance = this.VScrollOriginOffSet;

			// resort all of the nodes
			this.RefreshNodesSort( this.Nodes, true );

			// Need to ensureNodeVisibilty by verifying toplevel node
			if ( this.VisibleNodesArray.Count > 0 )
				this.TopNode = this.VisibleNodesArray[ 0 ];
							
			// Only check visibility if we don't visibly show all visible nodes
			if ( this.AllVisibleNodesAreInView == false )
			{
				// The vertical position is reset to 0 before the active node is scrolled into
				// view. Scrolling then starts from the top instead of from an offset that belonged
				// to the old order.
				if ( this.ActiveNode != null )
				{
					// clear any scroll position
					this.ScrollbarControl.VerticalScroll.Value = 0;

					// verify actve node is visible
					this.ScrollNodeIntoView( this.ActiveNode, false );
				}
			}

			this.UIElement.DirtyChildElements( true );
		}

		#endregion //OnSortCriteriaChanged
		
		#region RefreshSort
        ///<summary>
        ///Re-applies the sort comparer to the specified row collection.
        ///</summary>		
		public void RefreshSort()
		{


			this.RefreshSort( this.Nodes, true );


		}
		#endregion //RefreshSort

		#region RefreshSort(TreeNodesCollection nodes)
		///<summary>
		///Re-applies the sort comparer to the specified row collection.
		///</summary>		
		public void RefreshSort( TreeNodesCollection nodes )
		{
			this.RefreshSort( nodes, true );
		}
		#endregion //RefreshSort(TreeNodesCollection nodes)

		#region RefreshSort(TreeNodesCollection nodes, bool recursive)
		///<summary>
		///Re-applies the sort comparer to the specified row collection.
		///</summary>
		///<param name="nodes">Collection of <see cref="UltraTreeNode"/>s.</param>
		///<param name="recursive">Indicates if comparer should be applied recursively to child rows.</param>
		public void RefreshSort( TreeNodesCollection nodes, bool recursive )
		{
			this.RefreshNodesSort( nodes, recursive );
		}
		#endregion RefreshSort

		#region RefreshSort(int level)
		///<summary>
		///Re-applies the sort comparer to all rows at the specified level
		///</summary>
		///<param name="level">Value of <see cref="UltraTreeNode.Level"/> the sorting should be applied to (zero-based index).</param>
		public void RefreshSort( int level )
		{
			// Only collections whose first node sits at the given level are sorted, but the
			// recursion still descends through every branch. Deeper levels are visited without
			// being sorted.
			this.RefreshNodesSort( this.Nodes, level );

			// The nodes field is read directly here; the Nodes getter on the line above has
			// already been called.
			if ( this.nodes.Control != null && this.nodes.Control.UIElement != null )
				this.nodes.Control.UIElement.DirtyChildElements( true );
		}
		#endregion //RefreshSort(int level)

		#region RefreshNodesSort


		private void RefreshNodesSort( TreeNodesCollection nodes, bool recursive )
		{
			// A collection whose resolved sort is None is not sorted, but the recursion still
			// descends into its children, which may resolve a different sort.
			if ( nodes.SortResolved != SortType.None )
			{
				nodes.DirtySortVersion();
				nodes.ApplySort( );
			}

			if ( ! recursive )
			{
				if ( nodes.Control != null && nodes.Control.UIElement != null )
					nodes.Control.UIElement.DirtyChildElements( true );
			}
			else
			{
				// Each collection dirties its own control's elements after its children are done.
				// In a deep tree the same UI element may be dirtied many times in one call.
				for ( int i = 0; i < nodes.Count; i++ )
				{
					if ( nodes[i].HasNodes )
						this.RefreshNodesSort( nodes[i].Nodes, recursive );
				}

				if ( nodes.Control != null && nodes.Control.UIElement != null )
					nodes.Control.UIElement.DirtyChildElements( true );
			}

			
		}

		private void RefreshNodesSort( TreeNodesCollection nodes, int level )
		{
			// All nodes in one collection share a level, so the first node's Level stands for the
			// whole collection.
			if ( nodes.Count > 0 && nodes[ 0 ].Level == level && nodes.SortResolved != SortType.None )
				nodes.ApplySort( );

			for ( int i = 0; i < nodes.Count; i++ )
			{
				if ( nodes[i].HasNodes )
					this.RefreshNodesSort( nodes[i].Nodes, level );
			}
		}
            

		#endregion //RefreshNodesSort

		#region OnPaint		

		///<summary>
		///Provides custom painting for the Control. 
		///</summary>
		///<param name="pe">A PaintEventArgs that Contains the event data.</param>
		protected override void OnPaint(PaintEventArgs pe)
		{
			base.OnPaint( pe );

			// The first paint runs the resize logic and any pending bring-into-view exactly once.
			// hasPainted is set before those calls, so a paint triggered from inside them does not
			// repeat them.
			bool resizeEventFiredAlready= hasPainted;

			hasPainted = true;

			if ( !resizeEventFiredAlready )
			{
				this.OnResizeHelper();

				this.VerifyPendingBringIntoViewInfo();
			}
		}

		internal bool HasPainted
		{
			get { return this.hasPainted; }
		}


		#endregion

		#region UIElement

        /// <summary>
        /// The parent object for tree's element hierarchy.
        /// </summary>
		[	
			Browsable( false ),
			DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]		
		public UltraTreeUIElement UIElement
		{
			get 
			{
				// Created on first access, so this getter never returns null.
				if ( null == this.element )
				{
					this.element = new UltraTreeUIElement(this);					
				}

				// We can't wait for the paint to set the rect of the uielements.
				// Do it when the uielement is accessed.
				//
				Rectangle rect = this.Bounds;
				// The element's rect is taken from Bounds only while it is still empty and the
				// control has a non-empty size. After that it is left to the normal layout.
				if (!rect.IsEmpty)
					if (this.element.Rect.IsEmpty)
						this.element.Rect = rect;

				return this.element;
			}			
		}
		#endregion UIElement

		#region BorderStyle
        ///<summary>
        ///Gets/Sets the border style of the control.
        ///</summary>
        ///<remarks>
        ///<para class="body">The BorderStyle property controls the Border for the UltraTree control itself and 
        ///not for the tree nodes. The BorderStyle property does <b>NOT</b> determine the BorderStyle for 
        ///infividual nodes. Use the BorderStyleNode property (formerly named ApplyBorderStyle), 
        ///NodeLevelOverride.BorderStyleNode or TreeNodesCollection.BorderStyleNode properties to control the border styles
        ///for nodes.</para>
        ///</remarks>
		[
			LocalizedCategory("LC_Appearance"),
			LocalizedDescription("LD_Ultratree_P_BorderStyle")
		] 
		public UIElementBorderStyle BorderStyle
		{
			get
			{
				return this.borderStyle;
			}
			set
			{
				// The value is validated only when it differs, so setting the current value never
				// throws. Refresh repaints synchronously before listeners are notified.
				if( value != this.borderStyle )
				{
					if ( !Enum.IsDefined( typeof(UIElementBorderStyle), value) )
						throw new InvalidEnumArgumentException( "BorderStyle", (int)value, typeof(UIElementBorderStyle));	
					
					this.borderStyle = value;

					this.Refresh();
					this.NotifyPropChange(PropertyIds.BorderStyle );
				}
			}
		}

		/// <summary>
		/// Only a non-Default border style is written by the designer; ResetBorderStyle restores
		/// Default.
		/// </summary>
		protected bool ShouldSerializeBorderStyle() 
		{
			return this.borderStyle != UIElementBorderStyle.Default;
		}

		/// <summary>
		/// Restores the BorderStyle property to its default value.		
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetBorderStyle()
		{
			this.BorderStyle = UIElementBorderStyle.Default;
		}

        /// <summary>
        /// When there is no role, the style sheet is consulted before the control. The first value
        /// that is not Default wins, and Default resolves to Inset. For example, style Default with
        /// control Solid gives Solid; both Default gives Inset.
        /// </summary>
        internal UIElementBorderStyle BorderStyleResolved
        {
            get
            {
                UltraTreeRole role = this.ComponentRole as UltraTreeRole;
                Infragistics.Win.AppStyling.ResolutionOrderInfo resolutionOrderInfo = role == null ? new Win.AppStyling.ResolutionOrderInfo(Win.AppStyling.ResolutionOrder.StyleSheetThenControl) : role.GetResolutionOrderInfo();
                Infragistics.Win.AppStyling.UIRole resolvedRole = role == null ? null : role.GetRole(UltraTreeRoleInfo.ToInteger(UltraTreeApplicationStylingRole.TreeControlArea));
                Win.UIElementBorderStyle assemblyValue = resolvedRole == null ? Win.UIElementBorderStyle.Default : resolvedRole.BorderStyle;
                Win.UIElementBorderStyle controlValue = this.BorderStyle;
                Win.UIElementBorderStyle retValue = Win.UIElementBorderStyle.Default;

                if (resolutionOrderInfo.UseStyleBefore)
                    retValue = assemblyValue;

                if (retValue == Win.UIElementBorderStyle.Default && resolutionOrderInfo.UseControlInfo)
                    retValue = controlValue;

                if (retValue == Win.UIElementBorderStyle.Default && resolutionOrderInfo.UseStyleAfter)
                    retValue = assemblyValue;

                if (retValue == Win.UIElementBorderStyle.Default)
                    return Win.UIElementBorderStyle.Inset;

                return retValue;
            }
        }
		#endregion BorderStyle

		#region BackColor

        /// <summary>
        /// This property is hidden, see BackColor property on the RootAppearance.
        /// </summary>
        /// <remarks>
        /// <para class="body">Use the BackColor property on the <see cref="AppearancePropIds"/>
        /// to alter the background color of the Tree control.</para>
        /// </remarks>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable( false )]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override Color BackColor
		{
			get
			{
				return base.BackColor;
			}

			set
			{
				base.BackColor = value;
			}
		}
		#endregion BackColor

        #region ForeColor

        /// <summary>
        /// This property is hidden, use the ForeColor property on the Appearance/RootAppearance object.
        /// </summary>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable( false )]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Color ForeColor
		{
			// Always returns Color.Empty, and the setter throws. Colors come from the Appearance
			// instead.
			get
			{
                return Color.Empty;
			}
		
			set
			{
				throw new NotSupportedException(SR.GetString("LE_NotSupportedException_22"));
			}
		}
		#endregion ForeColor

        #region Text
        /// <summary>
        /// This property is hidden as the UltraTree control does not have a specific text value.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Never ), Browsable( false )]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string Text
		{
			// This member hides Control.Text rather than overriding it, so code holding a Control
			// reference still reaches the base property.
			get
			{
				return "";
			}
		
			set
			{
				throw new NotSupportedException(SR.GetString("LE_NotSupportedException_23"));
			}
		}
		#endregion Text

		#region Cursor
		/// <summary>
		/// Hides the DefaultCursor property and redirects to the base implementation.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override Cursor Cursor
		{
			get
			{
				return base.Cursor;
			}
			set
			{
				base.Cursor = value;
			}
		}
		#endregion Cursor

		#region BackgroundImage

        /// <summary>
        /// This property is hidden. Use the BackdropImage property on the tree's RootAppearance object.
        /// </summary>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable( false )]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override Image BackgroundImage
		{
			get
			{
				return base.BackgroundImage;
			}
			set
			{
				base.BackgroundImage = value;
			}
		}
        #endregion

		#region DefaultSize

        /// <summary>
        /// This property is hidden. Returns the defaut size of the tree control.
        /// </summary>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable( false )]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		protected override Size DefaultSize
		{
			get
			{
				// Default size of a newly dropped control, 121 by 97 pixels.
				return new Size( 121, 97 );
			}
		}
		#endregion DefaultSize 

		#region Appearance
        ///<summary>
        ///This object determines the overall appearance of the control.  The RootAppearance reflects the color, graphics, fonts, 
        ///etc. that are used by the underlying tree.
        ///</summary>
		[LocalizedDescription("LD_UltraTree_P_Appearance")]
		[LocalizedCategory("LC_Appearance")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public AppearanceBase Appearance
		{
			get
			{
				if ( null == this.appearanceHolder )
				{
					this.appearanceHolder = new AppearanceHolder();
					this.appearanceHolder.SubObjectPropChanged += this.SubObjectPropChangeHandler;					
				}

				// The holder is re-pointed at the Appearances collection on every get, so a shared
				// appearance resolves against the current collection.
				this.appearanceHolder.Collection = this.Appearances;

				return this.appearanceHolder.Appearance;
			}
			set
			{
				// The appearance is assigned when there is no holder yet, when the holder has no
				// appearance, or when the value differs. In each case BackColor is re-synced
				// before listeners are notified.
				if ( null == this.appearanceHolder || !this.appearanceHolder.HasAppearance ||  (value  != this.appearanceHolder.Appearance ) ) 
				{
					if ( null == this.appearanceHolder )
					{
						this.appearanceHolder = new AppearanceHolder();
						this.appearanceHolder.SubObjectPropChanged += this.SubObjectPropChangeHandler;					
					}

					this.appearanceHolder.Collection = this.Appearances;

					this.appearanceHolder.Appearance = value;
				
					this.SynchBackColor();

					this.NotifyPropChange( PropertyIds.Appearance );
				}
			}
		}
		#endregion Appearance

		#region Appearances

        ///<summary>
        ///Returns the collection of appearances that can be shared by the objects of the control.
        ///</summary>
		[LocalizedDescription("LD_UltraTree_P_Appearances")]
		[LocalizedCategory("LC_Appearance")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public AppearancesCollection Appearances
		{
			get
			{
				if ( null == this.appearances )
				{
					this.appearances = new AppearancesCollection( this );
					this.appearances.SubObjectPropChanged += this.SubObjectPropChangeHandler;
				}		
		
				return this.appearances;
			}
		}
		#endregion Appearances

		#region HasAppearance

		/// <summary>
		/// Gets a value indicating whether the object has an <see cref="Infragistics.Win.AppearanceBase"/>. (Read Only)
		/// </summary>
		/// <remarks>
		/// <p class="note"><b>Note:</b> Checking this property's value does not cause the control to create an <see cref="Infragistics.Win.AppearanceBase"/> object.</p>
		/// </remarks>		
		[Browsable( false ), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool HasAppearance
		{
			get
			{
				return null != this.appearanceHolder && this.appearanceHolder.HasAppearance;
			}
		}

		/// <summary>
		/// Indicates whether the Appearance property should be persisted.
		/// </summary>
		/// <returns>True if the Appearance property should be persisted.</returns>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public bool ShouldSerializeAppearance()
		{
			// Checking HasAppearance first keeps this from creating an appearance just to answer
			// the question.
			return this.HasAppearance && this.appearanceHolder.ShouldSerialize();
		}

		/// <summary>
		/// Restores the Appearance property to its default value. 
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetAppearance()
		{
			// When no appearance exists, the reset does nothing and raises no notification.
			if ( this.HasAppearance )
			{
				this.appearanceHolder.Reset();

				this.SynchBackColor();

				this.NotifyPropChange( PropertyIds.Appearance );
			}
		}

		#endregion  // HasAppearance

		#region ResolveBorderProperties
		internal void ResolveBorderProperties( ref AppearanceData appData, 
			ref AppearancePropFlags requestedProps)
		{
			// The requested flags are masked to the border properties before resolving. Because
			// they are passed by ref, the caller sees the reduced set.
			requestedProps = requestedProps & ApplicationStylingUtilities.BorderPropFlags;

			ResolveClientAreaAppearance(ref appData, ref requestedProps );
		}
		#endregion //ResolveBorderProperties

		#region ResolveClientAreaAppearance

		internal void ResolveClientAreaAppearance( ref AppearanceData appData, ref AppearancePropFlags requestedProps )
		{
			ResolveClientAreaAppearance(	ref appData, ref requestedProps, true );
		}
		#endregion // ResolveClientAreaAppearance
	}
}
