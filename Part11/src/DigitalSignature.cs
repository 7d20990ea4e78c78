/*
 * Signs and verifies files with an HMAC-SHA256 stamp computed from a constant key, and offers RC2
 * encryption with a constant key and IV. XML files carry the stamp, the saving user's ID and the
 * save time as attributes on the root element. Text files carry them as three header lines, in the
 * order hash, user, time. Saving hashes the content without the hash itself, and checking removes
 * the hash, re-serialises the rest the same way and compares. When Part11Plugin.m_enabled is
 * false, every signing and checking step is skipped: files are read and written plainly, and
 * CheckFile accepts any existing file.
 */
using System;
using System.IO;
using System.Security;
using System.Collections.Generic;
using System.Text;
using System.Security.Cryptography;
using System.Xml;
using FactoryProduct.FenleLinData;

namespace Part11
{
    public class DigitalSignature
    {
        /// <summary>
        /// HMAC key used by both CreateHash overloads, taken as ASCII bytes.
        /// </summary>
        private const string m_key = "HMAC_KEY_PLACEHOLDER";
        /// <summary>
        /// Key and IV for the RC2 methods, taken as ASCII bytes; RC2's 64-bit block needs the IV to
        /// be 8 characters long.
        /// </summary>
        private const string m_secretkey = "RC2-KEY";
        private const string m_iv = "pa rt 11";
        /// <summary>
        /// Namespace and qualified names of the root attributes used for XML signatures; the user
        /// and time names also serve as the header prefixes that SaveTextFile looks for.
        /// </summary>
        private const string m_namespaceURI = "urn:draleno-masterplex";
        private const string m_hash = "draleno:hash";
        private const string m_user = "draleno:user";
        private const string m_time = "draleno:time";

        /// <summary>
        /// With the plugin on, the file must pass CheckFile before it is parsed into the caller's
        /// document. Any failure, a parse error included, returns false rather than throwing, and
        /// the loaded document keeps its signature attributes.
        /// </summary>
        public static bool OpenXMLFile(string filename, XmlDocument xmldoc)
        {
            if (Part11Plugin.m_enabled)
            {
                if (!CheckFile(filename))
                    return false;
            }

            try
            {
                // A null resolver stops the load from fetching any external DTD or entity.
                xmldoc.XmlResolver = null;
                xmldoc.Load(filename);
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Writes the caller's document to the file, signing it first when the plugin is on. The
        /// document itself is changed: after the call its root carries the new user, time and hash
        /// attributes. Any exception returns false.
        /// </summary>
        public static bool SaveXMLFile(string filename, XmlDocument xmldoc)
        {
            try
            {
                using (FileStream fs = new FileStream(filename, FileMode.Create, FileAccess.Write))
                {
                    if (Part11Plugin.m_enabled)
                    {
                        using (MemoryStream ms = new MemoryStream())
                        {
                            XmlNode xmlnode = xmldoc.DocumentElement;
                            // Remove the draleno:hash
                            XmlAttribute xa = xmlnode.Attributes[m_hash];
                            // The old hash must be gone before hashing, because CheckXMLHash also
                            // removes it before recomputing; left in, the two serialisations would
                            // differ.
                            if (xa != null)
                                xmlnode.Attributes.Remove(xa);
                            // Add or modify the draleno:user
                            xa = xmlnode.Attributes[m_user];
                            if (xa == null)
                            {
                                xa = xmldoc.CreateAttribute(m_user, m_namespaceURI);
                                xmlnode.Attributes.Append(xa);
                            }
                            xa.InnerText = UserLogin.Instance.CurrentUser.UserID;
                            // Add or modify the draleno:time
                            xa = xmlnode.Attributes[m_time];
                            if (xa == null)
                            {
                                xa = xmldoc.CreateAttribute(m_time, m_namespaceURI);
                                xmlnode.Attributes.Append(xa);
                            }
                            xa.InnerText = DateTime.Now.ToString();
                            // Get the hash
                            xmldoc.Save(ms);
                            // The hash covers the document serialised with user and time set but
                            // no hash; CreateHash rewinds the memory stream, which Save leaves at
                            // its end.
                            string filehash = CreateHash(ms);
                            // Add the hash
                            xa = xmldoc.CreateAttribute(m_hash, m_namespaceURI);
                            // Appending puts the hash last among the root's attributes, so
                            // removing it during the check restores the exact attribute order that
                            // was hashed.
                            xmlnode.Attributes.Append(xa);
                            xa.InnerText = filehash;
                        }
                    }
                    // This save writes the same content plus the hash attribute.
                    xmldoc.Save(fs);
                    fs.Flush();
                }
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Fills the caller's list, clearing it first, with the file's lines. With the plugin on,
        /// the file must pass CheckFile and the three header lines are dropped; a file shorter than
        /// three lines makes RemoveRange throw, which returns false.
        /// </summary>
        public static bool OpenTextFile(string sourcefile, List<string> strlist)
        {
            if (Part11Plugin.m_enabled)
            {
                if (!CheckFile(sourcefile))
                    return false;
            }

            strlist.Clear();
            try
            {
                using (StreamReader sr = new StreamReader(sourcefile))
                {
                    while (sr.Peek() >= 0)
                        strlist.Add(sr.ReadLine());

                    if (Part11Plugin.m_enabled)
                        strlist.RemoveRange(0, 3);
                }
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Signs an existing text file in place; with the plugin off it does nothing and returns
        /// true. An earlier header, recognised by the user and time prefixes on the second and
        /// third lines, is stripped so that re-signing does not stack headers. The user and time
        /// lines are written and the file's bytes hashed; then the hash goes on top and the file is
        /// rewritten, giving hash, user, time, content.
        /// </summary>
        public static bool SaveTextFile(string sourcefile)
        {
            if (!Part11Plugin.m_enabled)
                return true;
            try
            {
                List<string> lstr = new List<string>(File.ReadAllLines(sourcefile));
                if (lstr.Count >= 3 && lstr[1].StartsWith(m_user) && lstr[2].StartsWith(m_time))
                    lstr.RemoveRange(0, 3);

                string strUser = "draleno:user=" + UserLogin.Instance.CurrentUser.UserID;
                string strTime = "draleno:time=" + DateTime.Now.ToString();
                // Inserting time and then user at index 0 leaves user first and time second.
                lstr.Insert(0, strTime);
                lstr.Insert(0, strUser);
                File.WriteAllLines(sourcefile, lstr.ToArray());

                string filehash = string.Empty;
                // Hashing the file as WriteAllLines wrote it, rather than the list, fixes the
                // exact encoding and line endings that CheckTXTHash reproduces with the same call.
                using (FileStream fs = new FileStream(sourcefile, FileMode.Open, FileAccess.Read))
                {
                    filehash = CreateHash(fs);
                }
                lstr.Insert(0, filehash);
                File.WriteAllLines(sourcefile, lstr.ToArray());
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }
        
        /// <summary>
        /// Returns false for a missing file, and true for any existing file when the plugin is off.
        /// Otherwise a file that parses as XML is judged by its root hash attribute, and one that
        /// does not parse is judged as text with the hash on its first line.
        /// </summary>
        public static bool CheckFile(string sourceFile)
        {
            if (!File.Exists(sourceFile))
                return false;
            if (!Part11Plugin.m_enabled)
                return true;

            XmlDocument xmldoc = new XmlDocument();
            xmldoc.XmlResolver = null;
            try
            {
                xmldoc.Load(sourceFile);
                return CheckXMLHash(sourceFile);
            }
            catch (System.Exception e)
            {
                return CheckTXTHash(sourceFile);
            }
            finally
            {
                xmldoc = null;
            }
        }

        /// <summary>
        /// HMAC-SHA256 over the whole stream from position 0, wherever the caller left it, so the
        /// stream must be seekable. The 32-byte result goes through ByteArrayToString and is
        /// upper-cased, and any exception returns an empty string.
        /// </summary>
        public static string CreateHash(Stream source)
        {
            try
            {
                ASCIIEncoding ae = new ASCIIEncoding();
                byte[] key = ae.GetBytes(m_key);
                HMACSHA256 hmac = new HMACSHA256(key);

                source.Position = 0;
                byte[] _hash = hmac.ComputeHash(source);
                return FenleLinUtilsStatic.ByteArrayToString(_hash).ToUpper();
            }
            catch (System.Exception e)
            {
            }

            return string.Empty;
        }

        /// <summary>
        /// The same keyed hash over the ASCII bytes of a string; this overload does not catch
        /// exceptions, and non-ASCII characters are encoded as '?' before hashing.
        /// </summary>
        public static string CreateHash(string sourceString)
        {
            ASCIIEncoding ae = new ASCIIEncoding();
            byte[] key = ae.GetBytes(m_key);
            HMACSHA256 hmac = new HMACSHA256(key);
            byte[] data = ae.GetBytes(sourceString);

            byte[] _hash = hmac.ComputeHash(data);
            return FenleLinUtilsStatic.ByteArrayToString(_hash).ToUpper();
        }

        /// <summary>
        /// Encrypts with RC2 using the constant key and IV and the provider's default CBC mode and
        /// PKCS7 padding, so the output length is the next multiple of 8 above the input length: 10
        /// bytes become 16, and 16 become 24. Any exception returns null.
        /// </summary>
        public static byte[] EncryptDES(byte[] Data)
        {
            try
            {
                ASCIIEncoding ae = new ASCIIEncoding();
                byte[] key = ae.GetBytes(m_secretkey);
                byte[] iv = ae.GetBytes(m_iv);

                MemoryStream memStream = new MemoryStream();

                ICryptoTransform cryptor = new RC2CryptoServiceProvider().CreateEncryptor(key, iv);
                CryptoStream encStream = new CryptoStream(memStream, cryptor, CryptoStreamMode.Write);

                encStream.Write(Data, 0, Data.Length);
                // FlushFinalBlock writes the padded last block, without which the output would
                // lack its final bytes.
                encStream.FlushFinalBlock();

                encStream.Close();
                memStream.Close();

                // ToArray still returns the bytes after the MemoryStream is closed.
                return memStream.ToArray();
            }
            catch (System.Exception e)
            {
            }

            return null;
        }

        /// <summary>
        /// Reverses EncryptDES. The plaintext is never longer than the ciphertext, so a buffer of
        /// the input length is enough. Reading stops when the buffer is full or the stream ends,
        /// and the buffer is cut to the bytes read: 16 bytes in, 10 out. A wrong key or bad padding
        /// throws, which returns null.
        /// </summary>
        public static byte[] DecryptDES(byte[] Data)
        {
            try
            {
                ASCIIEncoding ae = new ASCIIEncoding();
                byte[] key = ae.GetBytes(m_secretkey);
                byte[] iv = ae.GetBytes(m_iv);

                MemoryStream memStream = new MemoryStream(Data);

                ICryptoTransform cryptor = new RC2CryptoServiceProvider().CreateDecryptor(key, iv);
                CryptoStream decStream = new CryptoStream(memStream, cryptor, CryptoStreamMode.Read);

                byte[] bytesDecrypted = new byte[Data.Length];
                int total = 0, read;
                while (total < bytesDecrypted.Length && (read = decStream.Read(bytesDecrypted, total, bytesDecrypted.Length - total)) > 0)
                    total += read;
                Array.Resize(ref bytesDecrypted, total);
                decStream.Close();
                memStream.Close();

                return bytesDecrypted;
            }
            catch (System.Exception e)
            {
            }

            return null;
        }

        /// <summary>
        /// Loads a fresh copy, reads and removes the root hash attribute, re-serialises the rest
        /// and compares it with a new hash. A root without that attribute throws on the lookup and
        /// returns false, so an unsigned XML file fails.
        /// </summary>
        private static bool CheckXMLHash(string fName)
        {
            try
            {
                XmlDocument xmldoc = new XmlDocument();
                xmldoc.XmlResolver = null;
                xmldoc.Load(fName);
                XmlNode xmlnode = xmldoc.DocumentElement;
                if (xmlnode == null)
                    return false;

                // Read the Hash
                string filehash = xmlnode.Attributes[m_hash].InnerText;
                // Remove the Hash
                xmlnode.Attributes.Remove(xmlnode.Attributes[m_hash]);
                string hash = "";
                using (MemoryStream ms = new MemoryStream())
                {
                    xmldoc.Save(ms);
                    hash = CreateHash(ms);
                }
                return (filehash == hash ? true : false);
            }
            catch (System.Exception e)
            {
                return false;
            }
        }

        /// <summary>
        /// Takes the first line as the stored hash, writes the remaining lines to a temporary file
        /// with WriteAllLines as SaveTextFile did, and hashes that file. An empty file throws on
        /// lstr[0] and returns false. The temporary file has the same fixed name under the temp
        /// path each time and is deleted in finally.
        /// </summary>
        private static bool CheckTXTHash(string fName)
        {
            string tempFile = System.IO.Path.GetTempPath() + "tempTXT.txt";
            try
            {
                List<string> lstr = new List<string>();
                // FileShare.ReadWrite lets the check read a file that another process still has
                // open for writing.
                using (FileStream fs = new FileStream(fName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    using (StreamReader sr = new StreamReader(fs))
                    {
                        while (sr.Peek() >= 0)
                            lstr.Add(sr.ReadLine());
                    }
                }
                string filehash = lstr[0];
                lstr.RemoveAt(0);
                File.WriteAllLines(tempFile, lstr.ToArray());

                string newHash = "";
                using (FileStream fs1 = new FileStream(tempFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    newHash = CreateHash(fs1);
                }
                return (filehash == newHash ? true : false);
            }
            catch (System.Exception e)
            {
                return false;
            }
            finally
            {
                if (File.Exists(tempFile))
                    File.Delete(tempFile);
            }
        }
    }
}
