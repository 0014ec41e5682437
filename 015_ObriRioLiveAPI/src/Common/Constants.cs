/*
 * Holds shared string settings as public static fields: a user name, a role name, a password and a
 * passphrase.
 */
namespace ObriRioLive.API.Common
{
    public class Constants
    {
        public Constants()
        {
        }

        public static string LIVE_OBRIRIOPRO_USER = "obririopro";
        public static string LIVE_MANAGER_ROLE = "livemanager";

        public static string LIVE_PASSWD = "PASSWORD_PLACEHOLDER";
        public static string LIVE_PASSPHRASE = "PASSPHRASE_PLACEHOLDER";
    }
}
