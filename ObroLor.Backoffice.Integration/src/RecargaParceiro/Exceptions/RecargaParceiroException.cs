/*
 * Exception that carries a numeric code alongside its message, with the code set by the
 * constructor.
 */
using System;

namespace ObroLor.Backoffice.Integration.RecargaParceiro.Exceptions
{
    public class RecargaParceiroException : Exception
    {
        public int Code { get; set; }

        public RecargaParceiroException(int code, string message) : base(message)
        {
            Code = code;
        }

    }
}
