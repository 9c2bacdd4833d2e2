/*
 * Wraps one BCG file path and runs each check, signing or lookup request against a new
 * BcgUtilities.BcgFile built inside that call. Every method follows the same pattern: construct
 * the BcgFile, call it, then set success to true and errorMessage to empty. If any exception is
 * thrown, it is caught, the outputs fall back to 0 or an empty string, and the exception's message
 * is returned with false. Nothing but the path is kept between calls, so the methods can be called
 * in any order.
 */
using System;

namespace torneTec.RealTimeTesting.Utilities.BcgComUtilities
{
    internal class BcgFileWrapper
    {
        /// <summary>
        /// Set once by the constructor and only read afterwards; no check is made here, so a bad
        /// path is only handled when a method builds a BcgFile inside its try block.
        /// </summary>
        private string bcgFileName;

        /// <summary>
        /// CTOR
        /// </summary>
        /// <param name="filename">The bcg filename</param>
        internal BcgFileWrapper(string filename)
        {
            bcgFileName = filename;
        }
        internal bool CheckSignature(out int key, out string errorMessage)
        {
            bool success = false;
            try
            {
                BcgUtilities.BcgFile bcgFile = new BcgUtilities.BcgFile(bcgFileName);
                // On failure key is set to 0, so a 0 key means nothing unless the method returned
                // true.
                key = bcgFile.CheckSignature();
                success = true;
                // The empty string is assigned only after the call returns, so a thrown exception
                // always leaves the caller with a message instead.
                errorMessage = String.Empty;
            }
            catch (Exception exc)
            {
                key = 0;
                success = false;
                errorMessage = exc.Message;
            }
            return success;
        }

        internal bool SignFile(int keyIndex, out string errorMessage)
        {
            bool success = false;
            try
            {
                BcgUtilities.BcgFile bcgFile = new BcgUtilities.BcgFile(bcgFileName);

                // SignFile returns nothing, so true here only means the call finished without
                // throwing.
                bcgFile.SignFile(keyIndex);
                success = true;
                errorMessage = String.Empty;
            }
            catch (Exception exc)
            {
                success = false;
                errorMessage = exc.Message;
            }
            return success;
        }

        /// <summary>
        /// returns the python version as string.
        /// </summary>
        /// <param name="pythonVersion">The python version as string</param>
        /// <param name="errorMessage">The error message if any</param>
        /// <returns>true or false</returns>
        internal bool GetPythonVersion(out string pythonVersion, out string errorMessage)
        {
            bool success = false;
            try
            {
                BcgUtilities.BcgFile bcgFile = new BcgUtilities.BcgFile(bcgFileName);

                pythonVersion = bcgFile.GetPythonVersion();
                success = true;
                errorMessage = String.Empty;
            }
            catch (Exception exc)
            {
                // The empty-string fallback means a failed call never hands back a null version
                // string.
                pythonVersion = String.Empty;
                success = false;
                errorMessage = exc.Message;
            }
            return success;
        }

        /// <summary>
        /// returns the RTT version as string.
        /// </summary>
        /// <param name="rttVersion">The RTT version as string</param>
        /// <param name="errorMessage">The error message if any</param>
        /// <returns>true or false</returns>
        internal bool GetRttVersion(out string rttVersion, out string errorMessage)
        {
            bool success = false;
            try
            {
                BcgUtilities.BcgFile bcgFile = new BcgUtilities.BcgFile(bcgFileName);

                rttVersion = bcgFile.GetRttVersion();
                success = true;
                errorMessage = String.Empty;
            }
            catch (Exception exc)
            {
                rttVersion = String.Empty;
                success = false;
                errorMessage = exc.Message;
            }
            return success;
        }
        /// <summary>
        /// returns the sequence name in the Rtt Sequence
        /// </summary>
        /// <param name="sequenceName">The sequence name</param>
        /// <param name="errorMessage">The error message (if any)</param>
        /// <returns>true or false</returns>
        internal bool GetSequenceName(out string sequenceName, out string errorMessage)
        {
            bool success = false;
            try
            {
                // A new BcgFile is built for each call, so results from an earlier call are never
                // reused here.
                BcgUtilities.BcgFile bcgFile = new BcgUtilities.BcgFile(bcgFileName);

                sequenceName = bcgFile.GetSequenceName();
                success = true;
                errorMessage = String.Empty;
            }
            catch (Exception exc)
            {
                sequenceName = String.Empty;
                success = false;
                errorMessage = exc.Message;
            }
            return success;
        }
    }
}
