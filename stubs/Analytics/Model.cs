// Stand-in for Segment's Analytics.NET library (Segment.Model): the property bags the app builds
// (Dict with its fluent Add, Properties, Traits, Context) and Options.SetContext.
using System.Collections.Generic;

namespace Segment.Model
{
    public class Dict : Dictionary<string, object>
    {
        public new Dict Add(string key, object value)
        {
            base.Add(key, value);
            return this;
        }
    }

    public class Properties : Dict
    {
    }

    public class Traits : Dict
    {
    }

    public class Context : Dict
    {
    }

    public class Options
    {
        public Context Context { get; private set; }

        public Options SetContext(Context context)
        {
            Context = context;
            return this;
        }
    }
}
