namespace AdpLibrary.Properties
{
	/// <summary>
	/// Messages of the exceptions that AdpApplication throws.
	/// </summary>
	internal class Resources
	{
		internal const string String_ADP_FAILURE = "ADP call failed.";
		internal const string String_ADP_NOT_AVAILABLE = "The AppUp Services Manager is not available.";
		internal const string String_ADP_INCOMPATIBLE_VERSION = "The AppUp Services Manager does not support this ADP version.";
		internal const string String_ADP_NOT_INITIALIZED = "ADP is not initialized.";
		internal const string String_ADP_NOT_AUTHORIZED = "The application is not authorized.";
		internal const string String_ADP_AUTHORIZATION_EXPIRED = "The application's authorization has expired.";
		internal const string String_ADP_TIMEOUT = "The AppUp Services Manager did not answer in time.";
		internal const string String_ADP_NO_APP_BEGIN_EVENT = "End event sent without a begin event.";
		internal const string String_ADP_BEGINEVENT_ERRORMSG = "The begin event could not be sent.";
		internal const string String_ADP_ENDEVENT_ERRORMSG = "The end event could not be sent.";
		internal const string String_ADP_UPGRADE_ERRORMSG = "The in-app upgrade failed.";
	}
}
