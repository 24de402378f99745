/*
 * Paints decorations for key buttons from a shared static style.
 */
using System.Windows.Forms;

namespace PPCTablet.Client.UI
{
    public class Decorator
    {
        public static DecorationStyle KeyButtonStyle;

        public Decorator()
        {
        }

        private static void DecorateByStyle(PaintEventArgs e, int clientWidth, int clientHeight, DecorationStyle style)
        {
        }

        private static void LoadKeyButtonStyle()
        {
        }

        public static void DecorateKeyButton(PaintEventArgs e, int clientWidth, int clientHeight)
        {
            // The style is loaded on first use while KeyButtonStyle is null, then passed with the
            // client size to DecorateByStyle.
            if (KeyButtonStyle == null)
            {
                LoadKeyButtonStyle();
            }
            DecorateByStyle(e, clientWidth, clientHeight, KeyButtonStyle);
        }

    }
}
