/*
 * Helpers that invoke an event delegate only when it has subscribers. They pass the sender and one
 * of three kinds of arguments: EventArgs.Empty, arguments the caller supplies, or arguments built
 * on demand by a callback.
 */
using System;

namespace AlneDor.Main
{
    internal static class SafeRaise
    {
        public static void Raise(EventHandler eventToRaise, Object sender)
        {
            if (eventToRaise != null) eventToRaise(sender, EventArgs.Empty);
        }

        public static void Raise(EventHandler<EventArgs> eventToRaise, Object sender)
        {
            Raise<EventArgs>(eventToRaise, sender, EventArgs.Empty);
        }

        public static void Raise<T>(EventHandler<T> eventToRaise, Object sender, T args) where T : EventArgs
        {
            if (eventToRaise != null) eventToRaise(sender, args);
        }

        /// <summary>
        /// getEventArgs is called only when a handler exists, so building the arguments costs
        /// nothing for an event nobody listens to.
        /// </summary>
        public static void Raise<T>(EventHandler<T> eventToRaise, Object sender, GetEventArgs<T> getEventArgs)
            where T : EventArgs
        {
            if (eventToRaise != null) eventToRaise(sender, getEventArgs());
        }

        public delegate T GetEventArgs<T>() where T : EventArgs;
    }
}
