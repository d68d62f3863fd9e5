// Stand-in for Plugin.Multilingual (Plugin.Multilingual.Abstractions): the IMultilingual that
// CrossMultilingual.Current returns (implemented in CrossMultilingual.cs).
using System.Globalization;

namespace Plugin.Multilingual.Abstractions
{
    public interface IMultilingual
    {
        CultureInfo CurrentCultureInfo { get; set; }

        string GetString(string key, string fallback);
    }
}
