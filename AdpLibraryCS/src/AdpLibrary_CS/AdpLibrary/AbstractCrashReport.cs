using System;
using System.Collections.Generic;

namespace com.intel.adp
{
	/// <summary>
	/// Abstract crash report class.
	/// </summary>
	public abstract class AbstractCrashReport
	{
		#region member variables

		// Mandatory field will have default value to use if the user decided not to
		// report. Module(Class) name where the crash occurred.
		protected String _module;
		// Error line number where crash occurred.
		protected uint _line;
		// User friendly message.
		protected String _message;
		// Crash category.
		protected String _category;
		// Errors that caused system crash.
		protected String _errorData;

		// Custom fields as name value pairs.
		protected List<ADP_CrashReportField> _customField;

		// Unhandled exception used to prepare the crash report
		protected Exception _ex;

		#endregion

		/// <summary>
		/// Called by AdpApplication in this order: module, line, category, message, error data,
		/// fields. UnhandledException is always set first, and implementations read the exception
		/// from _ex.
		/// </summary>
		public abstract void PopulateModuleName();
		public abstract void PopulateLineNumber();
		public abstract void PopulateMessage();
		public abstract void PopulateCategory();
		public abstract void PopulateErrorData();
		public abstract void PopulateCrashReportFields();

		/// <summary>
		/// The list exists from construction, so CustomFiled is non-null unless a subclass replaces
		/// it.
		/// </summary>
		public AbstractCrashReport()
		{
			// Still can use un-populated CustomFiled as name value pair.
			_customField = new List<ADP_CrashReportField>();
		}

		// Exception that caused the crash.
		public System.Exception UnhandledException
		{
			// Setting a new exception does not clear the values of an earlier report; each
			// Populate call overwrites only its own field.
			set { _ex = value; }
			get { return _ex; }
		}

		#region internal accessors

        /// <summary>
        /// Accesor
        /// </summary>
        internal String Module
        {
            get { return this._module; }
        }

        /// <summary>
        /// Accesor
        /// </summary>
        internal uint Line
        {
            get { return this._line; }
        }

        /// <summary>
        /// Accesor
        /// </summary>
        internal String Message
        {
            get { return this._message; }
        }

        /// <summary>
        /// Accesor
        /// </summary>
        internal String Category
        {
            get { return _category; }
        }

		/// <summary>
		/// Accesor
		/// </summary>
		internal String ErrorData
		{
			get { return _errorData; }
		}

		/// <summary>
		/// Accesor
		/// </summary>
		internal List<ADP_CrashReportField> CustomFiled
		{
			get { return _customField; }
		}

		#endregion // internal accessors
	}
}
