using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Xml;

namespace torneTec.RealTimeTesting.Utilities.BcgUtilities
{
    /// <summary>
    /// A bcg file: an XML document whose root Bcg element holds the Python version, one
    /// RttSequence and, once signed, a Signature element with the HMAC-SHA256 of the rest.
    /// </summary>
    public class BcgFile
    {
        private const string SequenceElementName = "RttSequence";
        private const string SignatureElementName = "Signature";
        private const string KeyIndexAttributeName = "KeyIndex";
        private const string KeyFileName = "BcgKeys.txt";

        private string bcgFileName;
        private XmlDocument document;

        /// <summary>
        /// CTOR, reads the file at once
        /// </summary>
        /// <param name="fileName">The bcg filename</param>
        public BcgFile(string fileName)
        {
            bcgFileName = fileName;
            document = new XmlDocument();
            document.PreserveWhitespace = true;
            document.Load(fileName);
        }

        /// <summary>
        /// returns the python version as string.
        /// </summary>
        /// <returns>The PythonVersion attribute of the root element</returns>
        public string GetPythonVersion()
        {
            return GetAttribute(document.DocumentElement, "PythonVersion");
        }

        /// <summary>
        /// returns the RTT version of the sequence as string.
        /// </summary>
        /// <returns>The RttVersion attribute of the RttSequence element</returns>
        public string GetRttVersion()
        {
            return GetAttribute(GetSequence(), "RttVersion");
        }

        /// <summary>
        /// Returns the sequence name in the Rtt Sequence
        /// </summary>
        /// <returns>The Name attribute of the RttSequence element</returns>
        public string GetSequenceName()
        {
            return GetAttribute(GetSequence(), "Name");
        }

        /// <summary>
        /// Signs the file with the key of the given index, replacing any signature, and saves it.
        /// </summary>
        /// <param name="keyIndex">The key index to sign the file</param>
        public void SignFile(int keyIndex)
        {
            byte[] key = GetKey(keyIndex);
            XmlElement root = document.DocumentElement;
            XmlElement signature = root[SignatureElementName];
            if (signature != null)
            {
                root.RemoveChild(signature);
            }
            string hash = ComputeHash(key);
            signature = document.CreateElement(SignatureElementName);
            signature.SetAttribute(KeyIndexAttributeName, keyIndex.ToString());
            signature.InnerText = hash;
            root.AppendChild(signature);
            document.Save(bcgFileName);
        }

        /// <summary>
        /// Checks the signature of the file and returns the index of the key that signed it.
        /// </summary>
        /// <returns>The key index</returns>
        public int CheckSignature()
        {
            XmlElement root = document.DocumentElement;
            XmlElement signature = root[SignatureElementName];
            if (signature == null)
            {
                throw new InvalidDataException("The bcg file is not signed.");
            }
            int keyIndex = Int32.Parse(GetAttribute(signature, KeyIndexAttributeName));
            byte[] key = GetKey(keyIndex);
            root.RemoveChild(signature);
            if (ComputeHash(key) != signature.InnerText)
            {
                throw new InvalidDataException("The signature of the bcg file does not match.");
            }
            return keyIndex;
        }

        /// <summary>
        /// Returns the RttSequence element of the root
        /// </summary>
        private XmlElement GetSequence()
        {
            XmlElement sequence = document.DocumentElement[SequenceElementName];
            if (sequence == null)
            {
                throw new InvalidDataException("The bcg file has no " + SequenceElementName + " element.");
            }
            return sequence;
        }

        /// <summary>
        /// Returns the attribute's value, or throws when the element does not have it
        /// </summary>
        private static string GetAttribute(XmlElement element, string attributeName)
        {
            if (!element.HasAttribute(attributeName))
            {
                throw new InvalidDataException("The " + element.Name + " element has no " + attributeName + " attribute.");
            }
            return element.GetAttribute(attributeName);
        }

        /// <summary>
        /// Returns the HMAC-SHA256, as base64, of the document's XML as it stands
        /// </summary>
        private string ComputeHash(byte[] key)
        {
            byte[] hash = HMACSHA256.HashData(key, Encoding.UTF8.GetBytes(document.OuterXml));
            return Convert.ToBase64String(hash);
        }

        /// <summary>
        /// Returns the key of the given index: the line of that 0-based number in the key file
        /// beside this assembly.
        /// </summary>
        private static byte[] GetKey(int keyIndex)
        {
            string folder = Path.GetDirectoryName(typeof(BcgFile).Assembly.Location);
            string[] keys = File.ReadAllLines(Path.Combine(folder, KeyFileName));
            if (keyIndex < 0 || keyIndex >= keys.Length)
            {
                throw new ArgumentOutOfRangeException(nameof(keyIndex), "There is no key with index " + keyIndex + ".");
            }
            return Encoding.UTF8.GetBytes(keys[keyIndex]);
        }
    }
}
