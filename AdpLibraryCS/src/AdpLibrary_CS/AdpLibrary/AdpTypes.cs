using System;

namespace com.intel.adp
{
	/// <summary>
	/// Return codes of the ADP calls.
	/// </summary>
	public enum ADP_RET_CODE
	{
		/// <summary>The call succeeded</summary>
		ADP_SUCCESS = 0,
		/// <summary>The call failed</summary>
		ADP_FAILURE,
		/// <summary>The Services Manager cannot be reached</summary>
		ADP_NOT_AVAILABLE,
		/// <summary>The Services Manager does not support this API version</summary>
		ADP_INCOMPATIBLE_VERSION,
		/// <summary>ADP was not initialized</summary>
		ADP_NOT_INITIALIZED,
		/// <summary>The application is authorized</summary>
		ADP_AUTHORIZED,
		/// <summary>The application is not authorized</summary>
		ADP_NOT_AUTHORIZED,
		/// <summary>The application's authorization has expired</summary>
		ADP_AUTHORIZATION_EXPIRED,
		/// <summary>No answer came in time</summary>
		ADP_TIMEOUT,
		/// <summary>End event without a begin event</summary>
		ADP_NO_APP_BEGIN_EVENT,
		/// <summary>The error data of a crash report was too big and was left out</summary>
		ADP_ERR_DATA_TOO_BIG
	}

	/// <summary>
	/// A custom field of a crash report: a name and its value.
	/// </summary>
	public struct ADP_CrashReportField
	{
		public String name;
		public String value;
	}

	/// <summary>
	/// A message received from the dispatcher, kept until its session's caller takes it.
	/// </summary>
	internal struct LocalMessageType_s
	{
		public String SessionID;
		public String MessageType;
		public String PayloadXML;
	}
}
