using System;
using System.IO;
using System.Collections;
using System.Windows.Forms;
using System.Reflection;
using System.Xml;
using System.Text.RegularExpressions;

namespace PPCTablet.Client {
	/// <summary>
	/// FormRotator manages the configuration of all form components in landscape and portrait modes.  
	/// </summary>
	public class FormRotator {		
		#region Public Variables
		/// <summary>
		/// Shared by all instances and loaded once on first use. The file is not read again
		/// afterwards.
		/// </summary>
		public static XmlDocument FormConfigDoc = null;
		public static string FormConfigName = "DesignerForms";
		public Form TargetForm;
		public string FormName;
		public Hashtable ControlTable;
		#endregion

		#region Constructor
		public FormRotator (Form targetForm, string formName) {			
			TargetForm = targetForm;
			FormName = formName;
			// The table is built once, here. Controls added to the form later cannot be
			// positioned.
			ControlTable = GetControlTable(TargetForm.Controls);

			// Subscribe to the form's resize event.
			TargetForm.Resize += new EventHandler(this.RotatableForm_Resize); 
		}		
		#endregion

		#region Super Useful Methods
		/// <summary>
		/// Load the xml file with information pertaining to rotating the components.
		/// </summary>	
		public static void LoadFormConfigDoc() {			
			// Load XML Document.
			string assemblyPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetName().CodeBase);
			// The file "DesignerForms.xml" is expected next to the executing assembly.
			string strFile = assemblyPath + @"\" + FormConfigName + ".xml";
			try {				
				FormConfigDoc = new XmlDocument();
				// With no resolver, external DTDs and entities referenced by the file are not
				// fetched.
				FormConfigDoc.XmlResolver = null;
				FormConfigDoc.Load(strFile);
			} catch (Exception ex) {
				// FormConfigDoc is assigned before Load, so after a failed load it is non-null and
				// PositionComponents does not retry.
				MessageBox.Show(ex.ToString());
			}
		}


		/// <summary>
		/// Returns all of the controls on the form in a collection.
		/// </summary>
		/// <param name="formControls">The controls of the form.</param>
		public static Hashtable GetControlTable(Control.ControlCollection formControls) {
			// Keys are the names of the parent's fields that hold each control, with underscores
			// removed. Lookup is case-sensitive, so XML element names must match those keys
			// exactly.
			Hashtable ctrlTable = new Hashtable();

			// Only the controls in the given collection are scanned, not controls nested inside
			// them.
			foreach (Control ctrl in formControls) {				
				// Get fields on the form.
				FieldInfo[] oFields = ctrl.Parent.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public | BindingFlags.IgnoreCase);
				foreach (FieldInfo oField in oFields) {
					// Clean name.
					string FieldName = Regex.Replace(oField.Name, "_", "");

					try {
						// A null field makes Equals throw; the empty catch skips it. Names that
						// differ only by underscores collide, and the last one wins.
						if (oField.GetValue(ctrl.Parent).Equals(ctrl)) {
							ctrlTable[FieldName] = ctrl;
						}
					} catch {}
				}

			}
			return ctrlTable;
		}


		/// <summary>
		/// Get the controls on the form and reposition them according to the stored configuration.
		/// </summary>
		public void PositionComponents() {				

			// Make sure the config file is loaded.
			if (FormConfigDoc == null) {
				LoadFormConfigDoc();
			}

			// Get root xml node; a file that did not load positions nothing.
			XmlNode oRootNode = FormConfigDoc.DocumentElement;
			if (oRootNode == null)
				return;
			
			// Get child nodes (Designer, Client).
			XmlNodeList oRootChildNodes = oRootNode.ChildNodes;
			// The expected layout is root, then an element named FormName, then an element named
			// after the mode, then one element per control. Only the first matching form and mode
			// are used.
			foreach (XmlNode oChildNode in oRootChildNodes) {

				// Search for the right form.
				if (oChildNode.Name == FormName) {
					// Cool.  We've found the form node.

					// Find which mode we're in.
					foreach (XmlNode oSubChildNode in oChildNode.ChildNodes) {						
						if (oSubChildNode.Name == Coordinate.Mode) {
							// We've found the mode.  Yeah!

							// Position all components.
							foreach (XmlNode oControlNode in oSubChildNode.ChildNodes) {
								// A control element with no matching field throws and stops
								// positioning the rest; a comment is no control.
								if (oControlNode.NodeType != XmlNodeType.Comment)
									PositionComponent(oControlNode);
							}

							// Exit the loop of modes
							break;	
						}						
					}

					// Exit the loop of forms.
					break;
				}

			}

		} 


		/// <summary>
		/// Reposition the specified component.
		/// </summary>
		/// <param name="controlNode">The control node to use for new positions.</param>
		public void PositionComponent(XmlNode controlNode) {

			// Get the control.
			object oControl = ControlTable[controlNode.Name];
			if (oControl != null) {

				Control TargetControl = (Control) oControl;

				// Position the control.
				try {
					// The four values are assigned in order. A missing or non-numeric attribute
					// stops at that point, so with no "W", Left and Top change but Width and
					// Height do not.
					TargetControl.Left = Int32.Parse(controlNode.Attributes["L"].Value);
					TargetControl.Top = Int32.Parse(controlNode.Attributes["T"].Value);
					TargetControl.Width = Int32.Parse(controlNode.Attributes["W"].Value);
					TargetControl.Height = Int32.Parse(controlNode.Attributes["H"].Value);                           
				} catch {}

			} else {
				throw new Exception ("Control '" + controlNode.Name + "' is missing!");
			}
		}	
		#endregion

		#region Events
		private void RotatableForm_Resize(object sender, EventArgs e) {			
			// Keep this before PositionComponents, which selects its node by Coordinate.Mode.
			Coordinate.SetParameters();
			this.PositionComponents();
		}
		#endregion
	}
}
