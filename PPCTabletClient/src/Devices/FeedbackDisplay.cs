using System.Xml;
using PPCTablet.Client.UI;

namespace PPCTablet.Client.Devices
{
	/// <summary>
	/// The device of a display feedback area; Session.FeedbackProc repaints its area with every
	/// frame while the desktop is in force.
	/// </summary>
	public class FeedbackDisplay : Device
	{
		public FeedbackArea thisArea;

		public FeedbackDisplay(XmlNode deviceConfig, Desktop parentDesktop) : base(deviceConfig, parentDesktop)
		{
			for (int i = 0; i < Components.Count; i++)
			{
				Component cComp = (Component)Components[i];
				if (cComp.CompConfig.Name == "feedbackArea")
					thisArea = (FeedbackArea)cComp;
			}
		}
	}
}
