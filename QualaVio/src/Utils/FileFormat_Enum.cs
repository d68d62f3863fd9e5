/*
 * Declares a two-value enum; by default numbering PNG is 0 and JPEG is 1.
 */
using QualaVio.Data;
using QualaVio.Models;
using Plugin.Settings;

namespace QualaVio.Utils
{
    public enum FileFormat_Enum
    {
        PNG, JPEG
    }
}
