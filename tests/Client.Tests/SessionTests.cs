/*
 * Runs the client against a HostProcess started for each test with an account, anonymous access
 * and a shared folder holding docs\readme.txt and an empty tool.exe. Most tests call Connect
 * first, which loads Sample and logs in without an account. They then raise component handlers by
 * reflection inside Ui.Run and afterwards wait for the lines the host logs for each packet. Tap
 * and Stroke call the protected mouse handlers in the order a stylus would, and Switch taps a
 * desktop button by its label.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using PPCTablet.Client;
using PPCTablet.Client.UI;
using Xunit;

// The client's jobs that talk to the host, through its stand-in.
public class SessionTests : ClientFixture
{
	readonly HostProcess Host;

	public SessionTests()
	{
		Directory.CreateDirectory(Path.Combine(Folder, "host", "docs"));
		File.WriteAllText(Path.Combine(Folder, "host", "docs", "readme.txt"), "bytes of the host's file");
		File.WriteAllText(Path.Combine(Folder, "host", "tool.exe"), "");
		Host = new HostProcess("--user alice --password secret --anonymous --folder \"" + Path.Combine(Folder, "host") + "\"");
	}

	public override void Dispose()
	{
		base.Dispose();
		// The base Dispose stops feedback and closes the forms while the host still runs; the host
		// is disposed after that.
		Host.Dispose();
	}

	// Starts the client, loads the sample profile and logs in without an account, unencrypted.
	void Connect()
	{
		Ui.Run(delegate
		{
			LoadSample(Start(), delegate(Login login)
			{
				FillLogin(login, "127.0.0.1", Host.Port, null, null, false);
				Ui.Click(login, "btnConnect");
			});
			Assert.True(Global.TransferSession.SessionConnected);
		});
		// The empty user and the word plain in the host's line mark the anonymous, unencrypted
		// login.
		Host.WaitFor("ACCEPTED user= plain");
	}

	static MouseEventArgs At(int x, int y)
	{
		return new MouseEventArgs(MouseButtons.Left, 1, x, y, 0);
	}

	static void Tap(Control control)
	{
		Ui.Call(control, "OnMouseDown", At(1, 1));
		Ui.Call(control, "OnMouseUp", At(1, 1));
		Ui.Call(control, "OnClick", EventArgs.Empty);
	}

	// The stylus goes down at one point of the area, moves to another and is lifted there.
	static void Stroke(Control area, int x1, int y1, int x2, int y2)
	{
		Ui.Call(area, "OnMouseDown", At(x1, y1));
		Ui.Call(area, "OnMouseMove", At(x2, y2));
		Ui.Call(area, "OnMouseUp", At(x2, y2));
	}

	static void Switch(string label)
	{
		Tap(Find<DesktopButton>(ActiveDesktop, label));
	}

	[Fact]
	public void C5_LogsInWithAndWithoutAnAccountRemembersTheHostAndLogsInAutomatically()
	{
		Ui.Run(delegate
		{
			LoadSample(Start(), delegate(Login login)
			{
				FillLogin(login, "127.0.0.1", Host.Port, "alice", "secret", true);
				Ui.Click(login, "btnConnect");
			});
			Login again = new Login(false);
			again.Show();
			Assert.Equal("127.0.0.1", Ui.Field<TextBox>(again, "txtHostAddress").Text);
			Assert.Equal(Host.Port.ToString(), Ui.Field<TextBox>(again, "txtPort").Text);
			Assert.Equal("alice", Ui.Field<TextBox>(again, "txtUserName").Text);
			Assert.Equal("secret", Ui.Field<TextBox>(again, "txtPassword").Text);
			Assert.Equal("127.0.0.1", Ui.Field<ComboBox>(again, "comboHosts").Items[0].ToString());
			// The host list keeps the address, port and user for the next dialog, but the file
			// must not hold the password as it was typed.
			Assert.DoesNotContain("secret", File.ReadAllText(Path.Combine(Folder, "hosts.xml")));

			FillLogin(again, "127.0.0.1", Host.Port, null, null, false);
			Ui.Field<CheckBox>(again, "chkAutoLogin").Checked = true;
			Ui.Click(again, "btnConnect");
			// Clearing the session means the next load can only connect through the auto login,
			// because the login action given does nothing.
			Global.TransferSession = null;
			LoadSample(Start(), delegate { });
			Assert.True(Global.TransferSession.SessionConnected);
		});
		Host.WaitFor("ACCEPTED user=alice encrypted");
		Host.WaitFor("ACCEPTED user= plain");
		// The pause lets any late extra login reach the log. Three accepted logins, one encrypted
		// and two plain, must be all there is.
		Thread.Sleep(500);
		lock (Host.Lines)
			Assert.Equal(3, Host.Lines.Count(l => l.StartsWith("ACCEPTED")));
	}

	[Fact]
	public void C6_KeyButtonsSendTheirKeyStrings()
	{
		Connect();
		// The label Ctrl//C maps to Ctrl held around C: 17 is the Control key's code and 67 is
		// that of C, and the two key ups come in reverse order.
		Ui.Run(delegate { Tap(Find<KeyButton>(ActiveDesktop, "Ctrl//C")); });
		Host.WaitFor("ServerKeyDown 17 17");
		Host.WaitFor("ServerKeyDown 67 67");
		Host.WaitFor("ServerKeyUp 67 67");
		Host.WaitFor("ServerKeyUp 17 17");
	}

	[Fact]
	public void C7_TouchpadAreaButtonsAndLockSendMousePackets()
	{
		Connect();
		Ui.Run(delegate
		{
			TouchpadArea area = ActiveDesktop.Controls.OfType<TouchpadArea>().Single();
			Stroke(area, 5, 6, 7, 8);
			Tap(Find<TouchpadButton>(ActiveDesktop, "R"));
			TouchpadButtonLock buttonLock = Find<TouchpadButtonLock>(ActiveDesktop, "Lock L");
			// The lock's first tap latches the button and its second frees it. These two taps
			// produce the left down and up lines, while R produces the right ones.
			Tap(buttonLock);
			Assert.True(((PPCTablet.Client.Devices.Touchpad)buttonLock.ParentDevice).ButtonLocked);
			Tap(buttonLock);
			Assert.False(((PPCTablet.Client.Devices.Touchpad)buttonLock.ParentDevice).ButtonLocked);
		});
		// The host's lines carry each touchpad coordinate plus 1000, so the stroke from (5,6) to
		// (7,8) logs 1005 1006 and 1007 1008. The buttons log 1000 1000.
		Host.WaitFor("Mouse_Down 1005 1006");
		Host.WaitFor("Mouse_Move 1007 1008");
		Host.WaitFor("Mouse_Up 1007 1008");
		Host.WaitFor("Server_RightDown 1000 1000");
		Host.WaitFor("Server_RightUp 1000 1000");
		Host.WaitFor("Server_LeftDown 1000 1000");
		Host.WaitFor("Server_LeftUp 1000 1000");
	}

	[Fact]
	public void C8_TabletAreaSendsPenPacketsAndShowsInkThatClearWipes()
	{
		Connect();
		Ui.Run(delegate
		{
			Switch("Tablet");
			TabletArea area = ActiveDesktop.Controls.OfType<TabletArea>().Single();
			Stroke(area, 10, 20, 30, 40);
			// The stroke is kept as ink in the area's Strokes list, which CLEAR empties. SET's
			// packet shows up in the log as Tablet_SetUpLeftCorner.
			Assert.Single(Ui.Field<System.Collections.ArrayList>(area, "Strokes"));
			Tap(Find<TabletButton>(ActiveDesktop, "SET"));
			Tap(Find<TabletButton>(ActiveDesktop, "CLEAR"));
			Assert.Empty(Ui.Field<System.Collections.ArrayList>(area, "Strokes"));
		});
		// Tablet coordinates carry the same 1000 offset as the touchpad's.
		Host.WaitFor("Tablet_Down 1010 1020");
		Host.WaitFor("Tablet_Move 1030 1040");
		Host.WaitFor("Tablet_Up 1030 1040");
		Host.WaitFor("Tablet_SetUpLeftCorner 0 0");
	}

	[Fact]
	public void C9_ScrollbarAreaSendsScrollPackets()
	{
		Connect();
		Ui.Run(delegate
		{
			ScrollBarArea area = ActiveDesktop.Controls.OfType<ScrollBarArea>().Single();
			Stroke(area, 3, 50, 3, 60);
		});
		// Scroll packets carry the area's coordinates as they are, with no offset.
		Host.WaitFor("Scroll_Down 3 50");
		Host.WaitFor("Scroll_Move 3 60");
		Host.WaitFor("Scroll_Up 3 60");
	}

	[Fact]
	public void C10_DesktopSwitchShowsAnotherDesktopAndAppliesItsSettings()
	{
		Connect();
		Ui.Run(delegate
		{
			Desktop first = ActiveDesktop;
			Switch("Tablet");
			// Tablet is the second desktop, index 1. The sensitivity of 60 by 40 and the rotation
			// of 90 that the host logs come from its settings.
			Assert.Equal(1, Global.ActiveWorkSpace.ActiveDesktopIndex);
			Assert.True(ActiveDesktop.Visible);
			Assert.False(first.Visible);
			// A switch to the desktop in force leaves it shown.
			((PPCTablet.Client.Devices.DesktopSwitch)Find<DesktopButton>(ActiveDesktop, "Keys").ParentDevice).Process("2");
			Assert.True(ActiveDesktop.Visible);
		});
		Host.WaitFor("Tablet_Sensitivity 60 40");
		Host.WaitFor("Tablet_Rotation 90 0");
	}

	[Fact]
	public void C11_MappedHardwareButtonSendsItsKeyString()
	{
		Connect();
		// The key reaches whichever control of the desktop has the focus.
		Ui.Run(delegate { Ui.Type(Find<KeyButton>(ActiveDesktop, "Enter"), (Keys)0xC1); });
		// The Sample workspace's hardware button mapping sends 27, the Keys code of Escape.
		Assert.True(Global.ActiveWorkSpace.UsesHardwareButtons);
		Host.WaitFor("ServerKeyDown 27 27");
		Host.WaitFor("ServerKeyUp 27 27");
	}

	[Fact]
	public void C12_SettingsChangeTouchpadSensitivityAndRotation()
	{
		Connect();
		Ui.Run(delegate
		{
			Ui.OnDialog = delegate(Form form)
			{
				Ui.Field<TrackBar>(form, "SensitivityX_touchpad_trackBar4").Value = 70;
				Ui.Field<TrackBar>(form, "SensitivityY_touchpad_trackBar3").Value = 30;
				// Picking the third rotation entry makes the host log 180.
				Ui.Field<ComboBox>(form, "Touchpad_Rotation").SelectedIndex = 2;
				Ui.Click(form, "SaveButton");
			};
			Ui.Click(ActiveDesktop, "mnuSettings");
			Assert.Equal(70, ActiveDesktop.Controls.OfType<TouchpadArea>().Single().XSensitivity);
		});
		Host.WaitFor("Touchpad_Sensitivity 70 30");
		Host.WaitFor("Touchpad_Rotation 180 0");
	}

	[Fact]
	public void C13_FeedbackAreaShowsTheHostsFrames()
	{
		Connect();
		Ui.Run(delegate { Switch("Tablet"); });
		Session session = Global.TransferSession;
		// Waits up to ten seconds, in 100 ms steps, for three frames to arrive on the Tablet
		// desktop.
		for (int i = 0; i < 100 && session.FramesNumber < 3; i++)
			Thread.Sleep(100);
		Assert.True(session.FramesNumber >= 3);
		Assert.Equal(240, session.FeedbackImage.Width);
		// Back on Keys the frames stop, so the count must not change over 300 ms.
		Ui.Run(delegate { Switch("Keys"); });
		int frames = session.FramesNumber;
		Thread.Sleep(300);
		Assert.Equal(frames, session.FramesNumber);
	}

	[Fact]
	public void C14_BrowserListsTheHostsFilesDownloadsAndRunsThem()
	{
		Connect();
		Ui.Run(delegate
		{
			Switch("Files");
			RemoteFileSystemArea browser = ActiveDesktop.Controls.OfType<RemoteFileSystemArea>().Single();
			ListBox list = Ui.Field<ListBox>(browser, "List");
			// Index 0 at the top opens the host's drive list. Index 1 then opens C:\, which the
			// host serves from its shared folder, since the FT lines name C:\tool.exe.
			browser.Open(0);
			Assert.Equal(new object[] { "Host drives", "C:\\" }, list.Items.Cast<object>().ToArray());
			browser.Open(1);
			Assert.Equal(new object[] { "..", "docs\\", "tool.exe" }, list.Items.Cast<object>().ToArray());
			// Answering No when tool.exe is opened leads to FT_EXECUTE_FILE. Answering Yes for
			// readme.txt leads to FT_FETCH_FILE and a copy in Downloads. Open(0) on .. then
			// returns to C:\ and its three entries.
			Ui.Answers.Enqueue(DialogResult.No);
			browser.Open(2);
			browser.Open(1);
			Assert.Equal(new object[] { "..", "readme.txt" }, list.Items.Cast<object>().ToArray());
			Ui.Answers.Enqueue(DialogResult.Yes);
			browser.Open(1);
			browser.Open(0);
			Assert.Equal(3, list.Items.Count);
		});
		Host.WaitFor("FT_EXECUTE_FILE 0 0 C:\\tool.exe");
		Host.WaitFor("FT_FETCH_FILE 0 0 C:\\docs\\readme.txt");
		Assert.Equal("bytes of the host's file", File.ReadAllText(Path.Combine(Folder, "Downloads", "readme.txt")));
	}

	[Fact]
	public void C14_BrowserAndFramesShareTheConnectionOnOneDesktop()
	{
		File.WriteAllText(Path.Combine(Folder, "Both.profile"), "<workspace w=\"240\" h=\"320\"><desktop description=\"Both\">" +
			"<device type=\"FeedbackDisplay\"><feedbackArea xSensitivity=\"50\" ySensitivity=\"50\" rotation=\"0\" x=\"0\" y=\"0\" w=\"240\" h=\"90\" /></device>" +
			"<device type=\"RemoteFileSystemBrowser\"><browserArea xSensitivity=\"50\" ySensitivity=\"50\" rotation=\"0\" x=\"0\" y=\"100\" w=\"240\" h=\"150\" /></device>" +
			"</desktop></workspace>");
		Ui.Run(delegate
		{
			Load(Start(), "Both", delegate(Login login)
			{
				FillLogin(login, "127.0.0.1", Host.Port, null, null, true);
				Ui.Click(login, "btnConnect");
			});
			RemoteFileSystemArea browser = ActiveDesktop.Controls.OfType<RemoteFileSystemArea>().Single();
			ListBox list = Ui.Field<ListBox>(browser, "List");
			// Twenty rounds of browsing run while the feedback area keeps receiving frames over
			// the same encrypted connection, and each round must list C:\ in full.
			for (int i = 0; i < 20; i++)
			{
				browser.Open(0);
				browser.Open(1);
				Assert.Equal(new object[] { "..", "docs\\", "tool.exe" }, list.Items.Cast<object>().ToArray());
			}
		});
		Assert.True(Global.TransferSession.FramesNumber > 0);
	}

	[Fact]
	public void C14_BrowserSaysAccessDeniedWhenTheHostSharesNoFolder()
	{
		using (HostProcess closed = new HostProcess("--anonymous"))
		{
			Ui.Run(delegate
			{
				LoadSample(Start(), delegate(Login login)
				{
					FillLogin(login, "127.0.0.1", closed.Port, null, null, true);
					Ui.Click(login, "btnConnect");
				});
				Switch("Files");
				RemoteFileSystemArea browser = ActiveDesktop.Controls.OfType<RemoteFileSystemArea>().Single();
				browser.Open(0);
				// A host started without --folder answers the drive list with Access Denied as the
				// second entry and reports one message.
				Assert.Equal("Access Denied", Ui.Field<ListBox>(browser, "List").Items[1]);
				Assert.StartsWith("Access Denied: Remote file system access denied", Ui.Messages.Single());
			});
		}
	}

	[Fact]
	public void C15_LostConnectionBringsTheLoginDialogBack()
	{
		Connect();
		Host.Dispose();
		bool loginShown = false;
		Ui.Run(delegate
		{
			Ui.OnDialog = delegate(Form form) { loginShown = form is Login; form.Close(); };
			KeyButton key = Find<KeyButton>(ActiveDesktop, "A");
			// With the host gone, sending a tap fails. Up to five taps, 100 ms apart, give the
			// client time to notice the loss and show the login.
			for (int i = 0; i < 5 && !loginShown; i++)
			{
				Tap(key);
				Thread.Sleep(100);
			}
		});
		Assert.True(loginShown);
	}

	[Fact]
	public void C15_LostConnectionWhileFramesArriveBringsTheLoginDialogBack()
	{
		Connect();
		Ui.Run(delegate { Switch("Tablet"); });
		Host.WaitFor("Tablet_Rotation");
		Session lost = Global.TransferSession;
		// Frames are awaited for up to five seconds, so the connection drops while they are still
		// arriving.
		for (int i = 0; i < 50 && lost.FramesNumber == 0; i++)
			Thread.Sleep(100);
		bool loginShown = false;
		Ui.OnDialog = delegate(Form form) { loginShown = form is Login; form.Close(); };
		Ui.Run(delegate
		{
			// The host is disposed inside Ui.Run, and DoEvents keeps pumping messages so the login
			// can appear. The loop allows up to ten seconds.
			Host.Dispose();
			for (int i = 0; i < 100 && !loginShown; i++)
			{
				Application.DoEvents();
				Thread.Sleep(100);
			}
		});
		Assert.True(loginShown);
		Assert.False(lost.SessionConnected);
	}
}
