using System;
namespace com.intel.adp
{
	/// <summary>
	/// An exception that represent ADP initialization error. This exception class inherits the ADPError class.
	/// ADP error is derived from the ADPError class and is in turn derived from the AdpException class.
    /// It represents unrecoverable ADP error such as ADP_NOT_AVAILABLE, ADP_INCOMPATIBLE_VERSION, etc.
    /// If ADP initialization fails, the application should exit.
	/// <seealso cref="com.intel.adp.AdpErrorException" />
    /// <seealso cref="com.intel.adp.AdpException"/>
    /// <seealso cref="com.intel.adp.AdpWarningException"/>
	/// </summary>
	public class InitializationException : AdpErrorException
	{
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="code">ADP return code</param>
		public InitializationException(ADP_RET_CODE code)
			: base(code)
		{
		}
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="message">The error message that explain the reason for ADP exception</param>
		/// <param name="code">ADP return code</param>
		public InitializationException(System.String message, ADP_RET_CODE code)
			: base(message, code)
		{
		}
	}
}
