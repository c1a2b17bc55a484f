/*
 * Converts objects to and from XML strings with XmlSerializer: writing is a generic extension
 * method, while reading is fixed to Email.
 */
using System.Xml.Serialization;
using System.IO;


namespace Alveren.Email
{
    public static class Emails
    {
        /// <summary>
        /// Serializes a class to a string.
        /// </summary>
        public static string ToXML<T>(this T toSerialize)
        {
            // The serializer is built for the static type T, not for the runtime type of the
            // object.
            XmlSerializer xmlSerializer = new XmlSerializer(typeof(T));
            StringWriter textWriter = new StringWriter();
            xmlSerializer.Serialize(textWriter, toSerialize);

            return textWriter.ToString();
        }

        public static Email FromXML(string xml)
        {
            StringReader read = new StringReader(xml);
            // Deserialize throws InvalidOperationException when xml is not a well-formed
            // serialized Email.
            XmlSerializer serializer = new XmlSerializer(typeof(Email));

            return (Email)serializer.Deserialize(read);
        }

    }
}
