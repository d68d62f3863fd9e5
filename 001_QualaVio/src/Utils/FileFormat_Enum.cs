using QualaVio.Data;
using QualaVio.Helpers;
using QualaVio.Models;
using QualaVio.Services;
using Plugin.Settings;

namespace QualaVio.Utils
{
    /// <summary>
    /// Image formats accepted by the ImagePicker launch methods.
    /// </summary>
    public enum FileFormat_Enum
    {
        PNG, JPEG
    }
}
