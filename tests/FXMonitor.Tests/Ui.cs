using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;
using HTMLToolKit;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace FXMonitor.Tests
{
    /// <summary>
    /// Drives the forms through their own private handlers and answers the modal windows they open.
    /// </summary>
    internal static class Ui
    {
        private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;

        public static object Call(object target, string name, params object[] args)
        {
            Type[] types = args.Select(a => a.GetType()).ToArray();
            MethodInfo method = target.GetType().GetMethod(name, Flags, null, types, null);
            try
            {
                return method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        /// <summary>
        /// Calls an event handler such as "newToolStripMenuItem_Click" as its menu item would.
        /// </summary>
        public static void Click(Form form, string handler)
        {
            Call(form, handler, form, EventArgs.Empty);
        }

        /// <summary>
        /// Pumps messages until the condition holds or two seconds pass.
        /// </summary>
        public static void Until(Func<bool> condition)
        {
            for (int i = 0; i < 40 && !condition(); i++)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(50);
            }
        }

        public static T Get<T>(object target, string name)
        {
            return (T)target.GetType().GetField(name, Flags).GetValue(target);
        }

        public static void Set(object target, string name, object value)
        {
            target.GetType().GetField(name, Flags).SetValue(target, value);
        }

        public static ListView Rows(FormFXMonitor form)
        {
            return Get<ListView>(form, "listView1");
        }

        /// <summary>
        /// The cells of every row, tab-separated, for comparing a whole list at once.
        /// </summary>
        public static string[] Cells(FormFXMonitor form)
        {
            return Rows(form).Items.Cast<ListViewItem>()
                .Select(i => string.Join("\t", i.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text)))
                .ToArray();
        }

        /// <summary>
        /// Shows a new main window, runs the body and quits through File > Exit.
        /// </summary>
        public static void WithForm(Action<FormFXMonitor> body)
        {
            FormFXMonitor form = new FormFXMonitor();
            form.Show();
            try
            {
                body(form);
            }
            finally
            {
                Click(form, "exitToolStripMenuItem_Click");
            }
        }

        /// <summary>
        /// Runs a call that opens modal windows; each new window, in order, is handed to the next
        /// handler once its own loop runs. Every handler must have been used.
        /// </summary>
        public static void Answer(Action call, params Action<Form>[] handlers)
        {
            HashSet<Form> seen = new HashSet<Form>(Application.OpenForms.Cast<Form>());
            int nNext = 0;
            Exception failure = null;
            Timer timer = new Timer();
            timer.Interval = 50;
            timer.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                {
                    if (seen.Contains(f) || !f.Visible || nNext >= handlers.Length)
                        continue;
                    seen.Add(f);
                    Action<Form> handler = handlers[nNext++];
                    f.BeginInvoke(new Action(() =>
                    {
                        try
                        {
                            handler(f);
                        }
                        catch (Exception ex)
                        {
                            failure = failure ?? ex;
                            f.DialogResult = DialogResult.Abort;
                        }
                    }));
                }
            };
            timer.Start();
            try
            {
                call();
            }
            finally
            {
                timer.Dispose();
            }
            if (failure != null)
                ExceptionDispatchInfo.Capture(failure).Throw();
            Assert.Equal(handlers.Length, nNext);
        }

        /// <summary>
        /// Checks a message box's text, then closes it with the given answer.
        /// </summary>
        public static Action<Form> Message(string strText, DialogResult answer)
        {
            return f =>
            {
                Assert.Equal(strText, Get<string>(f, "msgbox_text"));
                f.DialogResult = answer;
            };
        }

        /// <summary>
        /// Fills FormFXTrigger with the trigger and presses OK.
        /// </summary>
        public static Action<Form> Trigger(FXTrigger trigger)
        {
            return f =>
            {
                ((FormFXTrigger)f).FxTrigger = trigger;
                Get<Button>(f, "buttonOK").PerformClick();
            };
        }

        /// <summary>
        /// Types the path into a file dialog and presses Open or Save.
        /// </summary>
        public static Action<Form> ChooseFile(string strPath)
        {
            return f =>
            {
                List<Control> all = new List<Control>();
                Collect(f, all);
                all.OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = strPath;
                all.OfType<Button>().First(b => b.Text == "Open" || b.Text == "Save").PerformClick();
            };
        }

        private static void Collect(Control parent, List<Control> all)
        {
            foreach (Control c in parent.Controls)
            {
                all.Add(c);
                Collect(c, all);
            }
        }

        /// <summary>
        /// Runs the body under another culture, such as one with a decimal comma.
        /// </summary>
        public static void InCulture(string strName, Action body)
        {
            CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo(strName);
            try
            {
                body();
            }
            finally
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        public static FXTrigger NewTrigger(ForexType pair, bool bSell, bool bGreater, double dPrice, bool bActive)
        {
            FXTrigger trigger = new FXTrigger();
            trigger.FxPair = pair;
            trigger.IsSellTriger = bSell;
            trigger.IsGreaterTrigger = bGreater;
            trigger.TriggerPrice = dPrice;
            trigger.Active = bActive;
            return trigger;
        }
    }
}
