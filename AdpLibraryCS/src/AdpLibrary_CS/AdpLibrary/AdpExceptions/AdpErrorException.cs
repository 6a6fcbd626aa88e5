using System;

namespace com.intel.adp
{
	/// <summary>
	/// An exception class that represent ADP error. This exception class inherits the AdpException class.
	/// ADP error is derived from the AdpErrorException class and is in turn derived from the AdpException class.
	/// It represents ADP error that are unrecoverable error such as initialization error, ADP internal error,
	/// ADP runtime error, unauthorized, etc.
	/// <seealso cref="com.intel.adp.InitializationException" />
	/// <seealso cref="com.intel.adp.AdpRuntimeException" />
	/// <seealso cref="com.intel.adp.UnauthorizedException"/>
    /// <seealso cref="com.intel.adp.AdpException" />
    /// <seealso cref="com.intel.adp.AdpWarningException" />
	/// </summary>
	public class AdpErrorException : AdpException
	{
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="code">ADP return code</param>
		public AdpErrorException(ADP_RET_CODE code)
			: base(code)
		{
		}
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="message">The error message that explain the reason for ADP exception</param>
		/// <param name="code">ADP return code</param>
		public AdpErrorException(System.String message, ADP_RET_CODE code)
			: base(message, code)
		{
		}
	}
}
