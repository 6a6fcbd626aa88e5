/*
 * Fills the report fields of AbstractCrashReport from the exception held in _ex, so
 * UnhandledException must be set before any Populate method runs, as AutomatedCrashReport does.
 * Module and line come from the innermost stack frame, the message and category come from the
 * exception itself, and the error data is the stack trace text. Custom fields are rebuilt from the
 * exception's Data dictionary.
 */
using System;
using System.Collections;
using System.Diagnostics;

namespace com.intel.adp
{
	/// <summary>
	/// This is the Default Crash report class which is available where user does not implement anything.
    /// This does not leave any impact to the application.
	/// </summary>
	public class DefaultCrashReport : AbstractCrashReport
	{
		public override void PopulateModuleName()
		{
			// Passing true asks for file and line information, which is only present when debug
			// symbols are available.
			StackTrace stackTrace = new StackTrace(_ex, true);
			StackFrame stackFrame = stackTrace.GetFrame(0);
			_module = stackFrame.GetFileName();
			if (_module != null)
			{
				// Keeps only the file name: for "C:\src\Foo.cs" the last backslash is at index 6,
				// so Remove(0, 7) leaves "Foo.cs".
				int strHead = _module.LastIndexOf('\\');
				if (strHead >= 0)
				{
					_module = _module.Remove(0, (strHead + 1));
				}
			}

			// With no file information the module falls back to the assembly or object name in
			// Exception.Source.
			if (_module == null || _module == "")
			{
				_module = _ex.Source;
			}
		}

		public override void PopulateLineNumber()
		{
			StackTrace stackTrace = new StackTrace(_ex, true);
			StackFrame stackFrame = stackTrace.GetFrame(0);
			_line = (uint)stackFrame.GetFileLineNumber();  
		}

		public override void PopulateMessage()
		{
			_message = _ex.Message;
		}

		public override void PopulateCategory()
		{
			_category = _ex.GetType().ToString();
		}

		public override void PopulateErrorData()
		{
			// ErrorData only allow 4000 characters, trimming.
			if (_ex.StackTrace.Length > AdpConstants.ADP_MAX_ERR_DATASIZE)
			{
				// A 4500-character trace is cut to its first 3999 characters here.
				_errorData = _ex.StackTrace.Substring(0, AdpConstants.ADP_MAX_ERR_DATASIZE -1);
			}
			else
			{
				_errorData = _ex.StackTrace;
			}
		}

		public override void PopulateCrashReportFields()
		{
			if (_customField != null)
			{
				// Clearing first means a repeated call rebuilds the list instead of appending
				// duplicates.
				_customField.Clear();
			}
			else
			{
				_customField = new System.Collections.Generic.List<ADP_CrashReportField>();
			}

			// Adding to exception data to CustomFiled
			if (_ex.Data != null)
			{
				if(_customField!=null)
				{
					int exceptionNumber = _ex.Data.Keys.Count;
					if(exceptionNumber > 0)
					{
						ADP_CrashReportField nvp;
						foreach (DictionaryEntry kvp in _ex.Data)
						{
							// Null keys or values are sent as "unknown" so that every entry keeps
							// both a name and a value.
							if(kvp.Key != null)
								nvp.name = kvp.Key.ToString();
							else
								nvp.name = "unknown";
							if(kvp.Value != null)
								nvp.value = kvp.Value.ToString();
							else
								nvp.value = "unknown";
						
							_customField.Add(nvp);
						}
					}
				}
			}
		}
	}
}
