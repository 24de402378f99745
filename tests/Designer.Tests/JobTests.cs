/*
 * Runs the designer's menu jobs D2 to D7 through its forms, in the folder DesignerTests prepares,
 * and checks the saved profile XML, the Global state and the messages. Most tests start from
 * EditNewProfile, click menu items by field name and handle each dialog as the newest open form of
 * its type. D2 instead calls the non-public Main with a profile name, which runs its own message
 * loop. A timer on that loop does the checks and closes the desktop so Main returns. D6 uses X11
 * to check that the handle holds the pointer while dragging.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml;
using PPCTablet.Client;
using PPCTablet.Client.UI;
using Xunit;
using MenuItem = System.Windows.Forms.MenuItem;
using Timer = System.Windows.Forms.Timer;

// The designer's jobs D2 to D7, each from the profile list or the command line as a user starts it.
public class JobTests : DesignerTests
{
	// Opens a new profile from the list and returns its desktop.
	Desktop EditNewProfile(string name)
	{
		ShowProfileList();
		NewProfile(name);
		return Global.GetActiveDesktop();
	}

	static T Open<T>() where T : Form
	{
		// Last picks the most recently opened form of the type.
		return Ui.OpenForms().OfType<T>().Last();
	}

	static XmlDocument Saved(string path)
	{
		XmlDocument doc = new XmlDocument();
		doc.Load(path);
		return doc;
	}

	[Fact]
	public void D2_StartsWithAProfileNameAndOffersToExecuteIt()
	{
		File.WriteAllText(ProfilePath("Home"), "<workspace w=\"240\" h=\"320\"><desktop description=\"Main\" gridX=\"10\" gridY=\"10\" snappedToGrid=\"False\" /></workspace>");
		string exitText = null, started = null;
		bool switchEnabled = true;
		Exception failure = null;
		Ui.Run(delegate
		{
			// Main blocks in its message loop, so the checks run from this timer's tick. Stopping
			// the timer first keeps them to a single pass.
			Timer check = new Timer();
			check.Interval = 100;
			check.Tick += delegate
			{
				check.Stop();
				Desktop desktop = Global.GetActiveDesktop();
				exitText = Ui.Field<MenuItem>(desktop, "mnuExit").Text;
				switchEnabled = Ui.Field<MenuItem>(desktop, "mnuSwitchProfile").Enabled;
				started = Global.ActiveWorkSpace.ProfileName;
				// Started with a name there is no profile list, yet Create New Profile opens the new one.
				try
				{
					Ui.Click(desktop, "mnuNewProfile");
					Ui.Field<TextBox>(Open<NewProfile>(), "txtProfileName").Text = "Delta";
					Ui.Click(Open<NewProfile>(), "btnOK");
				}
				catch (Exception e) { failure = e; }
				// Closing the desktop ends Main's message loop.
				desktop.Close();
			};
			check.Start();
			typeof(SelectProfile).GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { new string[] { "Home.profile" } });
		});
		// Started with a name, Exit reads Execute This Profile and Switch Profile is disabled.
		// After the tick, Delta is the open profile.
		Assert.Equal("Execute This Profile", exitText);
		Assert.False(switchEnabled);
		Assert.Equal("Home", started);
		Assert.Null(failure);
		Assert.Equal("Delta", Global.ActiveWorkSpace.ProfileName);
		Assert.True(Global.GetActiveDesktop().Visible);
	}

	[Fact]
	public void D3_ProfileMenuSavesSavesAsSwitchesAndAsksAboutUnsavedChanges()
	{
		Ui.Run(delegate
		{
			Desktop desktop = EditNewProfile("Home");
			Ui.Click(desktop, "mnuNewDesktop");
			Ui.Click(Open<EditDesktop>(), "btnOK");
			// Adding a desktop marks the profile dirty; saving clears the flag and writes two
			// desktop nodes.
			Assert.True(Global.IsProfileDirty);
			Ui.Click(desktop, "mnuSave");
			Assert.False(Global.IsProfileDirty);
			Assert.Equal(2, Saved(ProfilePath("Home")).DocumentElement.ChildNodes.Count);

			Ui.Click(Global.GetActiveDesktop(), "mnuSaveAs");
			Ui.Field<TextBox>(Open<ProfileName>(), "txtProfileName").Text = "Copy";
			Ui.Click(Open<ProfileName>(), "btnOK");
			// After Save As, the EditNewProfile button opens the copy.
			Ui.Click(Open<AfterSaveAs>(), "EditNewProfile");
			Assert.Equal("Copy", Global.ActiveWorkSpace.ProfileName);

			Ui.Click(Global.GetActiveDesktop(), "mnuHelp");
			Ui.Click(Global.GetActiveDesktop(), "mnuAbout");
			Assert.Single(Ui.OpenForms().OfType<About>());

			Global.ActiveWorkSpace.AddDesktop();
			// Answering No means switching writes nothing, so Copy still holds two desktops on
			// disk. The added desktop stays in the open workspace, though, so the Yes at Exit
			// saves it along with the next one, giving four.
			Ui.Answers.Enqueue(DialogResult.No);
			Ui.Click(Global.GetActiveDesktop(), "mnuSwitchProfile");
			Assert.True(Global.ProfileSelector.Visible);
			Assert.False(Global.IsProfileDirty);
			Assert.Equal(2, Saved(ProfilePath("Copy")).DocumentElement.ChildNodes.Count);

			Global.ActiveWorkSpace.AddDesktop();
			Ui.Answers.Enqueue(DialogResult.Yes);
			Ui.Click(Global.GetActiveDesktop(), "mnuExit");
			Assert.Equal(4, Saved(ProfilePath("Copy")).DocumentElement.ChildNodes.Count);
			Assert.Equal(2, Ui.Messages.Count(m => m.StartsWith("Changes Not Saved")));
		});
	}

	[Fact]
	public void D4_DesktopMenuAddsEditsSwitchesAndDeletesDesktops()
	{
		Ui.Run(delegate
		{
			Desktop first = EditNewProfile("Home");
			Ui.Click(first, "mnuDeleteDesktop");
			// The only desktop can't be deleted. The message has an empty caption before the
			// colon.
			Assert.Equal(": This is the only desktop in the profile and cannot be deleted.", Ui.Messages.Last());

			Ui.Click(first, "mnuNewDesktop");
			EditDesktop edit = Open<EditDesktop>();
			Ui.Field<TextBox>(edit, "txtDescription").Text = "Second";
			Ui.Field<TextBox>(edit, "txtXGrid").Text = "x";
			Ui.Click(edit, "btnOK");
			// A non-integer X grid shows an error and leaves the dialog open for a corrected
			// value.
			Assert.Contains("'X Grid' needs to be an integer.", Ui.Messages.Last());
			Ui.Field<TextBox>(edit, "txtXGrid").Text = "20";
			Ui.Field<CheckBox>(edit, "chkSnapToGrid").Checked = true;
			Ui.Click(edit, "btnOK");
			Desktop second = Global.GetActiveDesktop();
			Assert.Equal("Second", second.Description);
			Assert.True(second.ControlHandle.SnappedToGrid);
			Assert.Equal(20, second.ControlHandle.GridX);

			Ui.Click(second, "mnuSwitchDesktop");
			SwitchDesktop switcher = Open<SwitchDesktop>();
			Ui.Field<ListBox>(switcher, "DesktopList").SelectedIndex = 0;
			Ui.Click(switcher, "btnOK");
			Assert.Same(first, Global.GetActiveDesktop());
			Assert.True(first.Visible);

			Ui.Answers.Enqueue(DialogResult.Yes);
			Ui.Click(first, "mnuDeleteDesktop");
			Assert.Single(Global.ActiveWorkSpace.OpenedDesktops);
			// Deleting the first desktop after a Yes makes the second one active and renumbers it
			// to index 0, so it becomes the first node of the saved file.
			Assert.Same(second, Global.GetActiveDesktop());
			Assert.Equal(0, second.DesktopIndex);
			Global.ActiveWorkSpace.SaveProfile("Home");
			Assert.Equal("Second", Saved(ProfilePath("Home")).DocumentElement.FirstChild.Attributes["description"].Value);
		});
	}

	[Fact]
	public void D5_ComponentMenuAddsEveryTypeEditsAndDeletesThem()
	{
		Ui.Run(delegate
		{
			Desktop desktop = EditNewProfile("Home");
			string[] menus = { "mnuFileSystem", "mnuDisplayFeedback", "mnuAddTouchpadButton", "mnuAddTouchpadButtonLock",
				"mnuAddTouchpadArea", "mnuAddTabletButton", "mnuAddTabletArea", "mnuAddScrollArea", "mnuAddDesktopButton" };
			foreach (string menu in menus)
			{
				Ui.Click(desktop, menu);
				Form dialog = Ui.OpenForms().Last();
				// Only EditButton dialogs have a mapped value. Index 1 saves L, CLEAR and 1 for
				// the touchpad, tablet and desktop buttons.
				ComboBox mapped = dialog is EditButton ? Ui.Field<ComboBox>(dialog, "selMappedValue") : null;
				if (mapped != null)
					mapped.SelectedIndex = 1;
				Ui.Click(dialog, "btnOK");
				Assert.False(dialog.Visible, menu);
			}

			Ui.Click(desktop, "mnuAddKeyButton");
			EditKeyButton keys = Open<EditKeyButton>();
			Ui.Click(keys, "btnRecord");
			Ui.Type(Ui.Field<System.Windows.Forms.Button>(keys, "btnRecord"), Keys.A);
			// A latched Alt holds through Shift, pressed and released on its own, to the next key.
			Ui.Click(keys, "btnAlt");
			Ui.Type(Ui.Field<System.Windows.Forms.Button>(keys, "btnRecord"), Keys.ShiftKey);
			Ui.Type(Ui.Field<System.Windows.Forms.Button>(keys, "btnRecord"), Keys.B);
			Ui.Click(keys, "btnRecord");
			Ui.Click(keys, "Esc");
			Ui.Field<TextBox>(keys, "txtLabelText").Text = "A";
			Ui.Click(keys, "btnOK");

			Global.ActiveWorkSpace.SaveProfile("Home");
			XmlDocument saved = Saved(ProfilePath("Home"));
			// Each key appears as its Keys code in hex, twice, in an FC or FD entry. A (41) comes
			// alone. Alt's (12) FC entry comes before the Shift (10) and B (42) entries and its FD
			// entry after them, and Esc adds Escape (1b).
			Assert.Equal("FC 41 41 FD 41 41 FC 12 12 FC 10 10 FD 10 10 FC 42 42 FD 42 42 FD 12 12 FC 1b 1b FD 1b 1b", saved.SelectSingleNode("//keyButton").Attributes["mappedValue"].Value);
			Assert.Equal("L", saved.SelectSingleNode("//touchpadButton").Attributes["mappedValue"].Value);
			Assert.Equal("CLEAR", saved.SelectSingleNode("//tabletButton").Attributes["mappedValue"].Value);
			Assert.Equal("1", saved.SelectSingleNode("//desktopButton").Attributes["mappedValue"].Value);
			foreach (string type in new string[] { "browserArea", "feedbackArea", "touchpadButtonLock", "touchpadArea", "tabletArea", "scrollbarArea" })
				Assert.NotNull(saved.SelectSingleNode("//" + type));

			Ui.Click(desktop, "mnuAddTabletArea");
			Assert.Equal(": An existing tablet motion area already exists on this desktop.", Ui.Messages.Last());
			// The refused second area leaves the earlier save with a single tabletArea.
			Assert.Single(saved.SelectNodes("//tabletArea"));

			KeyButton key = desktop.Controls.OfType<KeyButton>().Single();
			// Edit and Delete act on the control the handle is mapped to, so the handle is pointed
			// at the key and shown by hand.
			desktop.ControlHandle.MappedControl = key;
			desktop.ControlHandle.Visible = true;
			Ui.Click(desktop, "mnuEditComponent");
			Ui.Field<TextBox>(Open<EditKeyButton>(), "txtLeft").Text = "50";
			Ui.Click(Open<EditKeyButton>(), "btnOK");
			Assert.Equal(50, key.X);

			Ui.Answers.Enqueue(DialogResult.Yes);
			Ui.Click(desktop, "mnuDeleteComponent");
			Assert.Empty(desktop.Controls.OfType<KeyButton>());
			Global.ActiveWorkSpace.SaveProfile("Home");
			Assert.Null(Saved(ProfilePath("Home")).SelectSingleNode("//keyButton"));
		});
	}

	[DllImport("libX11")] static extern IntPtr XOpenDisplay(IntPtr name);
	[DllImport("libX11")] static extern IntPtr XDefaultRootWindow(IntPtr display);
	[DllImport("libX11")] static extern int XGrabPointer(IntPtr display, IntPtr window, bool ownerEvents, uint mask, int pointerMode, int keyboardMode, IntPtr confineTo, IntPtr cursor, IntPtr time);
	[DllImport("libX11")] static extern int XCloseDisplay(IntPtr display);

	// Whether a window holds the pointer: a grab of another connection then fails (AlreadyGrabbed).
	static bool PointerGrabbed()
	{
		// A grab from this new connection fails with AlreadyGrabbed while the designer holds the
		// pointer. Closing the connection releases any grab it did get.
		IntPtr display = XOpenDisplay(IntPtr.Zero);
		int result = XGrabPointer(display, XDefaultRootWindow(display), false, 0, 1, 1, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero);
		XCloseDisplay(display);
		return result == 1;
	}

	// Moves the pointer to a point of the desktop, then lifts the stylus there. The handle repaints
	// during the drag, hiding itself once, and keeps the pointer, so it gets the mouse-up wherever it is.
	static void MoveTo(Handle handle, int x, int y)
	{
		Cursor.Position = handle.Parent.PointToScreen(new System.Drawing.Point(x, y));
		Ui.Call(handle, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
		handle.Refresh();
		handle.Refresh();
		Assert.True(PointerGrabbed());
		Ui.Call(handle, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
	}

	[Fact]
	public void D6_HandleMovesAndResizesAComponentOntoTheGrid()
	{
		Ui.Run(delegate
		{
			Desktop desktop = EditNewProfile("Home");
			desktop.SetProperties("Main", 10, 10, true);
			Ui.Click(desktop, "mnuAddTouchpadArea");
			Ui.Click(Open<EditNavArea>(), "btnOK");
			TouchpadArea area = desktop.Controls.OfType<TouchpadArea>().Single();
			Handle handle = desktop.ControlHandle;

			// The stylus goes down on the component, then moves: the pointer is where the handle reads it.
			Ui.Call(area, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 50, 50, 0));
			// With a grid of 10 and the stylus at 50,50 inside the area, the pointer at 83,74 puts
			// the area's corner at 33,24, which snaps down to 30,20.
			MoveTo(handle, 83, 74);
			Assert.Equal(30, area.X);
			Assert.Equal(20, area.Y);
			Assert.True(handle.Visible);

			// Two pixels inside the bottom-right corner grabs the resize edge. Dragging 38 right
			// and 12 down must leave the last column at 170 and the last row at 130, both on grid
			// lines.
			int right = handle.Width - 2, bottom = handle.Height - 2;
			Ui.Call(handle, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, right, bottom, 0));
			MoveTo(handle, handle.Left + right + 38, handle.Top + bottom + 12);
			// The component's last pixel column and row land on the grid lines.
			Assert.Equal(170, area.X + area.W - 1);
			Assert.Equal(130, area.Y + area.H - 1);
			Assert.True(Global.IsProfileDirty);

			// Past the dead zone to the left is a drag too.
			Ui.Call(area, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 10, 10, 0));
			// The area sits at X 30 and is grabbed 10 pixels in. With the pointer 10 left of its
			// edge, at 20, the area moves to 20 minus 10, which is 10.
			MoveTo(handle, area.Left - 10, area.Top + 10);
			Assert.Equal(10, area.X);
		});
	}

	[Fact]
	public void D7_HardwareButtonGetsARecordedKeyStringAndLosesIt()
	{
		Ui.Run(delegate
		{
			Desktop desktop = EditNewProfile("Home");
			Ui.OnDialog = delegate(Form form)
			{
				// The dialog first switches to assigning. It then records B, a latched Alt around
				// Ctrl, and C.
				Ui.Click(form, "btnGoToAssign");
				Ui.Click(form, "btnRecord");
				// Typed while the Start Recording button keeps the focus: the key goes to the button.
				Ui.Type(Ui.Field<System.Windows.Forms.Button>(form, "btnRecord"), Keys.B);
				// A latched Alt holds through Ctrl, pressed and released on its own, to the next key.
				Ui.Click(form, "btnAlt");
				Ui.Type(Ui.Field<System.Windows.Forms.Button>(form, "btnRecord"), Keys.ControlKey);
				Ui.Type(Ui.Field<System.Windows.Forms.Button>(form, "btnRecord"), Keys.C);
				Ui.Click(form, "btnRecord");
				Ui.Click(form, "btnOK");
			};
			Ui.Click(desktop, "mnuConfigHardwareButtons");
			XmlNode node = desktop.DesktopConfig.SelectSingleNode("device[@type='HardwareKeys']");
			// The button gets keycode 193 and the recorded string. B (42) comes first, then Alt's
			// (12) entries bracket Ctrl (11) and C (43).
			Assert.Equal("193", node.Attributes["keycode"].Value);
			Assert.Equal("FC 42 42 FD 42 42 FC 12 12 FC 11 11 FD 11 11 FC 43 43 FD 43 43 FD 12 12", node.Attributes["mappedValue"].Value);
			Assert.Equal("Success: Button 1 assigned successfully.", Ui.Messages.Last());

			// Unassign removes the HardwareKeys device from the desktop's config.
			Ui.OnDialog = delegate(Form form) { Ui.Click(form, "Unassign"); };
			Ui.Click(desktop, "mnuConfigHardwareButtons");
			Assert.Null(desktop.DesktopConfig.SelectSingleNode("device[@type='HardwareKeys']"));
		});
	}
}
