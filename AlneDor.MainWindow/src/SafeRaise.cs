/*
 * Invokes event delegates only when they have subscribers, in overloads for plain handlers,
 * generic handlers with ready arguments, and generic handlers with arguments built on demand.
 */
using System;

namespace AlneDor.MainWindow
{
    internal static class SafeRaise
    {
        public delegate T GetEventArgs<T>() where T : EventArgs;

        public static void Raise(EventHandler eventToRaise, object sender)
        {
            // A null delegate means no subscribers, so the call is skipped.
            if (eventToRaise != null)
            {
                eventToRaise(sender, EventArgs.Empty);
            }
        }

        public static void Raise(EventHandler<EventArgs> eventToRaise, object sender)
        {
            // Forwards to the generic overload with T as EventArgs.
            Raise(eventToRaise, sender, EventArgs.Empty);
        }

        public static void Raise<T>(EventHandler<T> eventToRaise, object sender, T args) where T : EventArgs
        {
            if (eventToRaise != null)
            {
                eventToRaise(sender, args);
            }
        }

        public static void Raise<T>(EventHandler<T> eventToRaise, object sender, GetEventArgs<T> getEventArgs) where T : EventArgs
        {
            if (eventToRaise != null)
            {
                // The factory runs only when someone is subscribed, so argument construction is
                // skipped otherwise.
                eventToRaise(sender, getEventArgs());
            }
        }
    }
}
