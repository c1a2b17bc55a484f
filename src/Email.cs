/*
 * Holds one email message's subject, body, sender and recipient lists and delivers it over SMTP in
 * a single call. Callers fill the message through a constructor, the property setters and AddTo,
 * AddCC and AddBcc, then call Send. Send copies every field into a MailMessage and hands it to a
 * client built from the SmtpClient host string. Messages become XML through the ToXML extension
 * and are read back through FromXML, both in Emails.
 */
using System;
using System.Collections.Generic;
using System.Net.Mail;
using System.Xml.Serialization;


namespace Alveren.Email
{
    public class Email
    {
        /// <summary>
        /// Leaves every field at its initializer value, so XmlSerializer, which needs a public
        /// parameterless constructor, can create an instance before filling it.
        /// </summary>
        public Email()
        {
        }


        /// <summary>
        /// Starts the To list with exactly one address, while CC and Bcc start empty; further
        /// recipients go through AddTo, AddCC and AddBcc.
        /// </summary>
        public Email(string Subject, string Body, string To, string SenderName, string SenderEmail)
        {
            _subject = Subject;
            _body = Body;
            _to = new List<string>();
            _to.Add(To);
            _cc = new List<string>();
            _bcc = new List<string>();
            _senderName = SenderName;
            _senderEmail = SenderEmail;
        }


        /// <summary>
        /// Defaults to true, so the body is sent as HTML unless this is turned off.
        /// </summary>
        private bool _IsBodyHTML = true;

        public bool IsBodyHTML
        {
            get { return _IsBodyHTML; }
            set { _IsBodyHTML = value; }
        }

        /// <summary>
        /// Only a host name is passed to the client in Send, so port and credentials stay at what
        /// SmtpClient uses when given just a host.
        /// </summary>
        private string _SmtpClient = "mail.mailhost.example";

        public string SmtpClient
        {
            get { return _SmtpClient; }
            set { _SmtpClient = value; }
        }

        private string _subject = "";

        public string Subject
        {
            get { return _subject; }
            set { _subject = value; }
        }

        private string _body = "";

        public string Body
        {
            get { return _body; }
            set { _body = value; }
        }


        /// <summary>
        /// There is no setter, but the list itself is handed out, so callers can also add or remove
        /// addresses through To directly.
        /// </summary>
        private List<string> _to = new List<string>();

        public List<string> To
        {
            get { return _to; }
        }

        public void AddTo(string Email)
        {
            _to.Add(Email);
        }


        private string _senderName = "";

        public string SenderName
        {
            get { return _senderName; }
            set { _senderName = value; }
        }

        private string _senderEmail = "";

        public string SenderEmail
        {
            get { return _senderEmail; }
            set { _senderEmail = value; }
        }

        private List<string> _cc = new List<string>();

        public List<string> CC
        {
            get { return _cc; }
        }

        public void AddCC(string Email)
        {
            _cc.Add(Email);
        }

        private List<string> _bcc = new List<string>();

        public List<string> Bcc
        {
            get { return _bcc; }
        }

        public void AddBcc(string Email)
        {
            _bcc.Add(Email);
        }

        /// <summary>
        /// Set when the instance is created, by either constructor. Send never reads it; only
        /// Equals compares it.
        /// </summary>
        private DateTime _sendDate = DateTime.Now;

        public DateTime SendDate
        {
            get { return _sendDate; }
            set { _sendDate = value; }
        }

        /// <summary>
        /// Neem het email bericht en verstuurd het.
        /// </summary>
        public bool Send()
        {
            // Any exception while building or sending is swallowed and reported only as a false
            // return. This includes a malformed address rejected by MailAddress and an SMTP
            // failure.
            try
            {
                using MailMessage message = new MailMessage();

                message.IsBodyHtml = _IsBodyHTML;

                foreach (string email in _to)
                {
                    // Trim strips surrounding spaces, so an entry with leading or trailing blanks
                    // is still accepted.
                    message.To.Add(email.Trim());
                }

                if (CC != null)
                {
                    foreach (string email in _cc)
                    {
                        message.CC.Add(email.Trim());
                    }
                }

                if (Bcc != null)
                {
                    foreach (string email in _bcc)
                    {
                        message.Bcc.Add(email.Trim());
                    }
                }

                message.Subject = _subject;
                message.Body = _body;
                // From and Sender get the same address and display name. An empty or malformed
                // SenderEmail makes MailAddress throw, which ends in a false return.
                message.From = new MailAddress(_senderEmail, _senderName);
                message.Sender = new MailAddress(_senderEmail, _senderName);

                using System.Net.Mail.SmtpClient client = new System.Net.Mail.SmtpClient(_SmtpClient);
                // The message is sent synchronously; the client and message are disposed when the
                // try block ends.
                client.Send(message);

                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Ignores this instance and returns a new Email parsed from xml by Emails.FromXML.
        /// </summary>
        public Email FromXML(string xml)
        {
            return Emails.FromXML(xml);
        }

        /// <summary>
        /// Two messages count as equal when Body and SendDate match, whatever their subject, sender
        /// or recipients. A null argument throws when its Body is read.
        /// </summary>
        public bool Equals(Email e)
        {
            if (e.Body == _body && e.SendDate == _sendDate)
            {
                return true;
            }
            return false;
        }
    }
}
