/*
 * Shows either the host's drives or one host folder in a list box, fetched through the active
 * session's GetDriveList and GetFileList. CurrentFolder is null while drives are listed. Entries
 * holds the full host paths of the listed folder and sits one index behind the list, because row 0
 * is always the "Host drives" or ".." item. A download attaches to the session's progress event
 * only for the length of the call, and the bottom progress bar shows it.
 */
using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using PPCTablet.Client.Devices;

namespace PPCTablet.Client.UI
{
	/// <summary>
	/// Browses the host's file system: a tap on "Host drives" lists the drives, a tap on a drive or
	/// a folder (an entry ending in a backslash) lists it, ".." goes back up, and a tap on a file
	/// offers to download it into the Downloads folder beside the program or to run it on the host.
	/// </summary>
	public class RemoteFileSystemArea : Component
	{
		const string DrivesItem = "Host drives";
		const string UpItem = "..";

		private ListBox List;
		private ProgressBar Progress;
		/// <summary>
		/// Full host paths for the current folder's rows; folders end in a backslash.
		/// </summary>
		private string[] Entries = new string[0];
		/// <summary>
		/// A folder path ending in a backslash, or null while the drive list is shown.
		/// </summary>
		private string CurrentFolder;

		public RemoteFileSystemArea(XmlNode compConfig, Device parentDevice) : base(compConfig, parentDevice)
		{
			Progress = new ProgressBar();
			Progress.Dock = DockStyle.Bottom;
			Progress.Height = 8;
			List = new ListBox();
			List.Dock = DockStyle.Fill;
			List.Items.Add(DrivesItem);
			List.Click += new EventHandler(List_Click);
			Controls.Add(List);
			Controls.Add(Progress);
		}

		private Session ActiveSession
		{
			get
			{
				UserWorkSpace workSpace = ParentDevice.ParentDesktop.ParentWorkSpace;
				return (Session)workSpace.OpenedSessions[workSpace.ActiveSessionIndex];
			}
		}

		void List_Click(object sender, EventArgs e)
		{
			if (List.SelectedIndex >= 0)
				Open(List.SelectedIndex);
		}

		/// <summary>
		/// Opens the listed entry at the given index.
		/// </summary>
		public void Open(int index)
		{
			string item = (string)List.Items[index];
			// From a drive root, ".." returns to the drive list. Deeper down it cuts the path
			// after its second-to-last backslash: "C:\a\b\" trims to "C:\a\b", whose last
			// backslash is at 4, leaving "C:\a\".
			if (item == DrivesItem || (item == UpItem && CurrentFolder != null && IsDrive(CurrentFolder)))
				ShowDrives();
			else if (item == UpItem)
				ShowFolder(CurrentFolder.Substring(0, CurrentFolder.TrimEnd('\\').LastIndexOf('\\') + 1));
			else if (CurrentFolder == null)
			{
				// An "Access Denied" row is not opened. Other drives get a trailing backslash, so
				// "D:" becomes "D:\".
				if (item != "Access Denied")
					ShowFolder(item.EndsWith("\\") ? item : item + "\\");
			}
			else
			{
				// Row 0 is "..", so row index holds Entries[index - 1].
				string entry = Entries[index - 1];
				if (entry.EndsWith("\\"))
					ShowFolder(entry);
				else
				{
					// Yes downloads the file, No runs it on the host, and Cancel does nothing.
					DialogResult answer = MessageBox.Show("Yes: download " + item + " to this device.\nNo: run it on the host.",
						"Remote File", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
					if (answer == DialogResult.Yes)
						Download(entry);
					else if (answer == DialogResult.No)
						ActiveSession.ExecuteFile(entry);
				}
			}
		}

		private static bool IsDrive(string folder)
		{
			// "C:\" trims to "C:", which has no backslash, so it is a drive. "C:\a\" trims to
			// "C:\a" and is not.
			return folder.TrimEnd('\\').IndexOf('\\') < 0;
		}

		private void ShowDrives()
		{
			// The list is cleared only after the call returns, so a call that throws leaves the
			// old listing in place.
			string[] drives = ActiveSession.GetDriveList();
			CurrentFolder = null;
			List.Items.Clear();
			List.Items.Add(DrivesItem);
			// A null answer leaves only the "Host drives" row, and empty names are skipped.
			if (drives != null)
				foreach (string drive in drives)
					if (drive != "")
						List.Items.Add(drive);
		}

		private void ShowFolder(string folder)
		{
			// The files are fetched before any state changes, so a failing call leaves
			// CurrentFolder and Entries as they were.
			object[] files = ActiveSession.GetFileList(folder);
			CurrentFolder = folder;
			Entries = new string[files.Length];
			List.Items.Clear();
			List.Items.Add(UpItem);
			for (int i = 0; i < files.Length; i++)
			{
				Entries[i] = (string)files[i];
				string name = Entries[i].TrimEnd('\\');
				// Only the last path part is shown, with a folder's backslash kept: "C:\a\b\"
				// shows as "b\" and "C:\a\f.txt" as "f.txt".
				List.Items.Add(name.Substring(name.LastIndexOf('\\') + 1) + (Entries[i].EndsWith("\\") ? "\\" : ""));
			}
		}

		private void Download(string file)
		{
			string localFolder = Path.Combine(Global.AppFolder, "Downloads") + Path.DirectorySeparatorChar;
			// Creates the folder when it is missing and does nothing when it already exists.
			Directory.CreateDirectory(localFolder);
			Session.StatusDelegate update = new Session.StatusDelegate(Session_FileDownloadStatusUpdate);
			// The handler is removed in finally, so handlers don't pile up on the session across
			// downloads, even when DownloadFile throws.
			ActiveSession.FileDownloadStatusUpdate += update;
			try
			{
				ActiveSession.DownloadFile(file, localFolder);
			}
			finally
			{
				ActiveSession.FileDownloadStatusUpdate -= update;
			}
			// The bar stays full while the message box is open, then empties.
			Progress.Value = 100;
			MessageBox.Show("Downloaded to " + localFolder, "Remote File");
			Progress.Value = 0;
		}

		void Session_FileDownloadStatusUpdate(object sender, StatusUpdateArgs args)
		{
			Progress.Value = (int)args.PercentsComplete;
			// Repaints at once, because the message loop is busy in the click handler until
			// DownloadFile returns.
			Progress.Refresh();
		}
	}
}
