/*
 * Builds a profile with the designer's own forms, then loads and runs it in the client against a
 * HostProcess. The designer assembly's namespaces match the client's, so the extern alias reaches
 * them through the Designer prefix. The designer saves Made.profile into the fixture's folder with
 * a Q key button, a touchpad area and a feedback area that was deleted again. The client then
 * loads that file and logs in without an account, and the test waits for the lines the host logs.
 */
extern alias designer;
using System.Linq;
using System.Windows.Forms;
using PPCTablet.Client;
using PPCTablet.Client.UI;
using Xunit;
using Designer = designer::PPCTablet.Client;

public class DesignerToClientTests : ClientFixture
{
	[Fact]
	public void D8_WhatTheDesignerSavesTheClientLoadsAndRuns()
	{
		using (HostProcess host = new HostProcess("--anonymous"))
		{
			Ui.Run(delegate
			{
				Designer.Global.AppFolder = Folder;
				// The designer's PDA*.gif images are copied into the test folder next to the
				// profiles it saves.
				foreach (string image in System.IO.Directory.GetFiles(System.IO.Path.GetDirectoryName(typeof(Designer.Global).Assembly.Location), "PDA*.gif"))
					System.IO.File.Copy(image, System.IO.Path.Combine(Folder, System.IO.Path.GetFileName(image)));
				Designer.SelectProfile designerList = new Designer.SelectProfile();
				designerList.Show();
				Ui.Click(designerList, "btnNew");
				Designer.NewProfile newProfile = Ui.OpenForms().OfType<Designer.NewProfile>().Single();
				Ui.Field<TextBox>(newProfile, "txtProfileName").Text = "Made";
				Ui.Click(newProfile, "btnOK");
				Designer.Desktop designed = Designer.Global.GetActiveDesktop();
				Ui.Click(designed, "mnuAddKeyButton");
				Designer.EditKeyButton keys = Ui.OpenForms().OfType<Designer.EditKeyButton>().Single();
				Ui.Click(keys, "btnRecord");
				Ui.Type(Ui.Field<System.Windows.Forms.Button>(keys, "btnRecord"), Keys.Q);
				Ui.Click(keys, "btnRecord");
				Ui.Field<TextBox>(keys, "txtLabelText").Text = "Q";
				Ui.Click(keys, "btnOK");
				Ui.Click(designed, "mnuAddTouchpadArea");
				Ui.Click(Ui.OpenForms().OfType<Designer.EditNavArea>().Single(), "btnOK");
				// A feedback area added, then deleted, leaves its device behind, empty.
				Ui.Click(designed, "mnuDisplayFeedback");
				Ui.Click(Ui.OpenForms().Last(), "btnOK");
				Ui.Answers.Enqueue(DialogResult.Yes);
				Ui.Click(designed, "mnuDeleteComponent");
				Ui.Click(designed, "mnuSave");
				// Even after the area is deleted, the saved file still holds a FeedbackDisplay
				// device.
				Assert.Contains("\"FeedbackDisplay\"", System.IO.File.ReadAllText(System.IO.Path.Combine(Folder, "Made.profile")));
				Ui.CloseAll();

				Load(Start(), "Made", delegate(Login login)
				{
					FillLogin(login, "127.0.0.1", host.Port, null, null, false);
					Ui.Click(login, "btnConnect");
				});
				// Pressing Q sends 81, the Keys code of Q, as a key down and a key up. The
				// touchpad area's default sensitivity of 50 by 50 also reaches the host.
				KeyButton key = Find<KeyButton>(ActiveDesktop, "Q");
				Ui.Call(key, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 1, 1, 0));
				Assert.Single(ActiveDesktop.Controls.OfType<TouchpadArea>());
			});
			host.WaitFor("Touchpad_Sensitivity 50 50");
			host.WaitFor("ServerKeyDown 81 81");
			host.WaitFor("ServerKeyUp 81 81");
		}
	}
}
