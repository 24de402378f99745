using System.Collections;
using System.Reflection;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;

namespace PPCTablet.Client
{
    public class Global
    {
        public static bool Encrypted = true;
        public static int KBRotationXscalar = 20;
        public static int KBRotationYscalar = 12;

        static Assembly ExecutableAssembly = null;
        static MainMenu globalMainMenu = null;
        static Session CurrentSession;
        static ArrayList WorkSpaces = null;
        public static WorkSpace ActiveWorkSpace = null;
        public static Device ActiveDevice = null;
        public static Fonts fonts = null;
        public static Draw draw = null;
        public static Point MousePosition = new Point();
        public static ImageLibrary cbImageLib = null;
        public static ImageLibrary taskbarImageLib = null;
        public static ImageLibrary snapImageLib = null;
		public static ImageLibrary wsImageLib = null;
        public static Input input = null;
        public static Channels channels = null;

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

        public static void SetSession(Session s)
        {
            CurrentSession = s;
        }
    }
}
