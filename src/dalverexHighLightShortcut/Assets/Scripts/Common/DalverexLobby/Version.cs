/*
 * Static version settings: VERSION joins MAJOR, COUNTER and COUNTRY with hyphens when the type
 * initializes, giving "010-0066-001", beside two switch flags.
 */
namespace lannelio
{
    public class Version
    {
        public static readonly string MAJOR   = "010";
        public static readonly string COUNTER = "0066";
        public static readonly string COUNTRY = "001";
        public static readonly string VERSION = MAJOR + "-" + COUNTER + "-" + COUNTRY;

        public static string MB_VERSION = "1.3.8";
    }

    public class VersionEx
    {
        public static bool IS_CHECK_VERSION = true;
        public static bool IS_RELEASE_VERSION = true;
    }
}
