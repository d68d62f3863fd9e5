// The phone's output: everything the app and the stand-ins write on Console.Out passes through here. Lines
// of the stand-ins that stand for things shown outside the app (OPEN, START, TOAST, NOTIFICATION, SAVED,
// the server's SMS, CRASH ...) go to standard output and are kept for the next screen; the app's own debug
// lines go to standard error, so that standard output holds the screens and these events.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace QualaVio.Device
{
    public sealed class ConsoleTee : TextWriter
    {
        static readonly string[] Prefixes =
        {
            "OPEN ", "START ", "TOAST ", "NOTIFICATION ", "SAVED ", "DIAL ", "SHARE ", "STORE ", "SMS ", "EXIT", "CRASH ",
            "EMAIL ", "CALL ", "BADGE ", "SPEAK ", "VIBRATE", "CLIPBOARD ", "PRINT ", "AUDIO ", "CAMERA ", "GALLERY ", "PERMISSION ",
        };

        readonly TextWriter stdout;
        readonly TextWriter stderr;
        readonly StringBuilder line = new StringBuilder();
        readonly object gate = new object();
        readonly List<string> pending = new List<string>();
        readonly List<string> history = new List<string>();

        public ConsoleTee(TextWriter stdout, TextWriter stderr)
        {
            this.stdout = stdout;
            this.stderr = stderr;
        }

        public override Encoding Encoding => stdout.Encoding;

        /// <summary>Raised with each event line (outside the app) as it is written.</summary>
        public event Action<string> EventLine;

        /// <summary>Writes the device's own output (screens, replies) straight to standard output.</summary>
        public void Out(string text)
        {
            lock (gate)
            {
                stdout.WriteLine(text);
                stdout.Flush();
            }
        }

        /// <summary>Every event line so far, oldest first.</summary>
        public IReadOnlyList<string> History()
        {
            lock (gate) return history.ToList();
        }

        /// <summary>The event lines since the last Take.</summary>
        public IReadOnlyList<string> Peek()
        {
            lock (gate) return pending.ToList();
        }

        /// <summary>The event lines since the last Take; forgets them.</summary>
        public IReadOnlyList<string> Take()
        {
            lock (gate)
            {
                var list = pending.ToList();
                pending.Clear();
                return list;
            }
        }

        public static bool IsEvent(string text) =>
            Prefixes.Any(p => text.StartsWith(p, StringComparison.Ordinal));

        public override void Write(char value)
        {
            string done = null;
            lock (gate)
            {
                if (value == '\n')
                {
                    done = line.ToString().TrimEnd('\r');
                    line.Clear();
                }
                else
                    line.Append(value);
            }
            if (done != null)
                Line(done);
        }

        public override void Write(string value)
        {
            if (value == null)
                return;
            foreach (var c in value)
                Write(c);
        }

        public override void WriteLine(string value)
        {
            Write(value);
            Write('\n');
        }

        void Line(string text)
        {
            bool isEvent = IsEvent(text);
            lock (gate)
            {
                if (isEvent)
                {
                    pending.Add(text);
                    history.Add(text);
                    stdout.WriteLine(text);
                    stdout.Flush();
                }
                else
                {
                    stderr.WriteLine(text);
                    stderr.Flush();
                }
            }
            if (isEvent)
                EventLine?.Invoke(text);
        }

        public override void Flush()
        {
            lock (gate)
            {
                stdout.Flush();
                stderr.Flush();
            }
        }
    }
}
