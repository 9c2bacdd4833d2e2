/*
 * Runs xUnit tests against IBcgComUtilities the way a COM client calls it: every call returns a
 * bool and puts its value and error message in out parameters. xUnit builds a new class instance
 * for each test, so each test gets its own temporary folder, which Dispose deletes. The tests sign
 * the sample sequence, check signatures and key indexes, and read the three attributes. They also
 * check that failures return false, an empty value or key index 0, and a message naming the cause.
 */
using System;
using System.IO;
using Xunit;

namespace torneTec.RealTimeTesting.Utilities.BcgComUtilities.Tests
{
    /// <summary>
    /// Calls the library as a COM client does, on bcg files written to a temporary folder.
    /// </summary>
    public class BcgComUtilitiesTests : IDisposable
    {
        /// <summary>
        /// The sample has no Signature element, so it starts unsigned. The test on changed files
        /// replaces the Step text "init()" after signing.
        /// </summary>
        private const string Sequence =
            "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n" +
            "<Bcg PythonVersion=\"3.8.10\">\n" +
            "  <RttSequence Name=\"Brake check\" RttVersion=\"5.1.0\">\n" +
            "    <Step Name=\"Init\">init()</Step>\n" +
            "  </RttSequence>\n" +
            "</Bcg>\n";

        /// <summary>
        /// The "bcg" prefix only names the new uniquely named folder; FullName gives the absolute
        /// path the other paths are combined with.
        /// </summary>
        private readonly string folder = Directory.CreateTempSubdirectory("bcg").FullName;
        private readonly IBcgComUtilities utilities = new BcgComUtilities();

        /// <summary>
        /// Removes the temporary folder
        /// </summary>
        public void Dispose()
        {
            // The recursive flag is needed because the folder still holds test.bcg when the test
            // ends.
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// Every call writes the same test.bcg and overwrites it, so a test can keep its first
        /// fileName and ignore what later calls return.
        /// </summary>
        private string WriteFile(string content)
        {
            string fileName = Path.Combine(folder, "test.bcg");
            File.WriteAllText(fileName, content);
            return fileName;
        }

        [Fact]
        public void CheckSignatureGivesTheKeyIndex()
        {
            string fileName = WriteFile(Sequence);
            // The error text is passed as the assertion message, so a failed sign shows its
            // reason.
            Assert.True(utilities.SignFile(fileName, 2, out string signError), signError);

            Assert.True(utilities.CheckSignature(fileName, out int key, out string error), error);
            Assert.Equal(2, key);
            Assert.Equal(String.Empty, error);
        }

        [Fact]
        public void SignFileReplacesTheSignature()
        {
            string fileName = WriteFile(Sequence);

            Assert.True(utilities.SignFile(fileName, 2, out string error), error);
            Assert.Equal(String.Empty, error);
            Assert.True(utilities.SignFile(fileName, 0, out error), error);
            string content = File.ReadAllText(fileName);
            Assert.Contains("<Signature KeyIndex=\"0\">", content);
            // Splitting on "<Signature " gives exactly 2 pieces when the text holds one such tag,
            // so the second sign replaced the signature instead of adding one.
            Assert.Equal(2, content.Split("<Signature ").Length);
            Assert.True(utilities.CheckSignature(fileName, out int key, out error), error);
            Assert.Equal(0, key);
        }

        [Fact]
        public void GetPythonVersionReadsTheRootAttribute()
        {
            Assert.True(utilities.GetPythonVersion(WriteFile(Sequence), out string pythonVersion, out string error), error);
            Assert.Equal("3.8.10", pythonVersion);
            Assert.Equal(String.Empty, error);
        }

        [Fact]
        public void GetRttVersionReadsTheSequence()
        {
            Assert.True(utilities.GetRttVersion(WriteFile(Sequence), out string rttVersion, out string error), error);
            Assert.Equal("5.1.0", rttVersion);
        }

        [Fact]
        public void GetSequenceNameReadsTheSequence()
        {
            Assert.True(utilities.GetSequenceName(WriteFile(Sequence), out string sequenceName, out string error), error);
            Assert.Equal("Brake check", sequenceName);
        }

        [Fact]
        public void CheckSignatureFailsOnAChangedOrUnsignedFile()
        {
            string fileName = WriteFile(Sequence);
            Assert.False(utilities.CheckSignature(fileName, out int key, out string error));
            // A failed check reports key index 0.
            Assert.Equal(0, key);
            Assert.Contains("not signed", error);

            Assert.True(utilities.SignFile(fileName, 1, out error), error);
            // The file is edited as text after signing, so the stored hash no longer matches the
            // content.
            File.WriteAllText(fileName, File.ReadAllText(fileName).Replace("init()", "skip()"));
            Assert.False(utilities.CheckSignature(fileName, out key, out error));
            Assert.Equal(0, key);
            Assert.Contains("does not match", error);
        }

        [Fact]
        public void SignFileWithAnUnknownKeyIndexFailsAndLeavesTheFile()
        {
            string fileName = WriteFile(Sequence);

            // The error names the rejected index, here 99.
            Assert.False(utilities.SignFile(fileName, 99, out string error));
            Assert.Contains("99", error);
            Assert.False(utilities.SignFile(fileName, -1, out error));
            // The file still equals the sample, so neither failed sign wrote to it.
            Assert.Equal(Sequence, File.ReadAllText(fileName));
        }

        [Fact]
        public void EveryCallFailsOnAMissingFile()
        {
            string fileName = Path.Combine(folder, "missing.bcg");

            Assert.False(utilities.CheckSignature(fileName, out int key, out string error));
            Assert.Equal(0, key);
            Assert.Contains("missing.bcg", error);
            Assert.False(utilities.SignFile(fileName, 1, out error));
            Assert.Contains("missing.bcg", error);
            Assert.False(utilities.GetPythonVersion(fileName, out string value, out error));
            Assert.Equal(String.Empty, value);
            Assert.Contains("missing.bcg", error);
            Assert.False(utilities.GetRttVersion(fileName, out value, out error));
            Assert.Equal(String.Empty, value);
            Assert.Contains("missing.bcg", error);
            Assert.False(utilities.GetSequenceName(fileName, out value, out error));
            Assert.Equal(String.Empty, value);
            Assert.Contains("missing.bcg", error);
            // No call creates the missing file.
            Assert.False(File.Exists(fileName));
        }

        [Fact]
        public void BadFilesFailWithAMessage()
        {
            // This file has no RttSequence element, so both sequence reads fail.
            string fileName = WriteFile("<Bcg PythonVersion=\"3.8.10\"><Step Name=\"Init\" /></Bcg>");
            Assert.False(utilities.GetRttVersion(fileName, out string value, out string error));
            Assert.Equal(String.Empty, value);
            Assert.Contains("RttSequence", error);
            Assert.False(utilities.GetSequenceName(fileName, out value, out error));
            Assert.Equal(String.Empty, value);
            Assert.Contains("RttSequence", error);

            // The root has no PythonVersion attribute and the sequence has no RttVersion
            // attribute.
            WriteFile("<Bcg><RttSequence Name=\"Brake check\" /></Bcg>");
            Assert.False(utilities.GetPythonVersion(fileName, out value, out error));
            Assert.Contains("PythonVersion", error);
            Assert.False(utilities.GetRttVersion(fileName, out value, out error));
            Assert.Contains("RttVersion", error);

            // For text that is not XML, the test only requires some non-empty message.
            WriteFile("not xml");
            Assert.False(utilities.GetPythonVersion(fileName, out value, out error));
            Assert.NotEqual(String.Empty, error);
        }
    }
}
