using System;
namespace com.intel.adp
{
	/// <summary>
	/// An exception that represent ADP unauthorized error. This exception class inherits the ADPError class.
	/// ADP error is derived from the ADPError class and is in turn derived from the AdpException class.
    /// If ADPInitialize fails, due to ADP_NOT_AUTHORIZED, ADP_AUTHORIZATION_EXPIRED or ADP_TIMEOUT,
    /// the application need to realize that it is not authorized and exit automatically.
	/// <seealso cref="com.intel.adp.AdpErrorException" />
    /// <seealso cref="com.intel.adp.AdpException"/>
    /// <seealso cref="com.intel.adp.AdpWarningException" />
	/// </summary>
	public class UnauthorizedException : AdpErrorException
	{
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="code">ADP return code</param>
		public UnauthorizedException(ADP_RET_CODE code)
			: base(code)
		{
		}
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="message">The error message that explain the reason for ADP exception</param>
		/// <param name="code">ADP return code</param>
		public UnauthorizedException(System.String message, ADP_RET_CODE code)
			: base(message, code)
		{
		}
	}
}
