// Stand-in for velridex.NativeDialog (native date picker plugin): the picker "opens" and, on a later frame, the user picks StandIn.Plugins.PickedDate.
using System;

namespace velridex
{
    public static class NativeDialog
    {
        // onChange hears a date different from the one shown; onClose hears the date the picker closed on.
        public static void OpenDatePicker(int year, int month, int day, Action<DateTime> onChange, Action<DateTime> onClose)
        {
            DateTime shown = new DateTime(year, month, day);
            StandIn.Later.Run(() =>
            {
                DateTime picked = StandIn.Plugins.PickedDate.Date;
                if (picked != shown && onChange != null)
                {
                    onChange(picked);
                }
                if (onClose != null)
                {
                    onClose(picked);
                }
            });
        }
    }
}
