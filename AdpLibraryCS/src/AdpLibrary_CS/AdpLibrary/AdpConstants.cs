using System;

namespace com.intel.adp
{
	/// <summary>
	/// Constants used internally.
	/// </summary>
	public class AdpConstants
	{
		#region Backend Service Definitions

		/// <summary>ADP API version</summary>
		public const String ADP_API_VERSION = "1.1.2";
		/// <summary>ADP API level, used for compatibility</summary>
		public const int ADP_API_LEVEL = 3;
		/// <summary>Application Service topic</summary>
		internal const string TargetTopic = "target://appstore/service/ApplicationService";
        /// <summary>Application Service topic level 2</summary>
        internal const string TargetTopic_L2 = "target://appstore/service/ApplicationService_2";
        /// <summary>Application Service topic level 3</summary>
		internal const string TargetTopic_L3 = "target://appstore/service/ApplicationService_3";
		/// <summary>Application Service reply-to topic</summary>
		internal const string ReplyTopic = "target://Appstore/service/ApplicationLibrary";
		/// <summary>Application Service message priority</summary>
        internal const int defaultMsgPriority = 1;

		/// <summary>Constant request id for Application Service</summary>
		internal const string ADP_MESSAGE_REQUEST_ID = "12345678-9012-3456-7890-123456789012";

		/// <summary>Status request command</summary>
		internal const string APP_SERVICE_STATUS_REQ = "application_service_status_request";
		/// <summary>Authorization request command</summary>
		internal const string APP_AUTHORIZATION_REQ = "application_authorization_request";
		/// <summary>Component request command</summary>
        internal const string COMP_AUTHORIZATION_REQ = "component_authorization_request";
		/// <summary>Application event command</summary>
		internal const string APP_BEGIN_REQ = "application_begin_set";
		/// <summary>Application event command</summary>
		internal const string APP_COMPLETION_REQ = "application_completion_set";
		/// <summary>Application event command</summary>
		internal const string CRASH_REPORT_REQ = "crash_report_set";
		/// <summary>Application inapp upgrade command</summary>
		internal const string INAPP_UPGRADE_REQ = "inapp_upgrade_request";

		/// <summary>Application Service automated response message</summary>
		internal const string APP_AUTHORIZATION_RES = "application_authorization_response";
		/// <summary>Application Service automated response message</summary>
		internal const string COMP_AUTHORIZATION_RES = "component_authorization_response";
		/// <summary>Application Service automated response message</summary>
		internal const string APP_SERVICE_STATUS_RES = "application_service_status_response";
		
		/* Token Verification Information */

		// Issuing CA Certificate Thumbprint (SHA-1)
		/// <summary>CA Certificate Thumbprint</summary>
		internal const string szIntelIssuingCA_TP = "06658BA692AB43BC425A902DF5CB9168960679CF";

		// Policy CA Certificate Thumbprint (SHA-1) 
		/// <summary>CA Certificate Thumbprint</summary>
		internal const string szIntelPolicyCA_TP = "924B357FC7B9D8C9D26E41D4AF4DC6C4BABE90E5";

		#endregion // Backend Service Definitions

		#region Constants Used Internally

		/// <summary>Services Manager Registry Key</summary>
		internal const String APPUP_ISM_REGKEY		= @"SOFTWARE\Intel\ServicesManager";
		/// <summary>Services Manager Port Registry Value</summary>
		internal const String APPUP_ISM_PORT_REGVALUE		= "DispatcherServicePort";
		/// <summary>ADP SDK Registry Key</summary>
		internal const String ADP_SDK_REGKEY = @"SOFTWARE\Intel\ADP_SDK";
		/// <summary>ADP SDK Timeout Value</summary>
		internal const String ADP_SDK_TIMEOUT_REGVALUE = "TimeOut";
		/// <summary>Default Timeout(5 minutes): 300s</summary>
		internal const int defaultTryMax = 300;
		/// <summary>Default Port for Services Dispatcher</summary>
		internal const int defaultPort = 8888;
		/// <summary>Address for ISM</summary>
		internal const string APPUP_ISM_ADDRESS_FORMAT = @"http://127.0.0.1:{0}/DispatcherProxy";

		/// <summary> Window registry key for Shell Folders</summary>
		internal const String ADP_SHELL_FOLDERS_REGKEY = @"Software\Microsoft\Windows\CurrentVersion\Explorer\Shell Folders";
		/// <summary> Window registry key for Local AppData</summary>
		internal const String ADP_LOCAL_APP_DATA_REGKEY = @"Local AppData";

		/// <summary> Window registry key for ADK Crash Report</summary>
		internal const String ADK_CRASHREP_REGVALUE = "CrashReportPath";
		/// <summary> Crash Report default path if not set in registry</summary>
		internal const String defaultCrashReportRootPath = @"C:\";
		/// <summary> Crash Report default path if not set in registry</summary>
		internal const String defaultCrashReportPath = @"Intel\IntelAppUpSDK\CrashReports";

		/// <summary>Used for situation where data is not provided</summary>
		internal const string ADP_ARGUMENT_NOT_PROVIDED = "Not provided";

		#endregion // Constants Used Internally

		#region Public Constants

		/// <summary>Defaul ADP Apllicaton Id</summary>
		public static readonly AdpApplicationId ADP_DEBUG_APPLICATIONID = new AdpApplicationId(0x11111111, 0x11111111, 0x11111111, 0x11111111);
		/// <summary>Expired App Id</summary>
		public static readonly AdpApplicationId ADP_EXPIRED_APPLICATIONID = new AdpApplicationId(0, 0, 0, 0);

		/// <summary>Maximum error data size</summary>
		public const int ADP_MAX_ERR_DATASIZE = 4000;	// Max error data byte

		#endregion // Public Constants

    } // End of class
}
