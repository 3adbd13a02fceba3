using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using KEY_KETH.Example;

namespace KEY_KETH.Tests
{
	/// <summary>Settings files in a folder of their own, opened as the start opens them, and the dialogs they show.</summary>
	public static class Screens
	{
		public static string Settings(params string[] lines)
		{
			string folder = Path.Combine(Path.GetTempPath(), "key_keth_" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
			string path = Path.Combine(folder, "settings.txt");
			File.WriteAllLines(path, lines);
			return path;
		}

		public static Host Open(string group, params string[] lines)
		{
			return Host.Open(Settings(lines), group);
		}

		public static T Field<T>(object owner, string name)
		{
			for (Type type = owner.GetType(); type != null; type = type.BaseType)
			{
				FieldInfo field = type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
				if (field != null) return (T)field.GetValue(owner);
			}
			throw new MissingFieldException(name);
		}

		public static object Call(object owner, string name, params object[] args)
		{
			for (Type type = owner.GetType(); type != null; type = type.BaseType)
			{
				MethodInfo method = type.GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
				if (method != null) return method.Invoke(owner, args);
			}
			throw new MissingMethodException(name);
		}

		/// <summary>
		/// Runs an action that may open modal dialogs; each dialog that opens is handed to the answer,
		/// which must close it. Returns the texts of the message boxes shown, caption and message.
		/// </summary>
		public static List<string> Dialogs(Action action, Action<Form> answer)
		{
			List<string> shown = new List<string>();
			List<Form> before = new List<Form>();
			foreach (Form form in Application.OpenForms) if (form.Visible) before.Add(form);
			List<Form> handled = new List<Form>();
			Timer timer = new Timer { Interval = 50 };
			timer.Tick += delegate
			{
				foreach (Form form in new List<Form>(OpenForms()))
				{
					if (before.Contains(form) || handled.Contains(form) || !form.Visible) continue;
					handled.Add(form);
					if (form.GetType().Name.Contains("MessageBox"))
					{
						FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
						shown.Add(form.Text + ": " + (text == null ? "" : text.GetValue(form)));
					}
					answer(form);
				}
			};
			timer.Start();
			try
			{
				action();
			}
			finally
			{
				timer.Stop();
				timer.Dispose();
			}
			return shown;
		}

		/// <summary>Answers every dialog with OK (a file dialog with its Open or Save button).</summary>
		public static List<string> Ok(Action action)
		{
			return Dialogs(action, form =>
			{
				Button accept = FileDialogButton(form);
				if (accept != null) accept.PerformClick();
				else form.DialogResult = DialogResult.OK;
			});
		}

		private static Button FileDialogButton(Control parent)
		{
			foreach (Control child in parent.Controls)
			{
				string text = child.Text.Replace("&", "");
				if (child is Button && (text == "Open" || text == "Save")) return (Button)child;
				Button found = FileDialogButton(child);
				if (found != null) return found;
			}
			return null;
		}

		private static IEnumerable<Form> OpenForms()
		{
			foreach (Form form in Application.OpenForms) yield return form;
		}
	}
}
