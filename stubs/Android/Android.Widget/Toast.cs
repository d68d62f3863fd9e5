// Stand-in for Android.Widget.Toast: a shown toast is printed `TOAST <text>` and kept in Toast.Shown.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;

namespace Android.Widget
{
    public class Toast
    {
        static readonly object gate = new object();
        static readonly List<string> shown = new List<string>();

        readonly string text;

        Toast(string text, ToastLength duration)
        {
            this.text = text ?? "";
            Duration = duration;
        }

        public ToastLength Duration { get; }

        /// <summary>Every toast shown, oldest first.</summary>
        public static IReadOnlyList<string> Shown
        {
            get { lock (gate) return shown.ToList(); }
        }

        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast(text, duration);

        /// <summary>
        /// Nothing is drawn here. Unlike Android, the text is only recorded and printed, and
        /// Duration is never used.
        /// </summary>
        public void Show()
        {
            lock (gate)
                shown.Add(text);
            Console.WriteLine("TOAST " + text.Replace("\n", "\\n"));
        }
    }

    public enum ToastLength
    {
        Short = 0,
        Long = 1,
    }
}
