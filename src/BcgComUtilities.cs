using System;
using System.Runtime.InteropServices;

namespace torneTec.RealTimeTesting.Utilities.BcgComUtilities
{
    /// <summary>
    /// ClassInterfaceType.None exposes only IBcgComUtilities to COM, so its DispIds and method
    /// order stay the contract; changing the interface breaks clients that are already bound to it.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    [ComDefaultInterface(typeof(IBcgComUtilities))]
    public class BcgComUtilities : IBcgComUtilities
    {
        #region Implementation of IBcgComUtilities
        /// <summary>
        /// Checks the signature of the BCG file and returns the key index
        /// </summary>
        /// <param name="bcgFileName">The path to the file</param>
        /// <param name="keyIndex">The key index as integer</param>
        /// <param name="errorMessage">The error message (if any)</param>
        /// <returns>true if the signatur is successfully checkable</returns>
        public bool CheckSignature(string bcgFileName, out int keyIndex, out string errorMessage)
        {
            BcgFileWrapper bcgFile = new BcgFileWrapper(bcgFileName);
            // The result and out values come straight from the wrapper, which catches every
            // exception, so this method does not throw for file or signature errors.
            return bcgFile.CheckSignature(out keyIndex, out errorMessage);
         }

        /// <summary>
        /// Signs the Bcg file
        /// </summary>
        /// <param name="bcgFileName">The path to the file</param>
        /// <param name="keyIndex">The key index to sign the file</param>
        /// <param name="errorMessage">Any error message (if any)</param>
        /// <returns>true if the file is successfully signed, or false otherwise</returns>
        public bool SignFile(string bcgFileName, int keyIndex, out string errorMessage)
        {
            BcgFileWrapper bcgFile = new BcgFileWrapper(bcgFileName);
            return bcgFile.SignFile(keyIndex, out errorMessage);
        }

        /// <summary>
        /// returns the python version as string.
        /// </summary>
        /// <param name="bcgFileName">The path to the file</param>
        /// <param name="pythonVersion">The python version as string</param>
        /// <param name="errorMessage">The error message if any</param>
        /// <returns>true or false</returns>
        public bool GetPythonVersion(string bcgFileName, out string pythonVersion, out string errorMessage)
        {
            BcgFileWrapper bcgFile = new BcgFileWrapper(bcgFileName);
            return bcgFile.GetPythonVersion(out pythonVersion, out errorMessage);
        }

        /// <summary>
        /// returns the RTT version of the sequence in the bcg file as a string.
        /// </summary>
        /// <param name="bcgFileName">The path to the file</param>
        /// <param name="rttVersion">The Rtt Version as sting</param>
        /// <param name="errorMessage">The error message if any</param>
        /// <returns>true or false</returns>
        public bool GetRttVersion(string bcgFileName, out string rttVersion, out string errorMessage)
        {
            BcgFileWrapper bcgFile = new BcgFileWrapper(bcgFileName);
            return bcgFile.GetRttVersion(out rttVersion, out errorMessage);
        }

        /// <summary>
        /// Returns the sequence name in the Rtt Sequence
        /// </summary>
        /// <param name="bcgFileName">The path to the file</param>
        /// <param name="sequenceName">The sequence name</param>
        /// <param name="errorMessage">The error message (if any)</param>
        /// <returns>true or false</returns>
        public bool GetSequenceName(string bcgFileName, out string sequenceName, out string errorMessage)
        {
            // Same pattern as the other getters: false plus error text on failure, with the out
            // value set to an empty string.
            BcgFileWrapper bcgFile = new BcgFileWrapper(bcgFileName);
            return bcgFile.GetSequenceName(out sequenceName, out errorMessage);
        }
        #endregion
    }
}
