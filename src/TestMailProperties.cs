/*
 * Holds the SMTP test settings in static fields, so every dialog instance reads and writes one
 * shared set of values that lasts for the life of the process; the dialog's properties forward
 * straight to these.
 */
namespace Sage.STO.TestSMTPMail
{
    static class TestMailProperties
    {
        public static string ServerName
        {
            get { return serverName; }
            set { serverName = value; }
        }
        public static int Port
        {
            get { return port; }
            set { port = value; }
        }
        public static string AccountName
        {
            get { return accountName; }
            set { accountName = value; }
        }
        public static string Password
        {
            get { return password; }
            set { password = value; }
        }
        public static string FromAddress
        {
            get { return fromAddress; }
            set { fromAddress = value; }
        }
        public static string ToAddress
        {
            get { return toAddress; }
            set { toAddress = value; }
        }

        static string serverName = string.Empty;
        /// <summary>
        /// Port starts at 25, the standard SMTP port, so the dialog shows 25 until a caller or the
        /// user sets another value.
        /// </summary>
        static int port = 25;
        static string accountName = string.Empty;
        static string password = string.Empty;
        static string fromAddress = string.Empty;
        static string toAddress = string.Empty;
    }
}
