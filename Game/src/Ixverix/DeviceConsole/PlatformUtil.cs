/*
 * Treats a device as mobile only when Unity reports its device type as Handheld.
 */
using UnityEngine;

namespace Ixverix.DeviceConsole
{
    public class PlatformUtil
    {
        public static bool IsMobilePlatform()
        {
            if (SystemInfo.deviceType == DeviceType.Handheld)
            {
                return true;
            }

            return false;
        }

    }
}
