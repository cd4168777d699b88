using System;

namespace Sage.STO.TestSMTPMail.Example
{
    /// <summary>
    /// Does the host program's part: creates the launcher and opens the dialog with example
    /// mail settings.
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main()
        {
            ITestSMTPDialogLauncher launcher = new TestSMTPDialogLauncher();
            launcher.ShowTestSMTPDialog("smtpuser", "sender@localhost", string.Empty, 25, "localhost");
        }
    }
}
