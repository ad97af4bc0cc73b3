/*
 * Converts a string to DES ciphertext written as comma-separated byte values, and converts such a
 * list back, by staging the data in fixed files under a relative tmp folder. getEncrypt writes the
 * text to one file, EncryptFile encrypts it into a second, and the bytes of that file are read
 * back and joined into the list. getDecrypt parses a list into a file, DecryptFile decrypts it
 * into another, and that file is read back as text. Both directions use the same key and IV, so
 * getDecrypt reverses getEncrypt's output. Any exception makes either public method return null,
 * and each finally block deletes its staged files.
 */
using System;
using System.IO;
using System.Text;
using System.Security.Cryptography;
using System.Collections;

namespace MobileMailService3
{
	public class EncryptDecrypt
	{
		public EncryptDecrypt()
		{
		}

        /// <summary>
        /// Example: if the ciphertext bytes were 12 and 200, the result is "12,200,", with a
        /// trailing comma after every value. retstr starts as null, which string concatenation
        /// treats as empty.
        /// </summary>
        public string getEncrypt(string text)
        {
            try
            {
                string outf1 = @"tmp\tmp1.txt", outf2 = @"tmp\tmp2.txt";
                {
                    // 暗号化したいファイルを用意
                    string key;
                    key = "CHANGEME";

                    // StreamWriter writes UTF-8 by default, so a non-ASCII character becomes
                    // several bytes before encryption.
                    StreamWriter fw = new StreamWriter(outf1);
                    fw.Write(text);
                    fw.Close();
                    // 暗号化したいファイルを暗号化
                    EncryptFile(outf1, outf2, key);

                    FileStream fs = new FileStream(outf2, FileMode.Open);
                    ArrayList al = new ArrayList();

                    int p;
                    // ReadByte returns -1 at the end of the stream, which ends the loop. Each byte
                    // is stored as a boxed int from 0 to 255.
                    while ((p = fs.ReadByte()) >= 0)
                    {
                        al.Add(p);
                    }
                    fs.Close();
                    string retstr = null;
                    foreach (int s in al)
                    {
                        retstr = retstr + s.ToString() + ",";
                    }
                    return retstr;
                }
            }
            catch (System.Exception ex)
            {
                return null;
            }
            finally
            {
                // outf1 and outf2 are declared inside the try block and are out of scope here, so
                // the paths are written out again. This cleanup runs whether encryption succeeded
                // or threw.
                if (System.IO.File.Exists(@"tmp\tmp1.txt"))
                {
                    System.IO.File.Delete(@"tmp\tmp1.txt");
                }
                if (System.IO.File.Exists(@"tmp\tmp2.txt"))
                {
                    System.IO.File.Delete(@"tmp\tmp2.txt");
                }

            }

        }


        /// <summary>
        /// Expects the format getEncrypt produces. An item that is not a number, or a value outside
        /// 0–255, makes Convert throw, and the method then returns null.
        /// </summary>
        public string getDecrypt(string text)
        {
            try
            {
                string outf3 = @"tmp\tmp3.txt", outf4 = @"tmp\tmp4.txt";
                {
                    string key;
                    key = "CHANGEME";

                    using (FileStream fs = new FileStream(outf3, FileMode.Create))
                    {
                    string[] strs = text.Split(',');
                    foreach (string s in strs)
                    {
                        // The trailing comma leaves an empty last item after Split. Example:
                        // "12,200," gives "12", "200" and "", and only 12 and 200 are written.
                        if (s != "")
                        {
                            fs.WriteByte(Convert.ToByte(Convert.ToInt32(s)));
                        }
                    }
                    }

                    // The using block above has already closed tmp3, so DecryptFile can open it
                    // for reading.
                    DecryptFile(outf3, outf4, key);

                    StreamReader fr = new StreamReader(outf4);
                    string retstr;
                    retstr = fr.ReadToEnd();
                    fr.Close();
                    return retstr;
                }

            }
            catch (System.Exception ex)
            {
                return null;
            }
            finally
            {
                if (System.IO.File.Exists(@"tmp\tmp3.txt"))
                {
                    System.IO.File.Delete(@"tmp\tmp3.txt");
                }
                if (System.IO.File.Exists(@"tmp\tmp4.txt"))
                {
                    System.IO.File.Delete(@"tmp\tmp4.txt");
                }

            }
        }

        /// <summary>
        /// Reads the whole input into one buffer sized from the file length, then writes it through
        /// a CryptoStream. Key and IV are both the ASCII bytes of sKey, and DES needs 8 bytes for
        /// each. Closing the CryptoStream first writes the final padded block into fsEncrypted
        /// before that stream is closed.
        /// </summary>
        private void EncryptFile(string sInputFilename, string sOutputFilename, string sKey)
        {
            FileStream fsInput = new FileStream(sInputFilename, FileMode.Open, FileAccess.Read);
            FileStream fsEncrypted = new FileStream(sOutputFilename, FileMode.Create, FileAccess.Write);
            DESCryptoServiceProvider DES = new DESCryptoServiceProvider();
            DES.Key = ASCIIEncoding.ASCII.GetBytes(sKey);
            DES.IV = ASCIIEncoding.ASCII.GetBytes(sKey);
            ICryptoTransform desencrypt = DES.CreateEncryptor();
            CryptoStream cryptostream = new CryptoStream(fsEncrypted, desencrypt, CryptoStreamMode.Write);
            byte[] bytearrayinput = new byte[fsInput.Length];
            fsInput.Read(bytearrayinput, 0, bytearrayinput.Length);
            cryptostream.Write(bytearrayinput, 0, bytearrayinput.Length);
            cryptostream.Close();
            fsInput.Close();
            fsEncrypted.Close();
        }

        /// <summary>
        /// Uses the same key and IV derivation as EncryptFile. The decrypted bytes are decoded to a
        /// string by a StreamReader and written out again as text, not as raw bytes. Wrong key or
        /// damaged data normally throws a CryptographicException at the padding check, which
        /// getDecrypt turns into null.
        /// </summary>
        private void DecryptFile(string sInputFilename, string sOutputFilename, string sKey)
        {
            DESCryptoServiceProvider DES = new DESCryptoServiceProvider();
            //A 64 bit key and IV is required for this provider.
            //Set secret key For DES algorithm.
            DES.Key = ASCIIEncoding.ASCII.GetBytes(sKey);
            //Set initialization vector.
            DES.IV = ASCIIEncoding.ASCII.GetBytes(sKey);

            //Create a file stream to read the encrypted file back.
            using (FileStream fsread = new FileStream(sInputFilename, FileMode.Open, FileAccess.Read))
            {
            //Create a DES decryptor from the DES instance.
            ICryptoTransform desdecrypt = DES.CreateDecryptor();
            //Create crypto stream set to read and do a 
            //DES decryption transform on incoming bytes.
            CryptoStream cryptostreamDecr = new CryptoStream(fsread, desdecrypt, CryptoStreamMode.Read);
            using (StreamWriter fsDecrypted = new StreamWriter(sOutputFilename))
            {
            fsDecrypted.Write(new StreamReader(cryptostreamDecr).ReadToEnd());

            fsDecrypted.Flush();
            }
            }
        }

    }

}
