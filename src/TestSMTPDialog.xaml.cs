/*
 * Provides a WPF dialog that sends one test email through an SMTP server. Its properties forward
 * to the shared static settings in TestMailProperties; Window_Loaded copies those settings into
 * the input controls, and the Send button reads them back, validates the port, fills in a default
 * sender when none is given and calls Send. Send builds an SmtpClient and MailMessage from the
 * stored settings and reports each failure in a message box, tracing most of them as well.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Diagnostics;
using System.Net;
using System.Net.Mail;
using Sage.Configuration;
using Sage.STO.TestSMTPMail.Properties;

namespace Sage.STO.TestSMTPMail
{
    /// <summary>
    /// Interaction logic TestSMTPDialog.xaml
    /// </summary>
    public partial class TestSMTPDialog : Window
    {
        public string ServerName
        {
            get { return TestMailProperties.ServerName; }
            set { TestMailProperties.ServerName = value; }
        }
        public int Port
        {
            get { return TestMailProperties.Port; }
            set { TestMailProperties.Port = value; }
        }
        public string AccountName
        {
            get { return TestMailProperties.AccountName; }
            set { TestMailProperties.AccountName = value; }
        }
        public string Password
        {
            get { return TestMailProperties.Password; }
            set { TestMailProperties.Password = value; }
        }
        public string FromAddress
        {
            get { return TestMailProperties.FromAddress; }
            set { TestMailProperties.FromAddress = value; }
        }
        public string ToAddress
        {
            get { return TestMailProperties.ToAddress; }
            set { TestMailProperties.ToAddress = value; }
        }

        public TestSMTPDialog()
        {
            SetDMApplicationIcon();
            InitializeComponent();
        }

        /// <summary>
        /// Handler for SEND button click event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSend_Click(object sender, RoutedEventArgs e)
        {
            // The wait cursor stays up during the synchronous send; the original is kept so it can
            // be put back both on the port error path and after Send returns.
            Cursor original = this.Cursor;
            this.Cursor = Cursors.Wait;
            this.ServerName = this.txtSMTPServerName.Text;
            int port;
            // A non-numeric or out-of-range port leaves the stored Port unchanged and returns
            // before the remaining fields are saved, although the server name has already been
            // stored.
            if (!int.TryParse(this.txtSMTPServerPort.Text, out port))
            {
                MessageBox.Show("SMTP Server Port must be a whole number");
                this.Cursor = original;
                return;
            }
            this.Port = port;
            this.AccountName = this.txtUserName.Text;
            this.Password = this.txtPassword.Password;
            this.FromAddress = string.IsNullOrEmpty(this.txtFromAddress.Text) ? string.Format("DoNotReply@{0}", this.GetDomain(this.ServerName)) : this.txtFromAddress.Text;
            this.ToAddress = this.txtDestinationEmailAddress.Text;
            this.Send();
            this.Cursor = original;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Copies the shared settings into the controls, so values set by the launcher before
            // ShowDialog, or left from an earlier send in the same process, appear when the window
            // opens.
            txtSMTPServerName.Text = this.ServerName;
            txtSMTPServerPort.Text = this.Port.ToString();
            txtUserName.Text = this.AccountName;
            txtPassword.Password = this.Password;
            txtFromAddress.Text = this.FromAddress;
            txtDestinationEmailAddress.Text = this.ToAddress;
        }

        /// <summary>
        /// Sets the application icon.
        /// </summary>
        private void SetDMApplicationIcon()
        {
            // Paths.ResolveUrl turns the tsPath URL into a location that is wrapped in a Uri and
            // loaded as the window icon; the Uri constructor throws UriFormatException for a
            // string it cannot parse.
            string path = Paths.ResolveUrl("tsPath://Accounting.System/ts.ico");
            Uri iconUri = new Uri(path);
            Icon = BitmapFrame.Create(iconUri);
        }

        /// <summary>
        /// Send a test email message using the SMTP settings supplied by the user.
        /// </summary>
        private void Send()
        {
            Trace.WriteLine(String.Format("TestSMTPDialog.Send - begin"));
            // Without a server, sender and recipient nothing is sent and a single message names
            // all three fields; the port and credentials are not checked here.
            if (!string.IsNullOrEmpty(this.ServerName) && !string.IsNullOrEmpty(this.FromAddress) && !string.IsNullOrEmpty(this.ToAddress))
            {
                try
                {
                    SmtpClient smtpClient = new SmtpClient(this.ServerName, this.Port);
                    MailAddress from = new MailAddress(this.FromAddress);
                    // A non-empty password switches to explicit credentials with AccountName as
                    // the user; an empty password uses the default credentials of the process
                    // user, and AccountName is then ignored.
                    if (!string.IsNullOrEmpty(this.Password))
                    {
                        smtpClient.UseDefaultCredentials = false;
                        smtpClient.Credentials = new NetworkCredential(this.AccountName, this.Password);
                    }
                    else
                        smtpClient.UseDefaultCredentials = true;
                    smtpClient.DeliveryMethod = SmtpDeliveryMethod.Network;
                    MailAddress to = new MailAddress(this.ToAddress);
                    MailMessage message = new MailMessage(from, to);
                    message.Body = Properties.Resources.EmailBody;
                    message.BodyEncoding = System.Text.Encoding.UTF8;
                    message.Subject = Properties.Resources.EmailHeader;
                    message.SubjectEncoding = System.Text.Encoding.UTF8;
                    // The using blocks dispose both the client and the message once Send returns
                    // or throws; a thrown exception then reaches the handlers below.
                    using (smtpClient)
                    using (message)
                        smtpClient.Send(message);
                }
                catch (ArgumentNullException ane)
                {
                    Trace.WriteLine(String.Format("From, To, or message is a null reference. Exception: {0}", ane));
                    MessageBox.Show(String.Format("From, To, or message is a null reference. Exception: {0}", ane));
                }
                catch (FormatException fe)
                {
                    // MailAddress throws this for a malformed From or To; unlike the other
                    // handlers, this one only shows the message and writes no trace.
                    MessageBox.Show(String.Format("From or To is not a valid email address. Exception: {0}", fe));
                }
                catch (ArgumentOutOfRangeException aore)
                {
                    Trace.WriteLine(String.Format("There are no recipients in To, CC, and Bcc. Exception: {0}", aore));
                    MessageBox.Show(String.Format("There are no recipients in To, CC, and Bcc. Exception: {0}", aore));
                }
                catch (InvalidOperationException ioe)
                {
                    Trace.WriteLine(String.Format("This SmtpClient has a SendAsync call in progress. -or- Host is  null reference. -or- Host is equal to the empty string." +
                                   "-or- Port is zero. Exception: {0}", ioe));
                    MessageBox.Show(String.Format("This SmtpClient has a SendAsync call in progress. -or- Host is  null reference. -or- Host is equal to the empty string." +
                                   "-or- Port is zero. Exception: {0}", ioe));
                }
                catch (SmtpFailedRecipientsException sfre)
                {
                    Trace.WriteLine(String.Format("The message could not be delivered to one or more of the recipients in To, CC, or Bcc. Exception: {0}", sfre));
                    MessageBox.Show(String.Format("The message could not be delivered to one or more of the recipients in To, CC, or Bcc. Exception: {0}", sfre));
                }
                catch (SmtpException se)
                {
                    ////Port 25 might be blocked by the user's firewall or by the ISP for their home network.
                    //// http://support.microsoft.com/kb/640138
                    if (se.InnerException != null && se.InnerException.InnerException != null && se.InnerException.InnerException.GetType() == typeof(System.Net.Sockets.SocketException))
                        MessageBox.Show(String.Format(Properties.Resources.PortBlockWarning, se.InnerException.InnerException.Message));
                    else
                    {
                        Trace.WriteLine(String.Format("The connection to the SMTP server failed. -or- Authentication failed. -or- The operation timed out. Exception: {0}", se));
                        MessageBox.Show(String.Format("The connection to the SMTP server failed. -or- Authentication failed. -or- The operation timed out. Exception: {0}", se));
                    }
                }
            }
            else
            {
                Trace.WriteLine(String.Format("TestSMTPDialog.Send - No SMTP Host provided so email not sent")); 
                MessageBox.Show(String.Format("SMTP Server Name, Destination email address, and From email address must not be blank"));
            }
            Trace.WriteLine(String.Format("TestSMTPDialog.Send - end"));  
        }

        /// <summary>
        /// This method gets the domain from the provided serverName.  Used to form the
        /// FromAddress for cases when it is blank.
        /// </summary>
        /// <param name="serverName">string the required server name</param>
        /// <returns>the domain portion of the serverName</returns>
        private string GetDomain(string serverName)
        {
            // Takes everything after the first dot; with no dot IndexOf returns -1 and
            // Substring(0) yields the whole name, so "mailhost" gives "mailhost".
            int index = serverName.IndexOf(".", 0);
            return serverName.Substring(index + 1);
        }
    }
}
