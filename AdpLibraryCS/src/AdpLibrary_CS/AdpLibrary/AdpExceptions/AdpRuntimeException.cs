using System;

namespace com.intel.adp
{
	/// <summary>
	/// An exception that represent ADP runtime error. This exception class inherits the AdpErrorException class.
	/// It is an exception that represent critical error such as application authorization has been expired 
	/// and after sending application_end event the application should immediately exit.
	/// It can also represent ADP runtime error when application call certain ADP API at wrong time such as
	/// application sending in-app upgrade request before application_end event is sent or
	/// trying to send application event when application is not authorized.
	/// <seealso cref="com.intel.adp.AdpErrorException"/>
    /// <seealso cref="com.intel.adp.AdpException"/>
    /// <seealso cref="com.intel.adp.AdpWarningException"/>
	/// </summary>
	public class AdpRuntimeException : AdpErrorException
	{
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="code">ADP return code</param>
		public AdpRuntimeException(ADP_RET_CODE code)
			: base(code)
		{
		}
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="message">The error message that explain the reason for ADP exception</param>
		/// <param name="code">ADP return code</param>
		public AdpRuntimeException(System.String message, ADP_RET_CODE code)
			: base(message, code)
		{
		}
	}
}
