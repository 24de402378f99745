using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

// Runs the programs' forms on one UI thread for all tests, and answers their modal dialogs:
// message boxes are recorded ("caption: text") and answered from Answers (OK or Yes when empty);
// other dialogs go to OnDialog, which the test sets.
public static class Ui
{
	static readonly BlockingCollection<Action> Work = new BlockingCollection<Action>();
	static Thread thread;
	public static readonly List<string> Messages = new List<string>();
	public static readonly Queue<DialogResult> Answers = new Queue<DialogResult>();
	public static Action<Form> OnDialog;
	static readonly HashSet<Form> Seen = new HashSet<Form>();

	public static void Run(Action action)
	{
		lock (Work)
		{
			if (thread == null)
			{
				thread = new Thread(Loop);
				thread.IsBackground = true;
				thread.SetApartmentState(ApartmentState.STA);
				thread.Start();
			}
		}
		Exception failure = null;
		using (ManualResetEvent done = new ManualResetEvent(false))
		{
			Work.Add(delegate
			{
				// A timer of its own for each run: the programs' Application.Exit stops the ones before.
				System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
				timer.Interval = 50;
				timer.Tick += delegate { AnswerDialogs(); };
				timer.Start();
				try { action(); Application.DoEvents(); }
				catch (Exception e) { failure = e; }
				finally { timer.Dispose(); done.Set(); }
			});
			if (!done.WaitOne(60000))
				throw new TimeoutException("The UI thread did not finish in time");
		}
		if (failure != null)
			throw new Exception("On the UI thread: " + failure.Message, failure);
	}

	static void Loop()
	{
		foreach (Action action in Work.GetConsumingEnumerable())
			action();
	}

	static void AnswerDialogs()
	{
		foreach (Form form in new List<Form>(OpenForms()))
		{
			if (!form.Modal || !form.Visible || Seen.Contains(form))
				continue;
			Seen.Add(form);
			FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
			if (text != null)
			{
				Messages.Add(form.Text + ": " + text.GetValue(form));
				form.DialogResult = Answers.Count > 0 ? Answers.Dequeue() : DialogResult.OK;
			}
			else if (OnDialog != null)
			{
				// Posted, so that dialogs the handler opens in turn are answered too.
				Action<Form> handler = OnDialog;
				form.BeginInvoke((MethodInvoker)delegate { handler(form); });
			}
		}
	}

	public static List<Form> OpenForms()
	{
		List<Form> forms = new List<Form>();
		foreach (Form form in Application.OpenForms)
			forms.Add(form);
		return forms;
	}

	public static T Field<T>(object owner, string name)
	{
		return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(owner);
	}

	// Clicks a button or menu item of a form, through the event wiring the form made.
	public static void Click(object owner, string name)
	{
		object control = Field<object>(owner, name);
		if (control is MenuItem)
			((MenuItem)control).PerformClick();
		else
			Call(control, "OnClick", EventArgs.Empty);
	}

	// Types a key into the focused control, down then up, as the window system hands it over.
	public static void Type(Control focused, Keys key)
	{
		foreach (int message in new int[] { 0x100, 0x101 })
			Call(focused, "ProcessKeyMessage", Message.Create(focused.Handle, message, (IntPtr)key, IntPtr.Zero));
	}

	public static object Call(object owner, string method, params object[] args)
	{
		for (Type type = owner.GetType(); type != null; type = type.BaseType)
		{
			MethodInfo info = type.GetMethod(method, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
			if (info != null && info.GetParameters().Length == args.Length)
				return info.Invoke(owner, args);
		}
		throw new MissingMethodException(owner.GetType().Name, method);
	}

	public static void CloseAll()
	{
		foreach (Form form in OpenForms())
		{
			form.Hide();
			form.Dispose();
		}
		Seen.Clear();
	}
}
