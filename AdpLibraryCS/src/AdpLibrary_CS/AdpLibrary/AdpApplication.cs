using System;
using System.Threading;
using System.Windows.Forms;
using com.intel.adp;
using AdpLibrary;

namespace com.intel.adp
{
	/// <summary>
	/// This is the central point of the ADP API. The application will create an instance of
	/// this class in the application. Applications must authenticate and become authorized
	/// through the ADPInitialize before other ADP API calls. It is the application's responsibility
	/// to send all events such as application begin, end, crash, component authorization, etc and
	/// the ADP SDK will consolidate all application event and transform
	/// all events into the format that the backend service can understand before sending all events to the
	/// backend service. This class inherits from the Core class which is the base class for AdpApplication class.
	/// To determine whether application is authorized to use the ADP apis, application must create an instance of
    /// the AdpApplication class and if the construction fails, the application must exit.
	/// </summary>
	public class AdpApplication:Core
	{
		/// <summary>If not set by application, default crash report will be used</summary>
		private AbstractCrashReport _crashReport;

        #region Private Methods

		/// <summary>
		/// Runs inside the unhandled-exception handlers. The exception must be stored before the
		/// Populate calls, since DefaultCrashReport reads every value from it. The report status is
		/// returned, but both callers ignore it.
		/// </summary>
		internal ADP_RET_CODE AutomatedCrashReport(System.Exception e)
		{
			// Preparing crash report
			_crashReport.UnhandledException = e;
			_crashReport.PopulateModuleName();
			_crashReport.PopulateLineNumber();
			_crashReport.PopulateCategory();
			_crashReport.PopulateMessage();
			_crashReport.PopulateErrorData();
			_crashReport.PopulateCrashReportFields();
			
			// Sending crash report
			return ADP_ReportCrash(_crashReport.Module,
				_crashReport.Line,
				_crashReport.Message,
				_crashReport.Category,
				_crashReport.ErrorData,
				_crashReport.CustomFiled);
		}

        #endregion // Private Methods

		/// <summary>
		/// Use for registering custom implementation of AbstractCrashReport
		/// </summary>
		/// <param name="crashReport"></param>
		public void SetCrashReport(AbstractCrashReport crashReport)
		{
			this._crashReport = crashReport;
		}

        #region Constructor and Destructor

		/// <summary>
		/// Constructor of AdpApplication class. This can only be called once.
		/// AdpInitialize will send out ApplicationAuthorizationRequest event if app is not authorized.
		/// </summary>
		/// <param name="id">application 128-bit unique identification number, id cannot be NULL.</param>
        /// <exception cref="InitializationException">thrown when ADP cannot be initialized</exception>
        /// <exception cref="UnauthorizedException">thrown when application is not authorized to use ADP</exception>
		public AdpApplication(AdpApplicationId id)
		{
			Constructor(id.ToString(), true);
		}

		/// <summary>
		/// Constructor of AdpApplication class. This can only be called once.
		/// AdpInitialize will send out ApplicationAuthorizationRequest event if app is not authorized.
		/// </summary>
		/// <param name="id">application 128-bit unique identification number, id cannot be NULL.</param>
		/// <param name="beginEvent">should begin event be sent right after construction?</param>
        /// <exception cref="InitializationException">thrown when ADP cannot be initialized</exception>
        /// <exception cref="UnauthorizedException">thrown when application is not authorized to use ADP</exception>
		public AdpApplication(AdpApplicationId id, bool beginEvent)
		{
			Constructor(id.ToString(), beginEvent);
		}

		/// <summary>
		/// Initialization must succeed before authorization is checked. Each failing return code
		/// maps to the exception type the constructors document, and any code not listed becomes
		/// AdpRuntimeException.
		/// </summary>
		private void Constructor(System.String appID, bool beginEvent)
		{
			// Initializing...
			ADP_RET_CODE ret_code = ADP_Initialize();

			if (ret_code != ADP_RET_CODE.ADP_SUCCESS)
			{
				// ADP could not be initialized, throw exception
				switch (ret_code)
				{
					case ADP_RET_CODE.ADP_NOT_INITIALIZED:
						throw new InitializationException(AdpLibrary.Properties.Resources.String_ADP_NOT_INITIALIZED, ret_code);
					case ADP_RET_CODE.ADP_NOT_AVAILABLE:
						throw new InitializationException(AdpLibrary.Properties.Resources.String_ADP_NOT_AVAILABLE, ret_code);
					case ADP_RET_CODE.ADP_INCOMPATIBLE_VERSION:
						throw new InitializationException(AdpLibrary.Properties.Resources.String_ADP_INCOMPATIBLE_VERSION, ret_code);
					default :
						throw new AdpRuntimeException(AdpLibrary.Properties.Resources.String_ADP_FAILURE, ret_code);
				}
			}

			// Checking authorization to use ADP API
            ret_code = ADP_IsAuthorized(appID);
            
			// Success here is ADP_AUTHORIZED, not ADP_SUCCESS.
			if (ret_code != ADP_RET_CODE.ADP_AUTHORIZED)
			{
				// Application did not get authorized throw, exception
				switch (ret_code)
				{
					case ADP_RET_CODE.ADP_NOT_INITIALIZED:
						throw new InitializationException(AdpLibrary.Properties.Resources.String_ADP_NOT_INITIALIZED, ret_code);
					case ADP_RET_CODE.ADP_NOT_AVAILABLE:
						throw new InitializationException(AdpLibrary.Properties.Resources.String_ADP_NOT_AVAILABLE, ret_code);
					case ADP_RET_CODE.ADP_NOT_AUTHORIZED:
						throw new UnauthorizedException(AdpLibrary.Properties.Resources.String_ADP_NOT_AUTHORIZED, ret_code);
					case ADP_RET_CODE.ADP_AUTHORIZATION_EXPIRED:
						throw new UnauthorizedException(AdpLibrary.Properties.Resources.String_ADP_AUTHORIZATION_EXPIRED, ret_code);
					case ADP_RET_CODE.ADP_TIMEOUT:
						throw new UnauthorizedException(AdpLibrary.Properties.Resources.String_ADP_TIMEOUT, ret_code);
					default :
						throw new AdpRuntimeException(AdpLibrary.Properties.Resources.String_ADP_FAILURE, ret_code);
				}
			}

			// Default crash report, can be replaced through SetCrashReport.
			_crashReport = new DefaultCrashReport();
			
			//Crash handler for non-WinForm app
			System.AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(DefaultCrashHandler);
			
			//Crash handler for WinForm app
			System.Windows.Forms.Application.ThreadException += new ThreadExceptionEventHandler(DefaultWinFormCrashHandler);
		
			//Handler to catch process exit event
			System.AppDomain.CurrentDomain.ProcessExit += new EventHandler(CurrentDomain_ProcessExit);

			//Handler to catch windows close event
			System.Windows.Forms.Application.ApplicationExit += new EventHandler(Application_ApplicationExit);

            // Crash and exit handlers are attached only after both checks pass, so a constructor
            // that throws above leaves no hooks behind. A failing BeginEvent still throws after
            // they are attached.
            if (beginEvent)
            {
                // Send AppBegin event
                BeginEvent();
            }
            
		}

		// If app is exited without calling EndEvent, then app_end event must be generated
		// before exit.
		private void Application_ApplicationExit(System.Object sender, System.EventArgs e)
		{
			// ProcessExit and ApplicationExit can both fire in one shutdown, so the end event and
			// close may be sent twice. Return codes are not checked here.
			ADP_ApplicationEndEvent();

			ADP_Close();
		}

		private void CurrentDomain_ProcessExit(System.Object sender, System.EventArgs e)
		{
			ADP_ApplicationEndEvent();

			ADP_Close();
		}
        #endregion // Constructor and Destructor

        #region ApplicationBeginEndEvents

		/// <summary>
		/// Send application begin event. This function cannot be called before AdpApplication constructor.
		/// Call BeginEvent before EndEvent. The ADP SDK will ignore all subsequent begin event calls
		/// than the first begin event call until after there is an end event call.
		/// <p> This must be called inside exception handler if unhandled exception handler is used.
        /// See crash report for more detail.</p>
		/// </summary>
        /// <exception cref="AdpRuntimeException">thrown if begin event call failed</exception>
		public void BeginEvent()
		{
			// Sending AppBegin event
			ADP_RET_CODE ret_code = ADP_ApplicationBeginEvent();

			// Checking whether begin event failed
			if (ret_code != ADP_RET_CODE.ADP_SUCCESS)
			{
				throw new AdpRuntimeException(AdpLibrary.Properties.Resources.String_ADP_BEGINEVENT_ERRORMSG, ret_code);
			}
		}

		/// <summary>
		/// Send application end event. This function cannot be called before BeginEvent call.
		/// Call BeginEvent before EndEvent. The ADP SDK will ignore EndEvent function call
		/// if EndEvent was called without a preceeding BeginEvent function call.
        /// <p> The EndEvent must called before the unhandled exception block if unhandled exception handler is used. </p>
		/// </summary>
        /// <exception cref="AdpWarningException">thrown if end event was called without a preceeding begin event</exception>
        /// <exception cref="AdpRuntimeException">thrown if end event call failed</exception>
		public void EndEvent()
		{
			// Sending AppEnd event
			ADP_RET_CODE ret_code = ADP_ApplicationEndEvent();

			// Checking whether end event failed
			if (ret_code != ADP_RET_CODE.ADP_SUCCESS)
			{
				// A missing begin event is reported as a warning, so callers can catch it
				// separately from AdpErrorException.
				if (ret_code == ADP_RET_CODE.ADP_NO_APP_BEGIN_EVENT)
				{
					throw new AdpWarningException(AdpLibrary.Properties.Resources.String_ADP_NO_APP_BEGIN_EVENT, ret_code);
				}
				else
				{
					throw new AdpRuntimeException(AdpLibrary.Properties.Resources.String_ADP_ENDEVENT_ERRORMSG, ret_code);
				}
			}
		}

		/// <summary>
		/// Allow apps to request in-app upgrade
		/// If the upgrade was successful, the in-app upgrade servive that would start
		/// the new application and application update service
		/// should close the ADP by ADPClose with the reason of 
		/// ADP_CLR_UPGRADE_SUCCESSFUL before new application starts.
		/// Otherwise, the caller of this function must begin accepting user input.
		/// </summary>
		/// <param name="targetAppId">new application id to upgrade to</param>
        /// <exception cref="AdpRuntimeException">thrown if upgrade failed</exception>
		public void Upgrade(AdpApplicationId targetAppId)
		{
			// Sending in-app upgrade request event
			ADP_RET_CODE ret_code = ADP_InAppUpgrade(targetAppId.ToString());

			// Checking whether in-app upgrade failed
			if (ret_code != ADP_RET_CODE.ADP_SUCCESS)
			{
                throw new AdpRuntimeException(AdpLibrary.Properties.Resources.String_ADP_UPGRADE_ERRORMSG, ret_code);
			}
		}

        #endregion // ApplicationBeginEndEvents

		/// <summary>
		/// Crash Handler for non-winForm application.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void DefaultCrashHandler(Object sender, UnhandledExceptionEventArgs e)
		{
			// If ExceptionObject is not an Exception, the cast throws; the finally block still
			// ends the process.
			try
			{
				// Preparing and sending automated crash report.
				AutomatedCrashReport((System.Exception)e.ExceptionObject);
				
				// Send app end event
				ADP_RET_CODE ret_code = ADP_ApplicationEndEvent();

				// Close ADP
				ADP_RET_CODE re_code = ADP_Close();
			}
			finally
			{
				// Environment.Exit raises ProcessExit, so CurrentDomain_ProcessExit sends another
				// end event and close after the ones above. Exit code 1 marks the crash.
				System.Environment.Exit(1);
			}
		}

		/// <summary>
		/// Handling Application.ThreadException would otherwise let a WinForms app keep running
		/// after the exception; here the report is sent and the process always exits.
		/// </summary>
		private void DefaultWinFormCrashHandler(System.Object sender, System.Threading.ThreadExceptionEventArgs e)
		{
			try
			{
				// Preparing and sending automated crash report.
				AutomatedCrashReport(e.Exception);

				// Send app end event
				ADP_RET_CODE ret_code = ADP_ApplicationEndEvent();

				// Close ADP
				ADP_RET_CODE re_code = ADP_Close();
			}
			finally
			{
				System.Environment.Exit(1);
			}
		}
	} // End of class
}
