using System;
using System.Runtime.InteropServices;

namespace torneTec.RealTimeTesting.Utilities.BcgComUtilities
{
    /// <summary>
    /// COM Interface to check, sign and inspect bcg files
    /// </summary>
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IBcgComUtilities
    {
        /// <summary>
        /// Checks the signature of the BCG file and returns the key index
        /// </summary>
        /// <param name="bcgFileName">The path to the file</param>
        /// <param name="key">The key index as integer</param>
        /// <param name="errorMessage">The error message (if any)</param>
        /// <returns>true if the signatur is successfully checkable</returns>
        [DispId(1)]
        bool CheckSignature([MarshalAs(UnmanagedType.BStr)]string bcgFileName,
                            [MarshalAs(UnmanagedType.I4)]out int key,
                            [MarshalAs(UnmanagedType.BStr)]out string errorMessage);

        /// <summary>
        /// Signs the Bcg file
        /// </summary>
        /// <param name="bcgFileName">The path to the file</param>
        /// <param name="keyIndex">The key index to sign the file</param>
        /// <param name="errorMessage">Any error message (if any)</param>
        /// <returns>true if the file is successfully signed, or false otherwise</returns>
        [DispId(2)]
        bool SignFile([MarshalAs(UnmanagedType.BStr)]string bcgFileName,
                      [MarshalAs(UnmanagedType.I4)]int keyIndex,
                      [MarshalAs(UnmanagedType.BStr)]out string errorMessage);

        /// <summary>
        /// returns the python version as string. 
        /// </summary>
        /// <param name="bcgFileName">The path to the file</param>
        /// <param name="pythonVersion">The python version as string</param>
        /// <param name="errorMessage">The error message if any</param>
        /// <returns>true or false</returns>
        [DispId(3)]
        bool GetPythonVersion([MarshalAs(UnmanagedType.BStr)]string bcgFileName,
                              [MarshalAs(UnmanagedType.BStr)]out string pythonVersion,
                              [MarshalAs(UnmanagedType.BStr)]out string errorMessage);

        /// <summary>
        /// returns the RTT version of the sequence in the bcg file as a string. 
        /// </summary>
        /// <param name="bcgFileName">The path to the file</param>
        /// <param name="rttVersion">The Rtt Version as string</param>
        /// <param name="errorMessage">The error message if any</param>
        /// <returns>true or false</returns>
        [DispId(4)]
        bool GetRttVersion([MarshalAs(UnmanagedType.BStr)]string bcgFileName,
                          [MarshalAs(UnmanagedType.BStr)]out string rttVersion,
                          [MarshalAs(UnmanagedType.BStr)]out string errorMessage);

        /// <summary>
        /// Returns the sequence name in the Rtt Sequence
        /// </summary>
        /// <param name="bcgFileName">The path to the file</param>
        /// <param name="sequenceName">The sequence name</param>
        /// <param name="errorMessage">The error message (if any)</param>
        /// <returns>true or false</returns>
        [DispId(5)]
        bool GetSequenceName([MarshalAs(UnmanagedType.BStr)]string bcgFileName,
                             [MarshalAs(UnmanagedType.BStr)]out string sequenceName,
                             [MarshalAs(UnmanagedType.BStr)]out string errorMessage);

    }
}
