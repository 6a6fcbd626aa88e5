using System;
using System.Reflection;
using com.intel.adp;
using Xunit;

public class AdpLibraryTests
{
	[Fact]
	public void TheLicenceServerStandInRefusesTheApplication()
	{
		ServicesManagerStandIn standIn = ServicesManagerStandIn.Start(8888);
		try
		{
			UnauthorizedException e = Assert.Throws<UnauthorizedException>(() => new AdpApplication(AdpConstants.ADP_DEBUG_APPLICATIONID));
			Assert.Equal(ADP_RET_CODE.ADP_NOT_AUTHORIZED, e.Code);
		}
		finally
		{
			standIn.Stop();
		}
	}

	[Fact]
	public void WithNoDispatcherListeningTheServicesManagerIsNotAvailable()
	{
		InitializationException e = Assert.Throws<InitializationException>(() => new AdpApplication(AdpConstants.ADP_DEBUG_APPLICATIONID));
		Assert.Equal(ADP_RET_CODE.ADP_NOT_AVAILABLE, e.Code);
	}

	[Fact]
	public void AnApplicationIdPrintsAsDashedHex()
	{
		Assert.Equal("01234567-89AB-CDEF-0246-8ACE13579BDF", new AdpApplicationId(0x01234567, 0x89ABCDEF, 0x02468ACE, 0x13579BDF).ToString());
	}

	[Fact]
	public void PastAndUnparsableTimeStampsAreExpired()
	{
		MethodInfo isExpired = typeof(AdpApplication).Assembly.GetType("com.intel.adp.Utilities").GetMethod("IsExpired");
		Func<string, bool> expired = stamp => (bool)isExpired.Invoke(null, new object[] { stamp });

		Assert.True(expired(DateTime.UtcNow.AddDays(-1).ToString("s")));
		Assert.False(expired(DateTime.UtcNow.AddDays(1).ToString("s")));
		Assert.True(expired("not a time"));
	}

	class ReadableCrashReport : DefaultCrashReport
	{
		public string Module { get { return _module; } }
		public uint Line { get { return _line; } }
		public string Category { get { return _category; } }
		public string Message { get { return _message; } }
		public string ErrorData { get { return _errorData; } }
		public System.Collections.Generic.List<ADP_CrashReportField> Fields { get { return _customField; } }
	}

	[Fact]
	public void TheDefaultCrashReportIsFilledFromTheException()
	{
		ReadableCrashReport report = new ReadableCrashReport();
		try
		{
			InvalidOperationException thrown = new InvalidOperationException("broken");
			thrown.Data["slice"] = 7;
			throw thrown;
		}
		catch (Exception e)
		{
			report.UnhandledException = e;
		}

		report.PopulateModuleName();
		report.PopulateLineNumber();
		report.PopulateCategory();
		report.PopulateMessage();
		report.PopulateErrorData();
		report.PopulateCrashReportFields();

		// without line information (Mono run without --debug) the module is the exception's source
		if (report.Line > 0)
			Assert.EndsWith("AdpLibraryTests.cs", report.Module);
		else
			Assert.Equal("Tests", report.Module);
		Assert.Equal("System.InvalidOperationException", report.Category);
		Assert.Equal("broken", report.Message);
		Assert.Contains("TheDefaultCrashReportIsFilledFromTheException", report.ErrorData);
		ADP_CrashReportField field = Assert.Single(report.Fields);
		Assert.Equal(("slice", "7"), (field.name, field.value));
	}
}
