/*
 * Holds one address-book entry, a name and an address, and writes it to an XML file as a person
 * element stamped with the save time. Assigning filename stores the path and immediately calls
 * load, which only reports whether that file exists. Both save and load use the stored path, so a
 * path must be assigned before either is called.
 */
using System;
using System.Xml;
using System.IO;

namespace MobileMailService3
{
    public class AddressXML
    {
        //住所帳
        public AddressXML()
        {
        }
        private string _filename;
        public string name
        {
            get { return _name; }
            set { _name = value; }
        }
        public string address
        {
            get { return _address; }
            set { _address = value; }
        }
        public string filename
        {
            set
            {
                _filename = value;
                this.load();
            }
        }
        public void save()
        {
            XmlDocument doc = new XmlDocument();
            // XmlDocument.Save writes the file in the encoding named by this declaration, so the
            // output is Shift_JIS.
            XmlDeclaration xd = doc.CreateXmlDeclaration("1.0", "Shift_JIS", null);
            doc.AppendChild(xd);
            XmlElement elem = doc.CreateElement("address");
            XmlElement person = doc.CreateElement("person");
            person.SetAttribute("name", name);
            person.SetAttribute("address", address);
            // Uses the current culture's default date format, so the text varies by machine
            // locale.
            person.SetAttribute("lastUse", System.DateTime.Now.ToString());
            doc.AppendChild(person);
            doc.Save(_filename);
        }
        public bool load()
        {
            FileInfo fileInfo = new FileInfo(_filename);
            // Returns false when nothing exists at the path; reading no content, it gives true
            // otherwise.
            if (fileInfo.Exists)
            {
                try
                {
                    return true;
                }
                catch
                {
                    return false;
                }
            }
            else
                return false;

        }
        private System.DateTime _now;
        private string _name;
        private string _address;


    }
}
