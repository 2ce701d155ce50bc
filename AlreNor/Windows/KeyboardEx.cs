using System;
using System.Linq;

namespace AlreNor.Windows
{
    /// <summary>
    /// This class reports which keys are down, anywhere in the system.
    /// </summary>
    public static class KeyboardEx
    {
        /// <summary>
        /// Returns true when the given key is down and no other key is.
        /// </summary>
        public static bool IsOnlyKeyDown(Win32.VK key)
        {
            return AreOnlyKeysDown(new Win32.VK[] { key });
        }

        /// <summary>
        /// Returns true when exactly the given keys are down together and no other key is. A
        /// left or right Shift, Control or Alt counts as its plain key.
        /// </summary>
        public static bool AreOnlyKeysDown(Win32.VK[] keys)
        {
            if (keys == null || keys.Length == 0)
            {
                return false;
            }
            foreach (Win32.VK key in keys)
            {
                if (!IsKeyDown((int)key))
                {
                    return false;
                }
            }
            // Codes below 7 are the mouse buttons, which are not keys.
            for (int vk = 7; vk < 256; vk++)
            {
                if (IsKeyDown(vk) && !keys.Contains((Win32.VK)vk) && !keys.Contains(PlainKey((Win32.VK)vk)))
                {
                    return false;
                }
            }
            return true;
        }

        private static bool IsKeyDown(int vk)
        {
            // The high bit is set while the key is down.
            return (Win32.GetAsyncKeyState(vk) & 0x8000) != 0;
        }

        /// <summary>
        /// Returns Shift, Control or Alt for their left and right keys, and the key itself
        /// otherwise.
        /// </summary>
        private static Win32.VK PlainKey(Win32.VK key)
        {
            switch (key)
            {
                case Win32.VK.LShiftKey:
                case Win32.VK.RShiftKey: return Win32.VK.ShiftKey;
                case Win32.VK.LControlKey:
                case Win32.VK.RControlKey: return Win32.VK.ControlKey;
                case Win32.VK.LMenu:
                case Win32.VK.RMenu: return Win32.VK.Menu;
                default: return key;
            }
        }
    }
}
