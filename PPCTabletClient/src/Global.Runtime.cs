/*
 * Holds process-wide client state in static fields: the current session, the active device, the
 * last mouse position, keyboard rotation scalars and a main menu. Accessors hand out the stored
 * instances, and the executing assembly is looked up on first request and then cached.
 */
using System.Collections;
using System.Reflection;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;
using PPCTablet.Client.Devices;

namespace PPCTablet.Client
{
    public partial class Global
    {
        public static int KBRotationXscalar = 20;
        public static int KBRotationYscalar = 12;

        static Assembly ExecutableAssembly = null;
        static MainMenu globalMainMenu = null;
        static Session CurrentSession;
        static ArrayList WorkSpaces = null;
        public static Device ActiveDevice = null;
        public static Point MousePosition = new Point();

        public static MainMenu GetMainMenu()
        {
            return globalMainMenu;
        }

        public static Assembly GetExecutable()
        {
            if (ExecutableAssembly == null)
                ExecutableAssembly = Assembly.GetExecutingAssembly();
            return ExecutableAssembly;
        }

        public static Session GetSession()
        {
            return CurrentSession;
        }

        /// <summary>
        /// Only stores the reference; the previous session is not closed here.
        /// </summary>
        public static void SetSession(Session s)
        {
            CurrentSession = s;
        }
    }
}
