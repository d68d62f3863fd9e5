using System.Collections.Generic;
using System.Linq;

namespace QualaVio.Custom
{
    /// <summary>
    /// The contact group ("client", "prospect" or "caregiver") whose record the user picked
    /// last; nothing picked gives null.
    /// </summary>
    public static class SelectedCaregiverorProspect
    {
        static readonly List<string> selected = new List<string>();

        public static string FirstOrDefault()
        {
            return selected.FirstOrDefault();
        }
    }
}
