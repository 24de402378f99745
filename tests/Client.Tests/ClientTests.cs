/*
 * Drives the client's forms inside the test process against a temporary copy of its data folder,
 * covering the trial licence, registration, the About and Help menus, profile loading and refused
 * logins. ClientFixture gives every test a fresh folder holding Sample.profile and config.xml. It
 * also deletes the registry file named by COREDLL_REGISTRY and resets the static Global and Ui
 * state, because that state lives on from one test to the next in the process. The assembly
 * attribute runs the tests one at a time for the same reason. Tests run their steps inside Ui.Run,
 * answer modal dialogs through Ui.OnDialog and read reported messages from Ui.Messages.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using PPCTablet.Client;
using PPCTablet.Client.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class ClientFixture : IDisposable
{
	protected readonly string Folder;

	protected ClientFixture()
	{
		// The GUID gives each fixture its own folder, so files one test leaves are never seen by
		// another.
		Folder = Path.Combine(Path.GetTempPath(), "client-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(Folder);
		string exeFolder = Path.GetDirectoryName(typeof(Global).Assembly.Location);
		foreach (string data in new string[] { "Sample.profile", "config.xml" })
			File.Copy(Path.Combine(exeFolder, data), Path.Combine(Folder, data));
		// A value set from outside is kept; otherwise the registry file sits beside the client's
		// assembly. Deleting it in either case starts every test with no stored registry values,
		// so the first Start begins a new trial.
		if (Environment.GetEnvironmentVariable("COREDLL_REGISTRY") == null)
			Environment.SetEnvironmentVariable("COREDLL_REGISTRY", Path.Combine(exeFolder, "registry.txt"));
		File.Delete(Environment.GetEnvironmentVariable("COREDLL_REGISTRY"));
		Global.AppFolder = Folder;
		Global.KeepLoading = true;
		Global.DaysLeft = 15;
		Global.TransferSession = null;
		Global.ActiveWorkSpace = null;
		Global.Encrypted = false;
		Ui.Messages.Clear();
		Ui.Answers.Clear();
		Ui.OnDialog = null;
	}

	public virtual void Dispose()
	{
		// Feedback of the open session is stopped before the forms close; an ActiveSessionIndex
		// below zero skips that step.
		Ui.Run(delegate
		{
			if (Global.ActiveWorkSpace != null && Global.ActiveWorkSpace.ActiveSessionIndex >= 0)
				((Session)Global.ActiveWorkSpace.OpenedSessions[Global.ActiveWorkSpace.ActiveSessionIndex]).StopFeedback();
			Ui.CloseAll();
		});
		Directory.Delete(Folder, true);
	}

	// The program's start: the trial check runs first, then the profile list shows.
	protected SelectProfile Start()
	{
		SelectProfile selector = new SelectProfile();
		Assert.True(Global.KeepLoading);
		selector.Show();
		return selector;
	}

	// Picks the sample profile in the list and loads it; the login dialog that follows is handed
	// to the given action.
	protected void LoadSample(SelectProfile selector, Action<Login> login)
	{
		Load(selector, "Sample", login);
	}

	protected void Load(SelectProfile selector, string profile, Action<Login> login)
	{
		// The handler clears itself before calling the action, so any later dialog goes to
		// whatever OnDialog holds by then. If the action leaves the login open, the handler closes
		// it so loading can go on.
		Ui.OnDialog = delegate(Form form) { Ui.OnDialog = null; login((Login)form); if (form.Visible) form.Close(); };
		Ui.Field<ListBox>(selector, "ProfileList").SelectedItem = profile;
		Ui.Click(selector, "btnOK");
	}

	protected static void FillLogin(Login login, string address, int port, string user, string password, bool encrypted)
	{
		Ui.Field<TextBox>(login, "txtHostAddress").Text = address;
		Ui.Field<TextBox>(login, "txtPort").Text = port.ToString();
		// A null user picks the try-connect option, which logs in without an account, and the name
		// and password boxes then get empty text.
		Ui.Field<RadioButton>(login, user == null ? "optTryConnect" : "optLoginConnect").Checked = true;
		Ui.Field<TextBox>(login, "txtUserName").Text = user ?? "";
		Ui.Field<TextBox>(login, "txtPassword").Text = password ?? "";
		Ui.Field<CheckBox>(login, "checkEncryption").Checked = encrypted;
	}

	protected static Desktop ActiveDesktop
	{
		// Throws when no workspace is loaded, because Global.ActiveWorkSpace is then null.
		get { return (Desktop)Global.ActiveWorkSpace.OpenedDesktops[Global.ActiveWorkSpace.ActiveDesktopIndex]; }
	}

	protected static T Find<T>(Desktop desktop, string label) where T : PPCTablet.Client.UI.Button
	{
		// First throws if no button of that type carries the label.
		return desktop.Controls.OfType<T>().First(b => b.LabelText == label);
	}
}

// The client's jobs up to the login: trial, registration, menus, profile loading, refused logins.
public class ClientTests : ClientFixture
{
	[Fact]
	public void C1_TrialStartsPassesAgainAndATamperedLicenceEndsTheProgram()
	{
		Ui.Run(delegate
		{
			SelectProfile first = Start();
			Assert.True(File.Exists(Path.Combine(Folder, "idatae.lic")));
			Assert.Contains("Sample", Ui.Field<ListBox>(first, "ProfileList").Items.Cast<object>());
			// A second start over the licence file that the first start wrote must pass as well.
			Start();

			string[] licence = File.ReadAllLines(Path.Combine(Folder, "idatae.lic"));
			// The first line is rewritten to the encoded form of a date three days back, so it no
			// longer names the install date. The next start then opens a dialog on its second tab
			// and clears KeepLoading.
			licence[0] = Registry.rot2e(DateTime.Today.AddDays(-3).ToShortDateString());
			File.WriteAllLines(Path.Combine(Folder, "idatae.lic"), licence);
			int tab = -1;
			Ui.OnDialog = delegate(Form form) { tab = Ui.Field<TabControl>(form, "tabControl1").SelectedIndex; form.Close(); };
			new SelectProfile();
			Assert.Equal(1, tab);
			Assert.False(Global.KeepLoading);
		});
	}

	[Fact]
	public void TrialRefusesAnExpiredLicenceAndAClockSetBack()
	{
		Ui.Run(delegate
		{
			SelectProfile selector = Start();
			string licence = Path.Combine(Folder, "idatae.lic");
			// Case one names an install date 20 days back, past the 15-day trial, with the second
			// date also 20 days back. Case two installs today with a second date three days ahead,
			// as after the clock was set back. Each case must make LIV fail and leave DaysLeft
			// negative.
			foreach (int[] days in new int[][] { new int[] { -20, -20 }, new int[] { 0, 3 } })
			{
				// The registry keeps the install date that the licence file names.
				string installed = DateTime.Today.AddDays(days[0]).ToShortDateString();
				Registry.SetString(installed);
				// A refused check leaves its reader of the licence file to the finalizer.
				GC.Collect();
				GC.WaitForPendingFinalizers();
				File.WriteAllLines(licence, new string[] { Registry.rot2e(installed), Registry.rot2e(DateTime.Today.AddDays(days[1]).ToShortDateString()) });
				Assert.False((bool)Ui.Call(selector, "LIV"));
				Assert.True(Global.DaysLeft < 0);
			}
		});
	}

	[Fact]
	public void C2_RegistrationRefusesAnEmptyNameOrKeyAndAWrongKey()
	{
		Ui.Run(delegate
		{
			Start();
			About about = new About(true);
			about.Show();
			Ui.Click(about, "btnRegister");
			Ui.Field<TextBox>(about, "textName").Text = "Tester";
			Ui.Click(about, "btnRegister");
			Ui.Field<TextBox>(about, "textKey").Text = "-5";
			Ui.Click(about, "btnRegister");
			// Each click adds one message: first for the missing name, then for the missing key,
			// then for the refused key -5. DaysLeft keeps the fixture's 15.
			Assert.Equal(new string[] {
				"Error: Please enter a valid name and your licence key.",
				"Error: Please enter your licence key.",
				"Registration: Product registration failed. Invalid key!" }, Ui.Messages);
			Assert.Equal(15, Global.DaysLeft);
		});
	}

	[Fact]
	public void C3_AboutHelpAndExitFromTheProfileListAndTheLoginDialog()
	{
		Ui.Run(delegate
		{
			SelectProfile selector = Start();
			Login login = new Login(false);
			login.Show();
			int abouts = 0;
			// Every dialog is closed at once. Only About dialogs are counted, one from each form;
			// whatever Help opens is closed without being counted.
			Ui.OnDialog = delegate(Form form) { if (form is About) abouts++; form.Close(); };
			foreach (Form form in new Form[] { selector, login })
			{
				Ui.Click(form, "mnuAbout");
				Ui.Click(form, "mnuHelp");
			}
			Assert.Equal(2, abouts);
			Ui.Click(selector, "mnuExit");
			Assert.True(selector.IsDisposed);
		});
	}

	[Fact]
	public void C4_LoadsTheProfileAndAutoloadsItAtTheNextStart()
	{
		Ui.Run(delegate
		{
			// A profile that does not load shows why and leaves the list up.
			File.WriteAllText(Path.Combine(Folder, "Broken.profile"), "<workspace");
			SelectProfile selector = Start();
			Load(selector, "Broken", delegate { });
			// The truncated XML makes loading fail. The XmlException is reported as the only
			// message, and no workspace is set.
			Assert.StartsWith(": System.Xml.XmlException", Ui.Messages.Single());
			Assert.Null(Global.ActiveWorkSpace);
			Ui.Field<CheckBox>(selector, "chkRememberProfile").Checked = true;
			bool loginShown = false;
			LoadSample(selector, delegate { loginShown = true; });
			Assert.True(loginShown);
			Desktop desktop = ActiveDesktop;
			Assert.True(desktop.Visible);
			// The sample profile's first desktop holds ten components, and ticking Remember writes
			// autoload with the profile name into config.xml.
			Assert.Equal(10, desktop.Controls.OfType<Component>().Count());
			Assert.Contains("autoload=\"True\" autoloadprofile=\"Sample\"", File.ReadAllText(Path.Combine(Folder, "config.xml")));

			Global.ActiveWorkSpace = null;
			loginShown = false;
			// With the workspace cleared, a new profile list reads autoload from config.xml and
			// shows the login for Sample on Show, with no click needed.
			Ui.OnDialog = delegate(Form form) { loginShown = form is Login; form.Close(); };
			SelectProfile next = new SelectProfile();
			next.Show();
			Assert.True(loginShown);
			Assert.Equal("Sample", Global.ActiveWorkSpace.ProfileName);
		});
	}

	[Fact]
	public void C5_LoginRefusesAnUnreachableHostATimeoutAndAWrongPassword()
	{
		TcpListener silent = new TcpListener(IPAddress.Loopback, 0);
		silent.Start();
		// The listener never accepts, so a connection to its port gets no reply and times out. The
		// port above it is taken as closed and gives the unreachable case.
		int closedPort = ((IPEndPoint)silent.LocalEndpoint).Port + 1;
		using (HostProcess host = new HostProcess("--user alice --password secret"))
		{
			Ui.Run(delegate
			{
				Start();
				Login login = new Login(false);
				login.Show();
				FillLogin(login, "127.0.0.1", closedPort, null, null, false);
				Ui.Click(login, "btnConnect");
				FillLogin(login, "127.0.0.1", ((IPEndPoint)silent.LocalEndpoint).Port, null, null, false);
				Ui.Click(login, "btnConnect");
				// Right user and wrong password, encrypted: the host logs the rejection, which the
				// test waits for after the forms are done.
				FillLogin(login, "127.0.0.1", host.Port, "alice", "wrong", true);
				Ui.Click(login, "btnConnect");
				Assert.Equal(new string[] {
					"Error: Unable to connect!",
					"Error: Connection attempt timed out. Please check your firewall and network availability.",
					"Error: Rejected by server. Invalid username or password." }, Ui.Messages);
			});
			host.WaitFor("REJECTED user=alice encrypted");
		}
		silent.Stop();
	}
}
