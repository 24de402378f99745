/*
 * Builds input devices from profile XML and turns their components' input into command packets for
 * the active session. A Device's constructor creates one UI component per child element of its
 * config node, each with the device as parent, and the subclasses then pick their own area out of
 * that list. DesktopSwitch changes which desktop is shown. Keyboard, ScrollBar, Tablet and
 * Touchpad send through the session at ActiveSessionIndex of the parent desktop's workspace,
 * looked up again on each call.
 */
using System;
using System.Collections;
using System.Xml;

using PPCTablet.Client.UI;

namespace PPCTablet.Client.Devices {
	/// <summary>
	/// Implements Device object.
	/// </summary>
	public class Device {
		public XmlNode DeviceConfig;
		public Desktop ParentDesktop;
		public ArrayList Components;
		/// <summary>
		/// The fields are set before LoadComponents, so components built there can reach
		/// ParentDesktop. Subclass constructor bodies run after this one, so they find Components
		/// already filled.
		/// </summary>
		public Device(XmlNode deviceConfig, Desktop parentDesktop) {
      DeviceConfig = deviceConfig;
			ParentDesktop = parentDesktop;
      Components = new ArrayList();
			DrawDeviceOutline();
			LoadComponents();
		} //end-ctor
		/// <summary>
		/// Walks the config node's children in document order and adds one component for each.
		/// Comment nodes are skipped, but any other unmatched name, text nodes included, throws
		/// ApplicationException, and components created before the bad node stay in the list.
		/// </summary>
		public void LoadComponents(){
			XmlNodeList cChildNodes=DeviceConfig.ChildNodes;
			
			foreach(XmlNode cChildNode in cChildNodes){
				string cChildNodeName=cChildNode.Name;
				
				// A comment in the profile is no component.
				if (cChildNode.NodeType == XmlNodeType.Comment) continue;
				switch(cChildNodeName){
					case "keyButton":
						Components.Add(new KeyButton(cChildNode, this));	
						break;
					case "touchpadButton":
						Components.Add(new TouchpadButton(cChildNode, this));
						break;
					case "touchpadButtonLock":
						Components.Add(new TouchpadButtonLock(cChildNode, this));
						break;
					case "tabletButton":
						Components.Add(new TabletButton(cChildNode, this));
						break;
					case "desktopButton":
						Components.Add(new DesktopButton(cChildNode, this));
						break;
					case "touchpadArea":
						Components.Add(new TouchpadArea(cChildNode, this));
						break;
					case "tabletArea":
						Components.Add(new TabletArea(cChildNode, this));
						break;
					case "scrollbarArea":
						Components.Add(new ScrollBarArea(cChildNode, this));
						break;
					case "feedbackArea":
						Components.Add(new FeedbackArea(cChildNode, this));
						break;
					case "browserArea":
						Components.Add(new RemoteFileSystemArea(cChildNode, this));
						break;
					
					default:
						string errDesc2=
							"Component type "+
							cChildNodeName+
							" is not supported.\n" + 
							"Please modify your configuration file.";

						throw new System.ApplicationException(errDesc2);
				}//end-switch
			}//end-for
			
		} //end_method
		
		public void DrawDeviceOutline () { } //end_method
	}//end_class

	/// <summary>
	/// Implements DesktopSwitch object.
	/// Inherits from Device.
	/// </summary>
	public class DesktopSwitch : Device {
		public DesktopSwitch(XmlNode deviceConfig, Desktop parentDesktop) : base(deviceConfig, parentDesktop) { }
		/// <summary>
		/// mappedValue is a one-based desktop number, so "2" selects index 1 in OpenedDesktops. A
		/// non-numeric value throws from Convert.ToInt32 before any state changes.
		/// </summary>
		public void Process(string mappedValue){
			UserWorkSpace cWorkSpace = ParentDesktop.ParentWorkSpace;
			int newDesktopIndex = Convert.ToInt32(mappedValue)-1;

			int oldDesktopIndex =  cWorkSpace.ActiveDesktopIndex;
			// The new desktop is shown before the old one is hidden; a switch to the desktop in
			// force hides nothing.
			cWorkSpace.ActiveDesktopIndex = newDesktopIndex; 

			//Make the new desktop visible.
			( (Desktop) cWorkSpace.OpenedDesktops[newDesktopIndex]).Visible = true;
			//Make the old desktop invisible.
			if (oldDesktopIndex != newDesktopIndex)
				( (Desktop) cWorkSpace.OpenedDesktops[oldDesktopIndex]).Visible = false;
			( (Desktop) cWorkSpace.OpenedDesktops[newDesktopIndex]).ApplyDesktopSettings();	
		} //end_method
	} //end_class
	
	/// <summary>
	/// Implements Keyboard object.
	/// Inherits from Device.
	/// </summary>
	public class Keyboard : Device{
		private KeyboardMode Mode;
		public Keyboard(XmlNode deviceConfig, Desktop parentDesktop) : base(deviceConfig, parentDesktop){
			Mode = KeyboardMode.Conventional;
		} //end_ctor
		/// <summary>
		/// Sends a key-down packet when state equals ServerKeyDown and a key-up packet for any
		/// other state, with the key code as both payload values.
		/// </summary>
		private void HandleRegularKeyEvent(int keycode, int state) {
			Session cSession = (Session) ParentDesktop.ParentWorkSpace.OpenedSessions[ParentDesktop.ParentWorkSpace.ActiveSessionIndex]; 
			if (state == ControlState.ServerKeyDown) {
				cSession.SendCommandPacket((byte)ControlState.ServerKeyDown, keycode, keycode);
			} else {
				cSession.SendCommandPacket((byte)ControlState.ServerKeyUp, keycode, keycode);
			}
		}

		/// <summary>
		/// Reads space-separated hex tokens three at a time as packet type, first value and second
		/// value, and sends one packet per triple; "01 0A 0B" sends type 1 with 10 and 11. Each
		/// packet goes out as its triple parses, so a bad token later in the string throws after
		/// the earlier packets are sent.
		/// </summary>
		private void ProcessCommandString (string command_str) {
			Session cSession = (Session) ParentDesktop.ParentWorkSpace.OpenedSessions[ParentDesktop.ParentWorkSpace.ActiveSessionIndex];
			//tokenize the string
			byte packet_type=0;
			int a=0;
			int b=0;
			int index=0;
			char[] seperators={' '};
			string[] split_str=command_str.Split(seperators);
			// A token count that is not a multiple of three throws before anything is sent. An
			// empty string splits into one empty token and lands here, and doubled spaces add
			// empty tokens that either break the count or fail to parse.
			if(split_str.Length%3!=0){ //it should be!! if command_str is well-formed.
				throw new Exception("Invalid command string, length not divisible by PacketSize");
			} 
			else{ 
				for(int i=0; i<split_str.Length/3; i++){
					packet_type=byte.Parse(split_str[index++],System.Globalization.NumberStyles.HexNumber);
					a=int.Parse(split_str[index++],System.Globalization.NumberStyles.HexNumber);
					b=int.Parse(split_str[index++],System.Globalization.NumberStyles.HexNumber);
					cSession.SendCommandPacket(packet_type, a, b);
				}
			}
		}
		/// <summary>
		/// Only key-down runs the command string, so one press sends the whole string once and the
		/// release does nothing.
		/// </summary>
		public void Process(string mappedValue, int state) {
			
			if (state == ControlState.ServerKeyDown) {
				ProcessCommandString(mappedValue);
			} //end-if
		}//end_method
	
	} //end_class

	/// <summary>
	/// Implements ScrollBar object.
	/// Inherits from Device.
	/// </summary>
	public class ScrollBar : Device{
		public ScrollBarArea thisArea;

		/// <summary>
		/// Runs after the base constructor has loaded Components. The last scrollbarArea found
		/// wins, and thisArea stays null if there is none.
		/// </summary>
		public ScrollBar(XmlNode deviceConfig, Desktop parentDesktop) : base(deviceConfig, parentDesktop){
			for (int i=0; i < Components.Count; i++){
				Component cComp = (Component) Components[i];
				if (cComp.CompConfig.Name == "scrollbarArea"){
					thisArea = (ScrollBarArea) cComp;
				} //end-if
			} //end-for
		} //end_ctor

		/// <summary>
		/// state is sent as the packet type with x and y unchanged, unlike Tablet and Touchpad,
		/// which add 1000 to both.
		/// </summary>
		public void Process(int x, int y, int state){
			Session cSession = (Session) ParentDesktop.ParentWorkSpace.OpenedSessions[ParentDesktop.ParentWorkSpace.ActiveSessionIndex]; 
			cSession.SendCommandPacket((byte) state , x, y);
		}//end_method
	}//end_class

	/// <summary>
	/// Implements Tablet object.
	/// Inherits from Device.
	/// </summary>
	public class Tablet : Device{
		public TabletArea thisArea;
		public Tablet(XmlNode deviceConfig, Desktop parentDesktop) : base(deviceConfig, parentDesktop) {
			for (int i=0; i < Components.Count; i++) {
				Component cComp = (Component) Components[i];
				if (cComp.CompConfig.Name == "tabletArea") {
					thisArea = (TabletArea) cComp;
				}
			}	
		} //end-ctor
		/// <summary>
		/// Passes sensitivity and rotation to the tablet area, and throws NullReferenceException
		/// when the profile had no tabletArea.
		/// </summary>
		public void SetOptions(int xSen, int ySen, int rotation) {
			thisArea.SetOptions(xSen, ySen, rotation);
		} //end-method
		/// <summary>
		/// SET sends a Tablet_SetUpLeftCorner packet with zero coordinates. CLEAR only repaints the
		/// tablet area locally. Any other value does nothing, and state is not used.
		/// </summary>
		public void Process(string mappedValue, int state) {
			Session cSession = (Session) ParentDesktop.ParentWorkSpace.OpenedSessions[ParentDesktop.ParentWorkSpace.ActiveSessionIndex];
			switch (mappedValue) {
				case "SET":
					cSession.SendCommandPacket((byte)ControlState.Tablet_SetUpLeftCorner, 0, 0);
					break;
				case "CLEAR":
					thisArea.Invalidate();
					break;	
				default:
					break;	
			}
		} //end_method
		/// <summary>
		/// Each coordinate is sent plus 1000, so a point at 0, 0 goes out as 1000, 1000, with state
		/// as the packet type.
		/// </summary>
		public void Process(int x, int y, int state){
			Session cSession = (Session) ParentDesktop.ParentWorkSpace.OpenedSessions[ParentDesktop.ParentWorkSpace.ActiveSessionIndex]; 
			cSession.SendCommandPacket((byte) state, x+1000, y+1000);
		}
	}

	/// <summary>
	/// Implements Touchpad object.
	/// Inherits from Device.
	/// </summary>
	public class Touchpad : Device {
		public TouchpadArea thisArea;
		public bool ButtonLocked;
		public string LockedValue;
		public Touchpad(XmlNode deviceConfig, Desktop parentDesktop) : base(deviceConfig, parentDesktop) {
			for (int i=0; i < Components.Count; i++){
				Component cComp = (Component) Components[i];
				if (cComp.CompConfig.Name == "touchpadArea") {
					thisArea = (TouchpadArea) cComp;
				}
			}
			ButtonLocked = false;
			LockedValue = "";
		} //end_ctor

		/// <summary>
		/// R and L become right or left button packets at 0, 0, which the overload below sends as
		/// 1000, 1000. Mouse_Down means press and any other state means release; other values are
		/// ignored.
		/// </summary>
		public void Process(string mappedValue, int state) {
			switch (mappedValue) {
				case "R":
					if (state == ControlState.Mouse_Down){
						this.Process(0, 0, ControlState.Server_RightDown);
					} else {
						this.Process(0, 0, ControlState.Server_RightUp);
					}
					break;
				case "L":
					if (state == ControlState.Mouse_Down){
						this.Process(0, 0, ControlState.Server_LeftDown);
					} else {
						this.Process(0, 0, ControlState.Server_LeftUp);
					}
					break;
				default:
					break;
			} //end-switch
		} //end-method
		
		public void Process(int x, int y, int state){
			Session cSession = (Session) ParentDesktop.ParentWorkSpace.OpenedSessions[ParentDesktop.ParentWorkSpace.ActiveSessionIndex]; 
			cSession.SendCommandPacket((byte) state, x+1000, y+1000);
		}//end-method
		
		/// <summary>
		/// Works like Tablet.SetOptions, against the touchpad area found in the constructor.
		/// </summary>
		public void SetOptions(int xSen, int ySen, int rotation) {
			thisArea.SetOptions(xSen, ySen, rotation);
		} //end-method
	}//end-class
}
