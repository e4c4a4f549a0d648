/*
 * Drives the e-mail settings view and the report e-mail dialog through their controls under Mono's
 * WinForms and checks what reaches an SmtpListener. Message boxes and ShowDialog block the test
 * thread in their own message loop. WhenShown and WhenMessageBox must therefore be armed before
 * the click or ShowDialog that opens the form; a WinForms timer then finds the form from inside
 * that loop and drives or closes it. Find locates controls by name anywhere under a parent, and
 * ShowSettings puts an SmtpMailView in a shown window filled from an SmtpMail. Sent mail is
 * checked as raw SMTP text, envelope lines first.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Dalladex.Email;
using Dalladex.Email.Ui.Controllers;
using Dalladex.Email.Ui.Views;
using Dalladex.Tests.Email;
using SyneRa;
using Xunit;

namespace Dalladex.Tests.EmailUi
{
    /// <summary>061's jobs under Mono's WinForms: the mail settings screen and the report e-mail dialog.</summary>
    public class EmailUiJobTests
    {
        /// <summary>Runs the action on the first visible open form that matches, once the modal call that follows shows it.</summary>
        private static void WhenShown(Func<Form, bool> match, Action<Form> action)
        {
            // This is a WinForms timer, which ticks on the thread's message loop, so it fires only
            // while a loop runs, such as the one inside the next modal call.
            var timer = new Timer { Interval = 100 };
            timer.Tick += (sender, e) =>
            {
                // LastOrDefault picks the most recently opened match, e.g. a message box over the
                // settings window; until one is visible the tick does nothing and polling goes on
                // every 100 ms.
                var form = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && match(f));
                if (form == null) return;
                // Disposing before the action stops further ticks, so the action runs once even if
                // it opens another modal form whose loop would keep ticking.
                timer.Dispose();
                action(form);
            };
            timer.Start();
        }

        /// <summary>Closes the next message box and hands on its title and text.</summary>
        private static void WhenMessageBox(Action<string, string> read)
        {
            WhenShown(f => f.GetType().Name == "MessageBoxForm", box =>
            {
                // The form's Text is the title; the message body is read by reflection from the
                // non-public field msgbox_text.
                read(box.Text, (string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box));
                box.Close();
            });
        }

        private static T Find<T>(Control parent, string name) where T : Control
        {
            // Searches all descendants; Single throws when the name matches no control or more
            // than one.
            return (T)parent.Controls.Find(name, true).Single();
        }

        /// <summary>The settings screen in a window, showing the settings given.</summary>
        private static SmtpMailView ShowSettings(Form window, SmtpMail settings)
        {
            var view = new SmtpMailView();
            window.Controls.Add(view);
            window.Show();
            view.InitializeUi(settings);
            return view;
        }

        private static string PressSend(SmtpMailView view)
        {
            string shown = null;
            // Armed before PerformClick, which returns only after the box is closed; by then shown
            // holds "title: text", or is still null if no box appeared.
            WhenMessageBox((title, text) => shown = title + ": " + text);
            Find<Button>(view, "SendTestEmailButton").PerformClick();
            return shown;
        }

        [Fact]
        public void TheSettingsScreenSendsATestMailWithWhatWasTypedAndKeepsWhatWasChosen()
        {
            using (var server = new SmtpListener())
            using (var window = new Form())
            {
                var view = ShowSettings(window, new SmtpMail { HostName = "mail.example.com", FromAddress = "desk@example.com" });
                // The port box shows 25 although these settings give no port.
                Assert.Equal(new[] { "mail.example.com", "25", "desk@example.com" },
                    new[] { "SmtpHostNameText", "SmtpPortText", "SenderAddressText" }.Select(name => Find<TextBox>(view, name).Text));

                // The typed host and port point the test send at the listener.
                Find<TextBox>(view, "SmtpHostNameText").Text = "127.0.0.1";
                Find<TextBox>(view, "SmtpPortText").Text = server.Port.ToString();
                Find<NumericUpDown>(view, "TimeoutNumericUpDown").Value = 5000;
                Find<TextBox>(view, "SenderNameText").Text = "Front Desk";
                Find<TextBox>(view, "ReplyToAddressText").Text = "reception@example.com";
                Find<TextBox>(view, "SendTestAddressText").Text = "ada@example.com";
                Assert.Equal("Success: Email was sent successfully.", PressSend(view));
                var message = server.Next();
                // The envelope line proves the typed test address was the recipient; the From
                // header joins the typed sender name with the sender address from the settings.
                Assert.Contains("RCPT TO:<ada@example.com>", message);
                Assert.Contains("From: \"Front Desk\" <desk@example.com>", message);
                Assert.Contains("Subject: " + Features.Instance().GetProductTitle() + " Test Message", message);

                // What was chosen is read back, and kept when the settings are saved and read again.
                Find<TextBox>(view, "UserNameText").Text = "desk";
                Find<TextBox>(view, "PasswordText").Text = "s3cret";
                // ReadValuesFromUi turns the fields back into an SmtpMail; the password must not
                // appear as typed in the XML, yet ReadXml must recover it.
                var xml = view.ReadValuesFromUi().WriteXml();
                Assert.DoesNotContain("s3cret", xml);
                var saved = new SmtpMail();
                saved.ReadXml(xml);
                // The expected values are boxed ints, so Port and Timeout must also read back as
                // ints for the arrays to compare equal.
                Assert.Equal(new object[] { "127.0.0.1", server.Port, 5000, "desk", "s3cret", "Front Desk", "desk@example.com", "reception@example.com" },
                    new object[] { saved.HostName, saved.Port, saved.Timeout, saved.UserName, saved.Password, saved.FromName, saved.FromAddress, saved.ReplyToAddress });
            }
        }

        [Fact]
        public void TheReportDialogHandsTheChosenRecipientsToTheHostWhoseQueueMailsTheReport()
        {
            using (var server = new SmtpListener())
            {
                // Mail settings from EmailJobTests.Mail for this listener; the attached text is
                // checked later in the sent message.
                var settings = EmailJobTests.Mail(server, "");
                settings.AttachedText = "Name,Badge\r\nAda Lovelace,V-1234";
                var report = new ReportEmail();
                report.ImportSmtpMail(settings);
                var savedAddresses = new[] { "security@example.com", "ada@example.com" };
                report.SetRecipientAddresses(ref savedAddresses);

                var host = new Vb6ReportEmailViewController();
                host.InitializeUi(report);
                ReportEmail chosen = null;
                // SendEmail hands over the ReportEmail built from the dialog, which is kept here
                // to be checked and then sent.
                host.SendEmail += (sender, e) => chosen = e.ReportEmail;
                // Armed before ShowDialog, whose modal loop runs the timer; the accept button
                // closes the dialog with OK.
                WhenShown(f => f is ReportEmailView, dialog =>
                {
                    Find<ComboBox>(dialog, "ToAddressComboBox").SelectedIndex = 1;
                    Find<TextBox>(dialog, "CcAddressTextBox").Text = "host@example.com";
                    Find<TextBox>(dialog, "SubjectText").Text = "Visitors today";
                    dialog.AcceptButton.PerformClick();
                });
                Assert.Equal(DialogResult.OK, host.ShowDialog());
                Assert.Equal(new[] { "ada@example.com", "host@example.com", "Visitors today" }, new[] { chosen.ToAddress, chosen.CcAddress, chosen.Subject });
                // The saved list must pass through the dialog unchanged.
                Assert.Equal(savedAddresses, chosen.GetRecipientAddresses());

                var queue = new Vb6SmtpMailQueue();
                var results = new BlockingCollection<SmtpResultCode>();
                // Results go into a BlockingCollection so the test can wait up to 10000 ms for the
                // asynchronous send to report.
                queue.SendEmailCompleted += (sender, e) => results.Add(e.ResultCode);
                queue.SendEmailAsync(chosen);
                var message = server.Next();
                SmtpResultCode result;
                Assert.True(results.TryTake(out result, 10000));
                Assert.Equal(SmtpResultCode.Success, result);
                Assert.Contains("RCPT TO:<ada@example.com>", message);
                Assert.Contains("Cc: host@example.com", message);
                Assert.Contains("Subject: Visitors today", message);
                // Body and attachment are compared as the base64 of their UTF-8 bytes, the form
                // they take in the raw message.
                Assert.Contains(Convert.ToBase64String(Encoding.UTF8.GetBytes(Features.Instance().GetProductTitle() + " Report (see attachment)")), message);
                Assert.Contains(Convert.ToBase64String(Encoding.UTF8.GetBytes(settings.AttachedText)), message);
            }
        }

        [Fact]
        public void TheReportDialogShowsItsPresetRecipientsAndEachSavedAddressOnceWhenFilledAgain()
        {
            // ToAddress and CcAddress preset on the report must show in the To box and the Cc box.
            var report = new ReportEmail { ToAddress = "ada@example.com", CcAddress = "host@example.com" };
            using (var dialog = new ReportEmailView())
            {
                dialog.InitializeUi(report);
                Assert.Equal(new[] { "ada@example.com", "host@example.com" },
                    new[] { Find<ComboBox>(dialog, "ToAddressComboBox").Text, Find<TextBox>(dialog, "CcAddressTextBox").Text });

                var savedAddresses = new[] { "security@example.com" };
                report.SetRecipientAddresses(ref savedAddresses);
                // Filling the dialog twice from the same report must not list a saved address
                // twice: ReadValuesFromUi gives back exactly the one saved address.
                dialog.InitializeUi(report);
                dialog.InitializeUi(report);
                Assert.Equal(savedAddresses, dialog.ReadValuesFromUi().GetRecipientAddresses());
            }
        }

        [Fact]
        public void DetectingTheMailServerWithoutWindowsDnsReportsItAndKeepsTheHostTyped()
        {
            using (var window = new Form())
            {
                var view = ShowSettings(window, new SmtpMail { HostName = "mail.example.com", FromAddress = "desk@example.com" });
                string shown = null;
                WhenMessageBox((title, text) => shown = title + ": " + text);
                // Detection shows a failure message box and leaves the typed host as it was.
                Find<Button>(view, "DetectSmtpServerButton").PerformClick();
                Assert.Equal("Mail Server Detection Failed: Unable to identify the mail server.", shown);
                Assert.Equal("mail.example.com", Find<TextBox>(view, "SmtpHostNameText").Text);
            }
        }

        [Fact]
        public void NoTestMailGoesWithoutARecipientOrWithAnInvalidSenderOrPort()
        {
            using (var server = new SmtpListener())
            using (var window = new Form())
            {
                var view = ShowSettings(window, new SmtpMail { HostName = "127.0.0.1", Port = server.Port, FromAddress = "desk@example.com" });
                // With no test address the view refuses before sending and says why in a message
                // box.
                Assert.Equal("Invalid Settings: Please enter the recipients email address for the test email.", PressSend(view));

                Find<TextBox>(view, "SendTestAddressText").Text = "ada@example.com";
                Find<TextBox>(view, "SenderAddressText").Text = "desk";
                Find<TextBox>(view, "SmtpPortText").Text = "smtp";
                // No message box handler is armed for this click, so it must return without a
                // modal box; the invalid sender and port show as red labels, and nothing reaches
                // the listener.
                Find<Button>(view, "SendTestEmailButton").PerformClick();
                Assert.False(view.IsInputValid());
                Assert.Equal(new[] { System.Drawing.Color.Red, System.Drawing.Color.Red },
                    new[] { Find<Label>(view, "SenderAddressLabel").ForeColor, Find<Label>(view, "SmtpPortLabel").ForeColor });
                Assert.Empty(server.Messages);
            }
        }
    }
}
