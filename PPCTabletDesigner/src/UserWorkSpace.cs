using System;
using System.Collections;
using System.Windows.Forms;
using System.Xml;

namespace PPCTablet.Client
{
	/// <summary>
	/// Holds a loaded profile and the desktops opened from it.
	/// </summary>
	public class UserWorkSpace
	{
		public string ProfileName;

		public int ReferenceWidth;
		public int ReferenceHeight;
		public XmlDocument UserProfile;

		public ArrayList OpenedDesktops;
		public int ActiveDesktopIndex;
		public ArrayList OpenedSessions;
		public int ActiveSessionIndex;



		public UserWorkSpace(string profileName)
		{
			ProfileName = profileName;
			UserProfile = new XmlDocument();
			OpenedDesktops = new ArrayList();
			// -1 means no desktop is active until LoadDesktops finishes.
			ActiveDesktopIndex = -1;
			OpenedSessions = new ArrayList();
			ActiveSessionIndex = -1;

			// Order matters: LoadCoordinate needs the loaded document, and desktops are built
			// after Coordinate has the reference size.
			LoadProfile();
			LoadCoordinate();
			LoadDesktops();
		}


		private void LoadProfile()
		{
			String path = Global.AppFolder;

			String fileName = path + "\\" + ProfileName + ".profile";

			try
			{
				UserProfile.Load(fileName);
			}
			catch (Exception e)
			{
				// Shown, then passed on: a profile that did not load builds no workspace.
				MessageBox.Show(e.ToString());
				throw;
			}

		}

		public void SaveProfile(string profileName)
		{
			// save to xml
			UserProfile.Save(Global.AppFolder +"\\" +profileName + ".profile");
			Global.IsProfileDirty = false;
		}


		private void LoadCoordinate()
		{
			//the root node
			XmlNode root      = UserProfile.DocumentElement;




			// The root element must carry integer "w" and "h" attributes; a missing one throws a
			// NullReferenceException.
			this.ReferenceWidth   = Convert.ToInt32(root.Attributes["w"].Value);
			this.ReferenceHeight  = Convert.ToInt32(root.Attributes["h"].Value);

			Coordinate.SetParameters(ReferenceWidth, ReferenceHeight);
		}

		private void LoadDesktops()
		{
			//the root node
			XmlNode    root      = UserProfile.DocumentElement;

			// Every child node of the root becomes a desktop, in document order, with its position
			// as the index.
			XmlNodeList allDesktopNodes     = root.ChildNodes;
			int i = 0;
			foreach (XmlNode desktopConfig in allDesktopNodes)
			{
				LoadDesktop(desktopConfig,i);
				i++;
			}
	
			// set the first desktop to be visible
			Desktop d = OpenedDesktops[0] as Desktop;
			d.Visible = true;
			// The first desktop is always shown on load; a profile with no desktops throws here.
			ActiveDesktopIndex = 0;
			d.BringToFront();

		}


		private Desktop LoadDesktop(XmlNode desktopConfig, int desktopIndex)
		{
			// this is a Desktop object
			Desktop desktop = new Desktop(desktopConfig, this, desktopIndex);

			OpenedDesktops.Add(desktop);
						
			return desktop;
		}



		public Desktop AddDesktop()
		{
			XmlDocument doc = UserProfile;

			//create a desktop node
			XmlNode desktopNode = doc.CreateElement("desktop");

			// add the attribute
			desktopNode.Attributes.Append(doc.CreateAttribute("description"));


			XmlAttribute gridX = doc.CreateAttribute("gridX");
			gridX.Value = "10";
			desktopNode.Attributes.Append(gridX);

			XmlAttribute gridY = doc.CreateAttribute("gridY");
			gridY.Value = "10";
			desktopNode.Attributes.Append(gridY);

			XmlAttribute snappedToGrid = doc.CreateAttribute("snappedToGrid");
			snappedToGrid.Value = "False";
			desktopNode.Attributes.Append(snappedToGrid);
			
			//and add it to the root node
			XmlNode root = UserProfile.DocumentElement;
			root.AppendChild(desktopNode);
			// Marks unsaved changes; SaveProfile clears the flag.
			Global.IsProfileDirty = true;

			//create a new Desktop object and store it
			int newDesktopIndex = OpenedDesktops.Count;
			return LoadDesktop(desktopNode, newDesktopIndex);

		}






	}
}
