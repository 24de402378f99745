using System;
using System.Xml;

using PPCTablet.Client.UI;

namespace PPCTablet.Client.Devices
{
    /// <summary>
    /// Device whose buttons switch the active desktop of the workspace.
    /// </summary>
    public class DesktopSwitch : Device
    {
        public DesktopSwitch(XmlNode deviceConfig, Desktop parentDesktop)
            : base(deviceConfig, parentDesktop)
        {
        }

        /// <summary>
        /// mappedValue is a 1-based desktop number, e.g. "2" selects OpenedDesktops[1]. A
        /// non-numeric value throws FormatException; an out-of-range one throws when indexing
        /// OpenedDesktops.
        /// </summary>
        public void Process(string mappedValue)
        {
            UserWorkSpace workspace = ParentDesktop.ParentWorkSpace;
            int newDesktopIndex = Convert.ToInt32(mappedValue) - 1;

            //--- open new desktop ---//
            int oldDesktopIndex = workspace.ActiveDesktopIndex;
            // The new desktop is shown before the old one is hidden; a switch to the desktop in
            // force hides nothing.
            workspace.ActiveDesktopIndex = newDesktopIndex;
            ((Desktop)workspace.OpenedDesktops[newDesktopIndex]).Visible = true;
            if (oldDesktopIndex != newDesktopIndex)
                ((Desktop)workspace.OpenedDesktops[oldDesktopIndex]).Visible = false;
        }



    }
}
