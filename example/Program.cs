using System;

namespace torneTec.RealTimeTesting.Utilities.BcgComUtilities.Example
{
    /// <summary>
    /// Plays a COM client's part: signs a bcg file when a key index is given, then checks and
    /// reads it through IBcgComUtilities.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Arguments: the path of a bcg file, then an optional key index to sign it with.
        /// </summary>
        public static int Main(string[] args)
        {
            if (args.Length < 1 || args.Length > 2)
            {
                Console.Error.WriteLine("usage: PATH [KEYINDEX]");
                return 2;
            }
            string bcgFileName = args[0];
            IBcgComUtilities utilities = new BcgComUtilities();
            string errorMessage;
            bool result;

            if (args.Length == 2)
            {
                result = utilities.SignFile(bcgFileName, Int32.Parse(args[1]), out errorMessage);
                Console.WriteLine("SignFile: {0}, error: {1}", result, errorMessage);
            }

            result = utilities.CheckSignature(bcgFileName, out int keyIndex, out errorMessage);
            Console.WriteLine("CheckSignature: {0}, key index: {1}, error: {2}", result, keyIndex, errorMessage);
            result = utilities.GetPythonVersion(bcgFileName, out string pythonVersion, out errorMessage);
            Console.WriteLine("GetPythonVersion: {0}, value: {1}, error: {2}", result, pythonVersion, errorMessage);
            result = utilities.GetRttVersion(bcgFileName, out string rttVersion, out errorMessage);
            Console.WriteLine("GetRttVersion: {0}, value: {1}, error: {2}", result, rttVersion, errorMessage);
            result = utilities.GetSequenceName(bcgFileName, out string sequenceName, out errorMessage);
            Console.WriteLine("GetSequenceName: {0}, value: {1}, error: {2}", result, sequenceName, errorMessage);
            return 0;
        }
    }
}
