/*
 * Checks the designer's rules: grid snapping, one motion area per device on a desktop, hardware
 * key nodes, and the unsaved-changes prompt. Each UI test runs inside Ui.Run, builds a fresh
 * "Home" profile through NewDesktop, then drives the desktop and checks its XML config or the
 * recorded messages.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using PPCTablet.Client;
using PPCTablet.Client.Devices;
using PPCTablet.Client.UI;
using Xunit;

// The rules the designer's jobs rest on.
public class RuleTests : DesignerTests
{
	/// <summary>
	/// Must run inside Ui.Run, since it opens forms; the returned desktop belongs to the new "Home"
	/// profile.
	/// </summary>
	Desktop NewDesktop()
	{
		ShowProfileList();
		NewProfile("Home");
		return Global.GetActiveDesktop();
	}

	[Fact]
	public void SnappingRoundsToTheNearestGridLineAndTiesToEven()
	{
		// 17 on a grid of 10 snaps to 20, and the delta is 20 - 17 = 3.
		Assert.Equal(20, Snapper.SnapXCoordinate(17, 10));
		Assert.Equal(3, Snapper.DeltaXSnapped);
		// 25 is 2.5 grid steps, a tie, so it rounds to the even step 2, giving 20; 35 is 3.5 steps
		// and goes to 4, giving 40.
		Assert.Equal(20, Snapper.SnapXCoordinate(25, 10));
		Assert.Equal(40, Snapper.SnapYCoordinate(35, 10));
		Assert.Equal(5, Snapper.DeltaYSnapped);
		Assert.Equal(12, Snapper.SnapYCoordinate(13, 4));
	}

	[Fact]
	public void OnlyOneTouchpadAndOneTabletAreaPerDesktopAndManyButtons()
	{
		Ui.Run(delegate
		{
			NewDesktop();
			Device touchpad = (Device)Ui.Call(Global.GetActiveDesktop(), "AddDevice", "Touchpad");
			touchpad.AddComponent("touchpadArea");
			touchpad.AddComponent("touchpadButton");
			touchpad.AddComponent("touchpadButton");
			// Counted first, so the check below shows that a refused area leaves the config
			// unchanged.
			int children = touchpad.DeviceConfig.ChildNodes.Count;
			InvalidOperationException refused = Assert.Throws<InvalidOperationException>(() => touchpad.AddComponent("touchpadArea"));
			Assert.Equal("An existing touchpad motion area already exists on this desktop.", refused.Message);
			Assert.Equal(children, touchpad.DeviceConfig.ChildNodes.Count);
			Device tablet = (Device)Ui.Call(Global.GetActiveDesktop(), "AddDevice", "Tablet");
			tablet.AddComponent("tabletArea");
			Assert.Throws<InvalidOperationException>(() => tablet.AddComponent("tabletArea"));
		});
	}

	[Fact]
	public void HardwareKeyNodesReplaceTheSameButtonAndKeepTheOthers()
	{
		Ui.Run(delegate
		{
			Desktop desktop = NewDesktop();
			desktop.AddHardwareKeyConfig("FC 41 41 FD 41 41", 0);
			desktop.AddHardwareKeyConfig("FC 42 42 FD 42 42", 2);
			desktop.AddHardwareKeyConfig("FC 43 43 FD 43 43", 0);
			XmlNodeList keys = desktop.DesktopConfig.SelectNodes("device[@type='HardwareKeys']");
			// Indices 0 and 2 give keycodes 193 and 195; the third call replaced index 0's mapping
			// instead of adding a node.
			Assert.Equal(new string[] { "193:FC 43 43 FD 43 43", "195:FC 42 42 FD 42 42" },
				keys.Cast<XmlNode>().Select(n => n.Attributes["keycode"].Value + ":" + n.Attributes["mappedValue"].Value).ToArray());
			desktop.RemoveHardwareKeyConfig(2);
			keys = desktop.DesktopConfig.SelectNodes("device[@type='HardwareKeys']");
			Assert.Equal("193", keys.Cast<XmlNode>().Single().Attributes["keycode"].Value);
		});
	}

	[Fact]
	public void UnsavedChangesAreAskedAboutOnlyWhenThereAreSome()
	{
		Ui.Run(delegate
		{
			Desktop desktop = NewDesktop();
			Ui.Click(desktop, "mnuNewProfile");
			Assert.Empty(Ui.Messages);
			Global.GetActiveDesktop().SetProperties("Changed", 10, 10, false);
			// The queued No answers the save prompt, so the change is discarded and never written
			// to Home's file.
			Ui.Answers.Enqueue(DialogResult.No);
			Ui.Click(Global.GetActiveDesktop(), "mnuNewProfile");
			Assert.Single(Ui.Messages);
			Assert.False(Global.IsProfileDirty);
			Assert.DoesNotContain("Changed", System.IO.File.ReadAllText(ProfilePath("Home")));
		});
	}
}
