using System;


namespace com.intel.adp
{
	/// <summary>
	/// An exception class that represent ADP warning. This exception class inherits the AdpException class.
	/// Warning is derived from the AdpWarningException class and is in turn derived from the AdpException class.
    /// It represents ADP warnings that are recoverable error such as redundant ADP APIs calls, etc.
    /// <seealso cref="com.intel.adp.AdpException" />
    /// <seealso cref="com.intel.adp.AdpErrorException" />
	/// </summary>
	public class AdpWarningException : AdpException
	{
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="code">ADP return code</param>
		public AdpWarningException(ADP_RET_CODE code)
			: base(code)
		{
		}
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="message">The error message that explain the reason for ADP exception</param>
		/// <param name="code">ADP return code</param>
		public AdpWarningException(System.String message, ADP_RET_CODE code)
			: base(message, code)
		{
		}
	}
}
