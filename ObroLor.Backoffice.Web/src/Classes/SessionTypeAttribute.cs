using System;
using System.Web;

namespace ObroLor.Backoffice.Web.Classes
{
    /// <summary>
    /// The attribute of UI pages. Determines the type of the session where this page is allowed to be viewed.
    /// </summary>
    public class SessionTypeAttribute : Attribute
    {
        /// <summary>
        /// Set only by the constructor; the private setter keeps it fixed after construction.
        /// </summary>
        public Type Type { get; private set; }

        /// <summary>
        /// The argument is stored as given, with no check for null.
        /// </summary>
        public SessionTypeAttribute(Type sessionType)
        {
            Type = sessionType;
        }
    }
}
