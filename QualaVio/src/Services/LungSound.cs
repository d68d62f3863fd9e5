
/*
 * Holds one breath sounds type for a lung sound list.
 */
namespace QualaVio.Services
{
    public class LungSound
    {
        public string breathSoundsType { get; set; }
    }
}
