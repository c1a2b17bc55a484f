using System;
using Alveren.Email;


namespace Alveren.Email.Example
{
    /// <summary>
    /// Sends one message to the SMTP host in the first argument (default localhost, port 25), then
    /// writes it as XML and reads it back.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            Email email = new Email("Hello", "<p>Hello from Alveren.Email</p>", "ann@example.com", "Example", "example@example.com");
            email.AddTo("bob@example.com");
            email.AddCC("carol@example.com");
            email.AddBcc("dave@example.com");
            email.SmtpClient = args.Length > 0 ? args[0] : "localhost";

            Console.WriteLine("Sent: " + email.Send());

            string xml = email.ToXML();
            Console.WriteLine(xml);
            Console.WriteLine("Equal after reading back: " + Emails.FromXML(xml).Equals(email));
        }
    }
}
