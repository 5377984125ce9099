/*
 * Sends remote command mails through RemoteMailSendVM.SendMail to a netDumbster SMTP server on the
 * loopback address and reads them back with MimeKit. StartServer points the shared
 * Sys.RemoteMailAccount at the server. OpenSendPage clears the shared device and history lists,
 * registers the given devices and ticks them all. Received polls the server until enough mails
 * arrive and parses them. The tests check the subject, addresses and exact body of each mail, and
 * that history items are added only when sending succeeds.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using MimeKit;
using netDumbster.smtp;
using Xunit;

namespace DM2S.Tests
{
    /// <summary>
    /// Remote commands by mail (J11, J12): the type pages' command lines go through
    /// RemoteMailSendVM.SendMail to an SMTP server on 127.0.0.1 and into the history.
    /// </summary>
    public class RemoteMailTests
    {
        /// <summary>
        /// The Japanese device name checks that non-ASCII text reaches the body intact.
        /// </summary>
        private static readonly RemoteDevice DevA = new RemoteDevice("dev-a@example.com", "第一観測所", "A0001", "");
        private static readonly RemoteDevice DevB = new RemoteDevice("dev-b@example.com", "Station-B", "B0002", "");

        /// <summary>Starts a server on a free loopback port and points the mail account at it.</summary>
        private static SimpleSmtpServer StartServer()
        {
            // A random port avoids clashing with any SMTP service already listening on the
            // machine.
            var server = Configuration.Configure().WithAddress(IPAddress.Loopback).WithRandomPort().Build();
            RemoteMailAccount account = Sys.RemoteMailAccount;
            // Init resets the shared account first, so nothing set by another test, such as
            // authentication settings, carries over.
            account.Init();
            account.FromAddress = "dm2s@example.com";
            account.ReplyAddress = "reply@example.com";
            account.ServerName = "127.0.0.1";
            account.Port = server.Configuration.Port;
            // The test server speaks plain SMTP, so both SSL and authentication are turned off.
            account.SslType = SslType.None;
            account.IsUseAuth = false;
            return server;
        }

        /// <summary>The send page opened with the given devices registered and all of them ticked.</summary>
        private static RemoteMailSendVM OpenSendPage(RemoteType type, string detail, string commands, params RemoteDevice[] devices)
        {
            // The device and history lists are shared, so each test starts with only its own
            // devices and an empty history.
            Sys.RemoteDeviceList.Clear();
            foreach (RemoteDevice device in devices)
            {
                Sys.RemoteDeviceList.AddToLast(device);
            }
            Sys.RemoteItemList.Clear();

            // Open takes the type page's detail and command text; DeviceList is filled from the
            // registered devices.
            var vm = new RemoteMailSendVM();
            vm.Open(type, detail, commands);
            foreach (var item in vm.DeviceList)
            {
                item.IsChecked = true;
            }
            return vm;
        }

        /// <summary>The received mails, parsed, once the expected number has arrived.</summary>
        private static MimeMessage[] Received(SimpleSmtpServer server, int count)
        {
            // Waits at most 50 x 100 ms = 5 s, and returns whatever has arrived even if it is
            // fewer than count, so callers assert the length themselves.
            for (int i = 0; i < 50 && server.ReceivedEmailCount < count; i++)
            {
                Thread.Sleep(100);
            }
            // The raw SMTP data is parsed by MimeKit so the headers and body can be compared
            // without caring how they were encoded on the wire.
            return server.ReceivedEmail
                .Select(mail => MimeMessage.Load(new MemoryStream(Encoding.UTF8.GetBytes(mail.Data))))
                .ToArray();
        }

        /// <summary>The body as sent, line ends included.</summary>
        private static string Body(MimeMessage mail)
        {
            using (var stream = new MemoryStream())
            {
                ((TextPart)mail.Body).Content.DecodeTo(stream);
                // DecodeTo undoes the transfer encoding, so CRLFs and Japanese text can be
                // compared as plain strings.
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        [Fact]
        public void Interval_SendsOneMailPerDevice_AndAddsHistory()
        {
            // H006 with base hour 3 yields the commands Rmt.SetInterval=360 (6 h x 60 min) and
            // Rmt.SetBaseHour=3.
            var page = new RemoteTypeIntervalVM { Interval = RemoteInterval.H006, BaseHour = 3 };
            using (var server = StartServer())
            {
                var vm = OpenSendPage(RemoteType.Interval, page.DetailText, page.CommandText, DevA, DevB);
                // An older history item is added first, to show that the new items go on top of it
                // and that it stays.
                Sys.RemoteItemList.AddToTop(new RemoteItem(DateTime.Now, RemoteType.Get, "", "", DevA));

                Assert.Equal("", vm.SendMail());

                MimeMessage[] mails = Received(server, 2);
                Assert.Equal(2, mails.Length);
                foreach (RemoteDevice device in new[] { DevA, DevB })
                {
                    // Mails are picked out by recipient because the order in which the server
                    // receives them is not fixed.
                    MimeMessage mail = mails.Single(m => m.To.Mailboxes.Single().Address == device.MailAddress);
                    Assert.Equal("INT", mail.Subject);
                    Assert.Equal("dm2s@example.com", mail.From.Mailboxes.Single().Address);
                    Assert.Equal("reply@example.com", mail.ReplyTo.Mailboxes.Single().Address);
                    // The body is the serial, the device name and the reply address, each on its
                    // own line, then the command text.
                    Assert.Equal(device.SerialNum + "\r\n" + device.DeviceName + "\r\nreply@example.com\r\n"
                        + "Rmt.SetInterval=360\r\nRmt.SetBaseHour=3\r\n", Body(mail));
                }
            }

            // Two new items, one per device, plus the older one.
            Assert.Equal(3, Sys.RemoteItemList.Count);
            // Each new item goes on top, so DevB's comes before DevA's.
            Assert.Equal(new[] { "B0002", "A0001" }, Sys.RemoteItemList.Take(2).Select(item => item.Device.SerialNum));
            Assert.All(Sys.RemoteItemList.Take(2), item =>
            {
                Assert.Equal(RemoteType.Interval, item.RemoteType);
                Assert.Equal(page.DetailText, item.DetailText);
                Assert.Equal(page.CommandText, item.CommandList);
            });
        }

        [Fact]
        public void Set_CarriesExactlyTheTickedItems()
        {
            // The set page builds its items from the shared Sys.SettingsBasic, so the model is
            // reset and given a known remote interval.
            Sys.SettingsBasic.Init();
            Sys.SettingsBasic.Remote.Interval = RemoteInterval.H012;
            var page = new RemoteTypeSetVM();
            page.CreateList();
            SettingItem first = page.SettingItemList.First();
            // Single also proves there is just one interval item in the list.
            SettingItem interval = page.SettingItemList.Single(item => item.CommandText.StartsWith("Rmt.SetInterval="));
            first.IsUse = true;
            interval.IsUse = true;

            // Only the ticked items appear, each command followed by CRLF; H012 gives 720 (12 h x
            // 60 min). The detail texts are joined with no separator.
            Assert.Equal(first.CommandText + "\r\nRmt.SetInterval=720\r\n", page.CommandText);
            Assert.Equal(first.DetailText + interval.DetailText, page.DetailText);

            using (var server = StartServer())
            {
                var vm = OpenSendPage(RemoteType.Set, page.DetailText, page.CommandText, DevB);
                Assert.Equal("", vm.SendMail());

                MimeMessage mail = Received(server, 1).Single();
                Assert.Equal("SET", mail.Subject);
                // The command text is carried into the body unchanged after the three header
                // lines.
                Assert.Equal("B0002\r\nStation-B\r\nreply@example.com\r\n" + page.CommandText, Body(mail));
            }
        }

        [Fact]
        public void SendMail_Errors_AddNoHistory()
        {
            // A ticked device without a mail address is refused before anything is sent.
            using (var server = StartServer())
            {
                // DevA has a valid address, but the device with no address stops the whole send,
                // so neither device gets a mail.
                var vm = OpenSendPage(RemoteType.Get, "", "", DevA, new RemoteDevice("", "NoMail", "C0003", ""));
                Assert.NotEqual("", vm.SendMail());
                // Gives any mail that might have been sent time to arrive before the count is
                // checked.
                Thread.Sleep(300);
                Assert.Equal(0, server.ReceivedEmailCount);
                Assert.Empty(Sys.RemoteItemList);
            }

            // The server has stopped: the connection fails.
            var vm2 = OpenSendPage(RemoteType.Log, "", "", DevA);
            Assert.NotEqual("", vm2.SendMail());
            Assert.Empty(Sys.RemoteItemList);
        }
    }
}
