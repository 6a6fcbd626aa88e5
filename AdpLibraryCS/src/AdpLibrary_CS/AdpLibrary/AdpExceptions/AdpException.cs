using com.intel.adp;

namespace com.intel.adp
{
	/// <summary>
	/// The base class for all ADP exceptions.
	/// <seealso cref="com.intel.adp.AdpWarningException"/>
	/// <seealso cref="com.intel.adp.AdpErrorException"/>
	/// <seealso cref="com.intel.adp.AdpRuntimeException"/>
	/// <seealso cref="com.intel.adp.UnauthorizedException"/>
	/// <seealso cref="com.intel.adp.InitializationException"/>
	/// </summary>
	public class AdpException : System.ApplicationException
	{
		/// <summary>ADP return code</summary>
		private ADP_RET_CODE _code;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="code">ADP return code</param>
		public AdpException(ADP_RET_CODE code)
			: base ()
		{
			// No message is passed, so Message is the default ApplicationException text.
			this._code = code;
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="message">The error message that explain the reason for ADP exception</param>
		/// <param name="code">ADP return code</param>
		public AdpException(System.String message, ADP_RET_CODE code)
			: base (message)
		{
			this._code = code;
		}
		/// <summary>
		/// Returns the ADP return code that caused ADP exception.
		/// <seealso cref="com.intel.adp.ADP_RET_CODE" />
		/// </summary>
		/// <returns>ADP return code</returns>
		public ADP_RET_CODE Code
		{
			// Returns the code given to the constructor unchanged, so callers can branch on the
			// specific code whatever the exception subclass.
			get{ return this._code; }
		}
	}
}
