using System;

namespace ObroLor.Backoffice.Core.Exceptions
{
    /// <summary>
    /// Regra de negócio violada; as páginas exibem a mensagem como está.
    /// </summary>
    public class DomainException : Exception
    {
        public DomainException(string message) : base(message)
        {
        }
    }
}
