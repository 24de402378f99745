/*
 * Builds and edits the on-screen components of one device from its XML config node. The
 * constructor stores the node and the parent desktop, then loads each non-comment child node
 * through LoadComponent, which maps the element name to a component class and appends the new
 * instance to Components. AddComponent creates a new element with default attributes in the same
 * owner document, appends it to the device node, marks the profile dirty and hands it to
 * LoadComponent, so the XML and the Components list grow together. FindComponent looks up
 * components by element name.
 */
using System;
using System.Xml;
using System.Collections;

using PPCTablet.Client.UI;

namespace PPCTablet.Client.Devices
{
    public class Device
    {
        public XmlNode DeviceConfig;
        public Desktop ParentDesktop;
        /// <summary>
        /// Components are held in config order, and LoadComponent relies on the newest entry being
        /// the last one; Component.Delete removes entries from this list.
        /// </summary>
        public ArrayList Components;

        public Device(XmlNode deviceConfig, Desktop parentDesktop)
        {
            DeviceConfig = deviceConfig;
            ParentDesktop = parentDesktop;
            // The list must exist before LoadComponents runs, because each load appends to it.
            Components = new ArrayList();

            DrawDeviceOutline();
            LoadComponents();
        }

        public void LoadComponents()
        {
            XmlNodeList compCollection = DeviceConfig.ChildNodes;
            foreach(XmlNode compConfig in compCollection)
            {
                // A comment in the profile is no component.
                if (compConfig.NodeType != XmlNodeType.Comment)
                    LoadComponent(compConfig);
            }
        }

        /// <summary>
        /// Each component's base constructor reads x, y, w and h from the node and adds the control
        /// to the parent desktop's Controls, so the node needs those four attributes.
        /// </summary>
        public Component LoadComponent(XmlNode compConfig)
        {
            switch(compConfig.Name)
            {
                case "keyButton":
                    Components.Add(new KeyButton(compConfig, this));
                    break;
                case "touchpadButton":
                    Components.Add(new TouchpadButton(compConfig, this));
                    break;
                case "touchpadButtonLock":
                    Components.Add(new TouchpadButtonLock(compConfig, this));
                    break;
                case "tabletButton":
                    Components.Add(new TabletButton(compConfig, this));
                    break;
                case "desktopButton":
                    Components.Add(new DesktopButton(compConfig, this));
                    break;
                case "touchpadArea":
                    Components.Add(new TouchpadArea(compConfig, this));
                    break;
                case "tabletArea":
                    Components.Add(new TabletArea(compConfig, this));
                    break;
                case "scrollbarArea":
                    Components.Add(new ScrollbarArea(compConfig, this));
                    break;
                case "feedbackArea":
                    Components.Add(new DisplayFeedbackArea(compConfig, this));
                    break;
                case "browserArea":
                    Components.Add(new FileSystemArea(compConfig, this));
                    break;
                default:
                    // Text nodes in the device XML also land here, because they are child nodes
                    // with names such as "#text".
                    string strMessage = "Component type " + compConfig.Name + " is not supported.\nPlease modify your configuration file.";
                    throw new ApplicationException(strMessage);
            }
            // The switch either adds exactly one component or throws, so the last entry is the one
            // just created.
            return (Component)Components[Components.Count - 1];
        }

        public void DrawDeviceOutline()
        {
            // NOTHING TO DO
        }

        /// <summary>
        /// The match is on CompConfig.Name, the XML element name such as "tabletArea", not the
        /// class name; the first hit is returned, and an empty list or no match gives null.
        /// </summary>
        public Component FindComponent(string compType)
        {
            Component comp = null;
            foreach(Component component in Components)
            {
                if(component.CompConfig.Name == compType)
                {
                    comp = component;
                    break;
                }
            }
            return comp;
        }

        /// <summary>
        /// Touchpad and tablet motion areas are limited to one each per device: a second request
        /// throws InvalidOperationException before the XML is touched.
        /// </summary>
        public Component AddComponent(string compType)
        {
            switch (compType)
            {
                case "touchpadArea":
                case "tabletArea":
                    if (FindComponent(compType) != null)
                    {
                        string strMessage = string.Format("An existing {0} already exists on this desktop.",
                            Component.TranslateToFullName(compType));
                        throw new InvalidOperationException(strMessage);
                    }
                    break;
                default:
                    break;
            }

            //--- add a new config to parent desktop's config ---//
            XmlDocument compDoc = DeviceConfig.OwnerDocument;
            XmlNode newComp = compDoc.CreateElement(compType);

            switch (compType)
            {
                case "keyButton":
                case "desktopButton":
                case "tabletButton":
                case "touchpadButton":
                case "touchpadButtonLock":
                    // Buttons default to the label "NewButton" at (10,10), size 75x30, in unscaled
                    // units, with empty labelImage and mappedValue; Button paints a red "?" while
                    // mappedValue is empty.
                    newComp.Attributes.Append(compDoc.CreateAttribute("labelText"));
                    newComp.Attributes["labelText"].Value = "NewButton";
                    newComp.Attributes.Append(compDoc.CreateAttribute("labelImage"));
                    newComp.Attributes.Append(compDoc.CreateAttribute("mappedValue"));
                    newComp.Attributes.Append(compDoc.CreateAttribute("x"));
                    newComp.Attributes["x"].Value = "10";
                    newComp.Attributes.Append(compDoc.CreateAttribute("y"));
                    newComp.Attributes["y"].Value = "10";
                    newComp.Attributes.Append(compDoc.CreateAttribute("w"));
                    newComp.Attributes["w"].Value = "75";
                    newComp.Attributes.Append(compDoc.CreateAttribute("h"));
                    newComp.Attributes["h"].Value = "30";
                    break;

                // Motion areas default to 100x100 at (10,10), with both sensitivities at 50 and
                // rotation 0.
                case "touchpadArea":
                case "tabletArea":
                    newComp.Attributes.Append(compDoc.CreateAttribute("xSensitivity"));
                    newComp.Attributes["xSensitivity"].Value = "50";
                    newComp.Attributes.Append(compDoc.CreateAttribute("ySensitivity"));
                    newComp.Attributes["ySensitivity"].Value = "50";
                    newComp.Attributes.Append(compDoc.CreateAttribute("rotation"));
                    newComp.Attributes["rotation"].Value = "0";
                    newComp.Attributes.Append(compDoc.CreateAttribute("x"));
                    newComp.Attributes["x"].Value = "10";
                    newComp.Attributes.Append(compDoc.CreateAttribute("y"));
                    newComp.Attributes["y"].Value = "10";
                    newComp.Attributes.Append(compDoc.CreateAttribute("w"));
                    newComp.Attributes["w"].Value = "100";
                    newComp.Attributes.Append(compDoc.CreateAttribute("h"));
                    newComp.Attributes["h"].Value = "100";
                    break;

                // These areas share the motion-area attributes but start narrower, at 30x100.
                case "scrollbarArea":
                case "feedbackArea":
                case "browserArea":
                    newComp.Attributes.Append(compDoc.CreateAttribute("xSensitivity"));
                    newComp.Attributes["xSensitivity"].Value = "50";
                    newComp.Attributes.Append(compDoc.CreateAttribute("ySensitivity"));
                    newComp.Attributes["ySensitivity"].Value = "50";
                    newComp.Attributes.Append(compDoc.CreateAttribute("rotation"));
                    newComp.Attributes["rotation"].Value = "0";
                    newComp.Attributes.Append(compDoc.CreateAttribute("x"));
                    newComp.Attributes["x"].Value = "10";
                    newComp.Attributes.Append(compDoc.CreateAttribute("y"));
                    newComp.Attributes["y"].Value = "10";
                    newComp.Attributes.Append(compDoc.CreateAttribute("w"));
                    newComp.Attributes["w"].Value = "30";
                    newComp.Attributes.Append(compDoc.CreateAttribute("h"));
                    newComp.Attributes["h"].Value = "100";
                    break;
            }
            // The element joins the document before loading, so the component's CompConfig is the
            // live node and its later SetProperties edits reach the saved profile.
            DeviceConfig.AppendChild(newComp);
            Global.IsProfileDirty = true;

            return LoadComponent(newComp);
        }

    }
}
