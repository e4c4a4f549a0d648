using System;

namespace SyneRa.Exceptions
{
    /// <summary>
    /// Copies the inner message, so a null inner exception throws inside the constructor.
    /// </summary>
    public class DalladexException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="T:System.Exception"/> class.
        /// </summary>
        public DalladexException(Exception innerException)
            :base(innerException.Message, innerException)
        {
        }
    }
}
