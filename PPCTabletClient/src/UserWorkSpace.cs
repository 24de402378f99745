/*
 * Loads the named profile from the app folder, reads its reference size, and builds one Desktop
 * per child of the root, showing the first. The constructor's order matters: LoadCoordinate and
 * LoadDesktops both read the document that LoadProfile loaded. If a connected transfer session
 * already exists, it becomes session 0 and the first desktop applies its settings. A timer resets
 * the system idle timer every 9 seconds for as long as the workspace lives.
 */
using System;
using System.Xml;
using System.Collections;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using PPCTablet.Client;

namespace PPCTablet.Client
{
    /// <summary>
    /// Holds the loaded user profile with its desktops and sessions.
    /// </summary>
    public class UserWorkSpace
    {
        public string ProfileName;
        public bool UsesHardwareButtons = false;
        /// <summary>
        /// Set from the root's w and h attributes and handed to Coordinate.SetParameters.
        /// </summary>
        public int ReferenceWidth;
        public int ReferenceHeight;

        public XmlDocument UserProfile;

        public ArrayList OpenedDesktops;
        public int ActiveDesktopIndex;

        public ArrayList OpenedSessions;
        public ArrayList FeedbackAreas;
        /// <summary>
        /// -1 means no active session; FeedbackArea and NavArea check for this before indexing
        /// OpenedSessions.
        /// </summary>
        public int ActiveSessionIndex;

        private Timer PowerTimer;

        [DllImport("coredll.dll")]
        static extern int SystemIdleTimerReset();


        public UserWorkSpace(string profileName)
        {

			this.PowerTimer = new Timer();
			this.PowerTimer.Tick += new EventHandler(this.PowerTimer_Tick);
			// 9000 ms, so the idle timer is reset every 9 seconds.
			this.PowerTimer.Interval = 9000;
			this.PowerTimer.Enabled = true;
			ProfileName = profileName;
            UserProfile = new XmlDocument();
            OpenedDesktops = new ArrayList();
            ActiveDesktopIndex = -1;
            OpenedSessions = new ArrayList();
            FeedbackAreas = new ArrayList();
            ActiveSessionIndex = -1;

            LoadProfile();
            LoadCoordinate();
            LoadDesktops();

            if (Global.TransferSession != null)
            {
                if (Global.TransferSession.SessionConnected)
                {
                    OpenedSessions.Add(Global.TransferSession);
                    this.ActiveSessionIndex = 0;

                    // ActiveDesktopIndex is 0 at this point, because LoadDesktops has already set
                    // it.
                    Desktop thisDesktop = (Desktop)this.OpenedDesktops[this.ActiveDesktopIndex];

                    thisDesktop.ApplyDesktopSettings();
                }
            }
        }

        private void LoadProfile()
        {
            string profilePath;
            profilePath = Global.AppFolder + "\\" + ProfileName + ".profile";
            try
            {
                this.UserProfile.Load(profilePath);
                Global.ActiveProfile = this.UserProfile;
            }
            catch (Exception e)
            {
                // Shown, then passed on: a profile that did not load builds no workspace.
                MessageBox.Show(e.ToString());
                throw;
            }
        }

        private void LoadCoordinate()
        {
            XmlNode root = UserProfile.DocumentElement;
            // A missing w or h attribute makes the indexer return null and throw; a non-numeric
            // value throws in Convert.ToInt32.
            ReferenceWidth = Convert.ToInt32(root.Attributes["w"].Value);
            ReferenceHeight = Convert.ToInt32(root.Attributes["h"].Value);

            Coordinate.SetParameters(ReferenceWidth, ReferenceHeight);
        }

        private void LoadDesktops()
        {
            XmlNode root = this.UserProfile.DocumentElement;
            XmlNodeList documentNodes = root.ChildNodes;

            int count = 0;

            // count gives each desktop its list position as DesktopIndex; a root with no children
            // leaves the list empty, and showing desktop 0 then throws.
            foreach (XmlNode node in documentNodes)
            {
                Desktop thisDesktop = new Desktop(node, this, count);
                this.OpenedDesktops.Add(thisDesktop);
                count++;
            }

            ((Desktop)OpenedDesktops[0]).Visible = true;
            this.ActiveDesktopIndex = 0;
        }



        private void PowerTimer_Tick(object sender, EventArgs e)
        {
            SystemIdleTimerReset();
        }

        public void SaveProfile(string profilename)
        {
            this.UserProfile.Save(profilename);
        }

    }

}
