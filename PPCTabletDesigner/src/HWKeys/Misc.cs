/*
 * Claims each listed hardware key as a system hot key for the given window, so key presses arrive
 * at that window as hot-key messages.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices; //DLL import

namespace PPCTablet.Client.HWKeys
{
   public class Misc
   {
      /// <summary>
      /// Eleven consecutive key codes; each one serves as both the key and the hot-key id in
      /// RegisterRecordKey.
      /// </summary>
      public static int[] HWKeys = {0xC1, 0xC2, 0xC3, 0xC4, 0xC5, 0xC6, 0xC7, 0xC8, 0xC9, 0xCA, 0xCB};

      [DllImport("coredll.dll", SetLastError = true)]
      public static extern bool RegisterHotKey(IntPtr hWnd, Int32 id, Int32 Modifiers, Int32 key); //register hot key

      [DllImport("coredll.dll")]
      static extern bool UnregisterFunc1(Int32 modifiers, int keyID);

      public static void RegisterRecordKey(IntPtr hWnd)
      {
         for (int keyCounter = 0; keyCounter < HWKeys.Length; keyCounter++)
         {

            // Called first for each key with the same modifier and key code that RegisterHotKey
            // then uses.
            UnregisterFunc1(0x0008 /*Win*/, HWKeys[keyCounter]);
            // The id equals the key code, so a received hot-key id names the key directly.
            RegisterHotKey(hWnd, HWKeys[keyCounter], 0x0008, HWKeys[keyCounter]);
         }
      }


   }
}
