// Stand-in for FTDI's managed wrapper FTD2XX_NET (the USB bridge driver cannot be had here).
namespace FTD2XX_NET
{
    public class FTDI
    {
        public enum FT_STATUS
        {
            FT_OK = 0,
            FT_IO_ERROR = 4,
            FT_OTHER_ERROR = 17,
        }
    }
}
