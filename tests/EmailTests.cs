/*
 * Checks the Email class against a local netDumbster SMTP server on port 25 and checks its XML
 * round trip and equality. Compose builds a shared message whose first To address is padded with
 * spaces, and each test changes its own copy. The send tests read what the server received, while
 * the XML and equality tests need no server.
 */
using System;
using System.Linq;
using Alveren.Email;
using netDumbster.smtp;
using Xunit;


namespace Alveren.Email.Tests
{
    /// <summary>
    /// Send always uses port 25, so every test that touches it stays in this one class, which
    /// xunit runs one test at a time.
    /// </summary>
    public class EmailTests
    {
        private static Email Compose()
        {
            Email email = new Email("Report", "<p>Hello</p>", " to@example.com ", "Sender", "sender@example.com");
            email.AddTo("second@example.com");
            email.AddCC("cc@example.com");
            email.AddBcc("bcc@example.com");
            email.SmtpClient = "localhost";
            return email;
        }

        [Fact]
        public void SendDeliversToTheSmtpServer()
        {
            using (SimpleSmtpServer server = SimpleSmtpServer.Start(25))
            {
                Assert.True(Compose().Send());

                SmtpMessage message = Assert.Single(server.ReceivedEmail);
                Assert.Equal("Report", message.Subject);
                Assert.Contains("<p>Hello</p>", message.MessageParts[0].BodyData);
                Assert.Equal("sender@example.com", message.FromAddress.Address);
                Assert.Contains("\"Sender\" <sender@example.com>", message.Headers["From"]);
                Assert.Equal("to@example.com, second@example.com", message.Headers["To"]);
                Assert.Equal("cc@example.com", message.Headers["Cc"]);
                // Bcc addresses never appear in a header, so this reads them from the server's
                // envelope recipients.
                Assert.Contains("bcc@example.com", message.BccAddresses.Select(a => a.Address));
            }
        }

        [Fact]
        public void SendAnswersFalseOnABadAddressOrNoServer()
        {
            Email email = Compose();
            using (SimpleSmtpServer server = SimpleSmtpServer.Start(25))
            {
                // One bad CC address makes Send return false and deliver nothing, not even to the
                // valid recipients.
                email.AddCC("not an address");
                Assert.False(email.Send());
                Assert.Equal(0, server.ReceivedEmailCount);
            }
            // The server was disposed when the using block ended, so nothing is listening and Send
            // must return false.
            Assert.False(Compose().Send());
        }

        [Fact]
        public void XmlRoundTripKeepsEveryProperty()
        {
            Email email = Compose();
            email.IsBodyHTML = false;
            email.SendDate = new DateTime(2026, 12, 13, 10, 30, 15, 123);

            string xml = email.ToXML();
            Email back = Emails.FromXML(xml);

            Assert.Equal(xml, back.ToXML());
            Assert.False(back.IsBodyHTML);
            Assert.Equal(new[] { " to@example.com ", "second@example.com" }, back.To);
            Assert.Equal(new[] { "cc@example.com" }, back.CC);
            Assert.Equal(new[] { "bcc@example.com" }, back.Bcc);
            Assert.True(back.Equals(email));

            Email blank = new Email();
            Email read = blank.FromXML(xml);
            Assert.NotSame(blank, read);
            Assert.Equal("Report", read.Subject);
            // The instance FromXML returns a new Email and leaves the blank one as it was.
            // SendDate is copied because it is the only value set here.
            Assert.Equal(new Email { SendDate = blank.SendDate }.ToXML(), blank.ToXML());
        }

        [Fact]
        public void FromXmlThrowsOnMalformedOrForeignXml()
        {
            Assert.Throws<InvalidOperationException>(() => Emails.FromXML("<Email><Subject>"));
            Assert.Throws<InvalidOperationException>(() => Emails.FromXML("<Letter />"));
        }

        [Fact]
        public void EqualsComparesBodyAndSendDateOnly()
        {
            Email email = Compose();
            Email other = new Email("Other", email.Body, "else@example.com", "Else", "else@example.com");
            // Subject and recipients still differ, so only Body and SendDate can decide the
            // result.
            other.SendDate = email.SendDate;
            Assert.True(email.Equals(other));

            other.Body = "<p>Bye</p>";
            Assert.False(email.Equals(other));
        }
    }
}
