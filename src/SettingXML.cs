/*
 * Keeps mail account settings in memory and saves them to, or reads them from, an XML file whose
 * root element is "setting". The password goes through EncryptDecrypt on save and on load.
 * Assigning filename calls load at once, and save also writes to that path, so filename must be
 * set before either method is used. The two flags are stored as "1"/"0" strings, so they can be
 * written to and read from the XML text as they are, and the bool properties convert them.
 */
using System;
using System.Xml;
using System.IO;

namespace MobileMailService3
{
    public class SettingXML
    {
        private string _pop3Address;
        private string _smtpAddress = "";
        private string _id;
        private string _password;
        private string _signiture;
        private string _myMobileAddress = "";
        private string _filename;
        /// <summary>
        /// Flags are kept as "1" or "0" text; the default "0" reads as false until a value is set
        /// or loaded.
        /// </summary>
        private string _usePop3 = "0";
        private string _useReset = "0";

        public SettingXML()
        {
        }


        public string pop3Address
        {
            set { _pop3Address = value; }
            get { return _pop3Address; }
        }

        public string smtpAddress
        {
            set { _smtpAddress = value; }
            get { return _smtpAddress; }
        }

        public string id
        {
            set { _id = value; }
            get { return _id; }
        }

        public string password
        {
            set { _password = value; }
            get { return _password; }
        }

        public string myMobileAddress
        {
            set { _myMobileAddress = value; }
            get { return _myMobileAddress; }
        }

        public string signiture
        {
            set { _signiture = value; }
            get { return _signiture; }
        }

        public bool usePop3
        {
            set
            {
                if (value == true) { _usePop3 = "1"; }
                else {_usePop3 = "0";}
            }
            get
            {
                // Only the exact text "1" gives true; any other loaded text, such as "true" or "",
                // reads as false.
                return (_usePop3.CompareTo("1")==0) ? true : false;
            }
        }
        public bool useReset
        {
            set
            {
                if (value == true) { _useReset = "1"; }
                else { _useReset = "0";}
            }
            get
            {
                return (_useReset.CompareTo("1") == 0) ? true : false;
            }
        }

        public string filename
        {
            // Setting the path triggers load and ignores its result, so a missing or unreadable
            // file leaves the current values in place. There is no getter.
            set { _filename = value; this.load(); }

        }

        public void save()
        {
            EncryptDecrypt ed = new EncryptDecrypt();
            XmlDocument doc = new XmlDocument();
            // The declaration names Shift_JIS as the encoding of the saved document.
            XmlDeclaration xd = doc.CreateXmlDeclaration("1.0", "Shift_JIS", null);
            doc.AppendChild(xd);
            XmlElement el = doc.CreateElement("setting");

            XmlElement eid = doc.CreateElement("id");
            eid.InnerText = this._id;
            el.AppendChild(eid);

            XmlElement ep = doc.CreateElement("password");
            // Only the password is stored encrypted, and load reverses it with getDecrypt, so the
            // two calls must stay matched.
            ep.InnerText = ed.getEncrypt(this._password);
            el.AppendChild(ep);


            XmlElement es = doc.CreateElement("SmtpServer");
            es.InnerText = this._smtpAddress;
            el.AppendChild(es);

            XmlElement ep3 = doc.CreateElement("Pop3Server");
            ep3.InnerText = this._pop3Address;
            el.AppendChild(ep3);

            XmlElement efr = doc.CreateElement("MyMobileAddress");
            efr.InnerText = this._myMobileAddress;
            el.AppendChild(efr);

            XmlElement es1 = doc.CreateElement("Signiture");
            es1.InnerText = this._signiture;
            el.AppendChild(es1);

            XmlElement es2 = doc.CreateElement("usePop3");
            es2.InnerText = this._usePop3;
            el.AppendChild(es2);

            XmlElement es3 = doc.CreateElement("useReset");
            es3.InnerText = this._useReset;
            el.AppendChild(es3);

            // The root is attached only after all its children are built; Save then overwrites any
            // existing file at _filename.
            doc.AppendChild(el);
            doc.Save(this._filename);
        }

        public bool load()
        {
            EncryptDecrypt ed = new EncryptDecrypt();
            System.IO.FileInfo fi = new System.IO.FileInfo(_filename);

            // A missing file returns false without touching any field.
            if (fi.Exists)
            {
                try {
                    XmlDocument doc = new XmlDocument();
                    // With no resolver, external resources named in the file are not fetched while
                    // loading.
                    doc.XmlResolver = null;
                    doc.Load(_filename);
                    XmlNodeList nodeList = doc.GetElementsByTagName("setting");
                    // Only the first "setting" element is read. A missing element gives null here,
                    // and the later InnerText access throws into the catch.
                    XmlElement settingEl = (XmlElement)nodeList[0];
                    XmlElement id = (XmlElement)settingEl.GetElementsByTagName("id")[0];
                    XmlElement password = (XmlElement)settingEl.GetElementsByTagName("password")[0];
                    XmlElement SmtpServer = (XmlElement)settingEl.GetElementsByTagName("SmtpServer")[0];
                    XmlElement Pop3Server = (XmlElement)settingEl.GetElementsByTagName("Pop3Server")[0];
                    XmlElement MyMobileAddress = (XmlElement)settingEl.GetElementsByTagName("MyMobileAddress")[0];
                    XmlElement Signiture = (XmlElement)settingEl.GetElementsByTagName("Signiture")[0];
                    XmlElement usePop3 = (XmlElement)settingEl.GetElementsByTagName("usePop3")[0];
                    XmlElement useReset = (XmlElement)settingEl.GetElementsByTagName("useReset")[0];

                    // Fields are assigned one by one, so an exception partway, for example from
                    // getDecrypt, leaves the earlier fields already changed.
                    this._id = id.InnerText;
                    this._password = ed.getDecrypt(password.InnerText);
                    this._smtpAddress = SmtpServer.InnerText;
                    this._pop3Address = Pop3Server.InnerText;
                    this._myMobileAddress = MyMobileAddress.InnerText;
                    this._signiture = Signiture.InnerText;
                    // Flag text is copied unchecked, and the getters then treat anything but "1"
                    // as false.
                    this._usePop3 = usePop3.InnerText;
                    this._useReset = useReset.InnerText;
                    return true;

                } catch (Exception) {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }
    }
}
