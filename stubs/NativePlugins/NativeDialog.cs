// Stand-in for velridex.NativeDialog (native dialog plugin): a dialog or date picker "opens" and, on a later frame, the user answers
// with StandIn.Plugins.DialogYes or picks StandIn.Plugins.PickedDate.
using System;

namespace velridex
{
    public static class NativeDialog
    {
        // A two-button system alert, printed; the user's answer comes on a later frame.
        public static void OpenDialog(string title, string message, string yesButtonTitle, string noButtonTitle, Action yesAction, Action noAction)
        {
            Console.WriteLine("[dialog] " + title + ": " + message + " [" + noButtonTitle + "] [" + yesButtonTitle + "]");
            StandIn.Later.Run(() =>
            {
                Action answer = StandIn.Plugins.DialogYes ? yesAction : noAction;
                if (answer != null)
                {
                    answer();
                }
            });
        }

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
