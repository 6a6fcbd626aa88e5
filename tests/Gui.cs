using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using scans;
using Xunit;

/// <summary>
/// Runs aidScans' main form as its Main does, on a thread of its own, and lets a test call its
/// handlers there and answer the dialogs that they open.
/// </summary>
static class Gui
{
	/// <summary>
	/// Runs the calling test in a new process of this assembly, where the main form starts as the program starts it.
	/// </summary>
	public static void InProgram(Action test, [CallerMemberName] string method = null)
	{
		if (Environment.GetEnvironmentVariable("AIDSCANS_TEST") == method)
		{
			Start();
			test();
			return;
		}
		string self = new Uri(typeof(Gui).Assembly.CodeBase).LocalPath;
		ProcessStartInfo start = new ProcessStartInfo(Type.GetType("Mono.Runtime") != null ? "mono" : self);
		start.Arguments = (Type.GetType("Mono.Runtime") != null ? "--debug \"" + self + "\" " : "") + new StackFrame(1).GetMethod().DeclaringType.FullName;
		start.EnvironmentVariables["AIDSCANS_TEST"] = method;
		// a home of its own: Mono's file dialogs keep their settings there
		start.EnvironmentVariables["HOME"] = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
		start.UseShellExecute = false;
		start.RedirectStandardOutput = start.RedirectStandardError = true;
		// Mono's Windows Forms now and then dies under Xvfb before it prints anything: such a run is tried again
		for (int attempt = 0; ; attempt++)
		{
			string output = RunChild(start);
			if (output.Trim().Length > 0 || attempt == 1)
			{
				Assert.True(output.Contains(Passed), output);
				return;
			}
		}
	}

	static string RunChild(ProcessStartInfo start)
	{
		System.Text.StringBuilder output = new System.Text.StringBuilder();
		using (Process child = new Process())
		{
			child.StartInfo = start;
			child.OutputDataReceived += (sender, e) => { lock (output) output.AppendLine(e.Data); };
			child.ErrorDataReceived += (sender, e) => { lock (output) output.AppendLine(e.Data); };
			child.Start();
			child.BeginOutputReadLine();
			child.BeginErrorReadLine();
			Stopwatch time = Stopwatch.StartNew();
			while (!child.HasExited && time.Elapsed.TotalSeconds < 120 && !Text(output).Contains(Passed))
				Thread.Sleep(50);
			try
			{
				child.Kill();
			}
			catch (InvalidOperationException)
			{
				// it has exited
			}
			catch (System.ComponentModel.Win32Exception)
			{
				// it exited as it was killed: Mono finds no such process
			}
			child.WaitForExit();
			return Text(output);
		}
	}

	static string Text(System.Text.StringBuilder output)
	{
		lock (output)
			return output.ToString();
	}

	/// <summary>
	/// The process that InProgram starts: runs the test named by AIDSCANS_TEST of the class given.
	/// </summary>
	static int Main(string[] args)
	{
		try
		{
			Type type = typeof(Gui).Assembly.GetType(args[0]);
			type.GetMethod(Environment.GetEnvironmentVariable("AIDSCANS_TEST")).Invoke(Activator.CreateInstance(type), null);
			// Mono's Windows Forms may fail while the process shuts down: the parent reads this line instead
			Console.WriteLine(Passed);
			Console.Out.Flush();
			Environment.Exit(0);
			return 0;
		}
		catch (TargetInvocationException e)
		{
			Console.WriteLine(e.InnerException);
			return 1;
		}
	}

	public static Form1 Form;
	public static string StartDialog;

	/// <summary>
	/// Starts the main form as Form1.Main does, and closes the dialog that it opens at its first start.
	/// </summary>
	static void Start()
	{
		File.Delete(Path.Combine(Application.StartupPath, "firstTime.done"));
		Form1 form = null;
		Thread thread = new Thread(() =>
		{
			form = (Form1)typeof(Form1).GetField("mainForm", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
			Application.Run(form);
		});
		thread.SetApartmentState(ApartmentState.STA);
		thread.IsBackground = true;
		thread.Start();
		while (form == null || !form.IsHandleCreated)
			Thread.Sleep(50);
		Form = form;
		Form dialog = WaitForDialog();
		StartDialog = dialog.GetType().Name;
		Close(dialog, DialogResult.OK);
	}

	const string Passed = "aidScans test passed";

	/// <summary>
	/// Answers the dialog and waits until it has gone.
	/// </summary>
	static void Close(Form dialog, DialogResult result)
	{
		Run(() => dialog.DialogResult = result);
		while (Run(() => dialog.Visible))
			Thread.Sleep(20);
		Thread.Sleep(200);
	}

	public static T Run<T>(Func<T> f)
	{
		return (T)Form.Invoke(f);
	}

	public static void Run(Action a)
	{
		Form.Invoke(a);
	}

	public static object Field(string name)
	{
		return Run(() => typeof(Form1).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public).GetValue(Form));
	}

	public static T Field<T>(object owner, string name)
	{
		for (Type type = owner.GetType(); ; type = type.BaseType)
		{
			FieldInfo field = type.GetField(name, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public);
			if (field != null)
				return (T)field.GetValue(owner);
		}
	}

	/// <summary>
	/// Clicks a menu item or a tool button of the main form; each answer handles, in turn, a dialog that the click opens.
	/// </summary>
	public static void Click(string item, params Action<Form>[] answers)
	{
		Answered(() => ((ToolStripItem)typeof(Form1).GetField(item, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Form)).PerformClick(), answers);
	}

	/// <summary>
	/// The modal dialog that is open now.
	/// </summary>
	public static Form WaitForDialog()
	{
		for (int i = 0; i < 400; i++)
		{
			Form dialog = Run(() =>
			{
				foreach (Form f in Application.OpenForms)
					if (f != Form && f.Visible && f.Modal)
						return f;
				return null;
			});
			if (dialog != null)
				return dialog;
			Thread.Sleep(50);
		}
		throw new TimeoutException("no dialog opened");
	}

	/// <summary>
	/// Picks the files in the open or save dialog of the main form's field, under its filter of the given description.
	/// </summary>
	public static Action<Form> Files(string dialogField, string filter, params string[] paths)
	{
		return dialog =>
		{
			FileDialog files = (FileDialog)Field(dialogField);
			string[] parts = files.Filter.Split('|');
			ComboBox types = Field<ComboBox>(files, "fileTypeComboBox");
			types.SelectedIndex = Array.FindIndex(parts, p => p.Trim() == filter) / 2;
			Field<ComboBox>(files, "fileNameComboBox").Text = paths.Length == 1 ? paths[0] : "\"" + string.Join("\" \"", paths) + "\"";
			Field<Button>(files, "openSaveButton").PerformClick();
		};
	}

	/// <summary>
	/// Calls a handler of the main form's current tool, as a press or a move on slice index does.
	/// </summary>
	public static void Tool(bool press, int index, int x, int y, params Action<Form>[] answers)
	{
		ToolHandler tool = (ToolHandler)Field("CurrentToolHandler");
		MousePosition handler = press ? tool.OnMouseDown : tool.OnMouseMove;
		Answered(() => handler(index, x, y), answers);
	}

	/// <summary>
	/// Runs the action on the form's thread; each answer handles, in turn, a dialog that it opens.
	/// </summary>
	public static void Answered(Action action, params Action<Form>[] answers)
	{
		IAsyncResult call = Form.BeginInvoke(action);
		foreach (Action<Form> answer in answers)
		{
			Form dialog = WaitForDialog();
			Run(() => answer(dialog));
			while (Run(() => dialog.Visible))
				Thread.Sleep(20);
			Thread.Sleep(200);
		}
		Form.EndInvoke(call);
	}

	/// <summary>
	/// The text of a message box, which is then closed with the given answer.
	/// </summary>
	public static Action<Form> Message(Action<string> check, DialogResult result = DialogResult.OK)
	{
		return box =>
		{
			check(Field<string>(box, "msgbox_text"));
			box.DialogResult = result;
		};
	}

	public static System.Collections.Generic.IEnumerable<Control> AllControls(Control parent)
	{
		foreach (Control c in parent.Controls)
		{
			yield return c;
			foreach (Control child in AllControls(c))
				yield return child;
		}
	}
}

[CollectionDefinition("Gui", DisableParallelization = true)]
public class GuiCollection
{
}
