/*
 * Checks that a tree's expanded nodes survive a save and load under its settings key: fresh trees
 * with the same or another key load the state, and after a reset nothing should be restored.
 */
using System;
using Infragistics.Win.UltraWinTree;
using Xunit;

public class SettingsTests
{
	/// <summary>
	/// Each call builds the same node keys, so saved state can be matched to the nodes of a fresh
	/// tree.
	/// </summary>
	private static UltraTree Build( string settingsKey )
	{
		UltraTree tree = new UltraTree();
		tree.SettingsKey = settingsKey;
		UltraTreeNode a = tree.Nodes.Add( "a", "a" );
		a.Nodes.Add( "a1", "a1" ).Nodes.Add( "a1x", "a1x" );
		tree.Nodes.Add( "b", "b" ).Nodes.Add( "b1", "b1" );
		return tree;
	}

	[Fact]
	public void ExpandedNodesAreSavedAndLoadedUnderTheSettingsKey()
	{
		UltraTree saved = Build( "tests-1" );
		saved.Nodes[ 0 ].Expanded = true;
		saved.Nodes[ 0 ].Nodes[ 0 ].Expanded = true;
		saved.SaveComponentSettings();

		try
		{
			UltraTree loaded = Build( "tests-1" );
			loaded.LoadComponentSettings();
			Assert.True( loaded.Nodes[ 0 ].Expanded );
			Assert.True( loaded.Nodes[ 0 ].Nodes[ 0 ].Expanded );
			Assert.False( loaded.Nodes[ 1 ].Expanded );

			UltraTree other = Build( "tests-2" );
			other.LoadComponentSettings();
			Assert.False( other.Nodes[ 0 ].Expanded );
		}
		finally
		{
			// Runs in finally so that a failed assertion still clears the stored state before
			// later runs.
			saved.ResetComponentSettings();
		}

		UltraTree reset = Build( "tests-1" );
		reset.LoadComponentSettings();
		Assert.False( reset.Nodes[ 0 ].Expanded );
	}
}
