/*
 * Exposes the test dialog to COM callers through a fixed-GUID interface whose one method copies
 * the given settings into the shared store and shows the dialog modally.
 */
using System;
using System.Runtime.InteropServices;

namespace Sage.STO.TestSMTPMail
{
    [Guid("76D5D667-1617-443c-A089-1740963528A0"), ComVisible(true)]
    public interface ITestSMTPDialogLauncher
    {
        void ShowTestSMTPDialog(string accountName, string fromAddress, string password, int port, string serverName);
    }

    [Guid("3DFF3CAC-4B70-4093-BBFF-66B0A5EE3C9E"), ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public class TestSMTPDialogLauncher : ITestSMTPDialogLauncher
    {
        public void ShowTestSMTPDialog(string accountName, string fromAddress, string password, int port, string serverName)
        {
            TestSMTPDialog smtpDialog = new TestSMTPDialog();
            // The destination address is not a parameter, so the dialog opens with whatever
            // ToAddress was last stored in this process, or empty.
            smtpDialog.AccountName = accountName;
            smtpDialog.FromAddress = fromAddress;
            smtpDialog.Password = password;
            smtpDialog.Port = port;
            smtpDialog.ServerName = serverName;
            smtpDialog.ShowDialog();
        }
    }
}
