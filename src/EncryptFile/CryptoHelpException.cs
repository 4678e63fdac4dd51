/*
 * Defines an exception carrying only a message, based on ApplicationException.
 */
using System;
using System.Security.Cryptography;

namespace EncryptFile
{
    public class CryptoHelpException : ApplicationException
    {
        public CryptoHelpException(string msg) : base(msg)
        {
        }
    }
}
