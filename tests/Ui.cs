using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

// The forms, the serial line and CAN_Record's static state are shared: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace IxsaNor.Tests
{
    static class Ui
    {
        /// <summary>A control or field of the program's own, as its code names it.</summary>
        public static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
        }

        /// <summary>Pumps this thread's messages until the condition holds or the time runs out.</summary>
        public static bool WaitFor(Func<bool> condition, int milliseconds = 5000)
        {
            DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
            while (!condition())
            {
                if (DateTime.Now > end)
                    return false;
                Application.DoEvents();
                Thread.Sleep(10);
            }
            return true;
        }

        /// <summary>Types the cells of one table row, from its number on, as a person edits in place.</summary>
        public static void FillRow(DataGridView table, int row, params object[] cells)
        {
            for (int i = 0; i < cells.Length; i++)
                table.Rows[row].Cells[i].Value = cells[i];
        }

        public static T OpenForm<T>() where T : Form
        {
            return Application.OpenForms.OfType<T>().LastOrDefault();
        }

        public static string MessageBoxText(Form box)
        {
            return (string)box.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(box);
        }

        /// <summary>
        /// From another thread, waits up to 10 s for a form of the type named (Mono's "DialogForm"
        /// of a file dialog, "MessageBoxForm") that the code shows modally, and answers it on its
        /// own thread.
        /// </summary>
        public static void Answer(string formType, Action<Form> answer)
        {
            Thread thread = new Thread(() =>
            {
                DateTime end = DateTime.Now.AddSeconds(10);
                while (DateTime.Now < end)
                {
                    Thread.Sleep(20);
                    try
                    {
                        Form form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == formType && f.Visible && f.IsHandleCreated);
                        if (form != null)
                        {
                            form.Invoke(new Action(() => answer(form)));
                            return;
                        }
                    }
                    catch (InvalidOperationException)
                    {
                        // the list changed while it was read, or the form's window came or went: look again
                    }
                }
            });
            thread.IsBackground = true;
            thread.Start();
        }

        /// <summary>Types the path into a file dialog's name box and presses its button, as a person would.</summary>
        public static void AnswerFileDialog(string path, string button)
        {
            Answer("DialogForm", dialog =>
            {
                dialog.Controls.OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
                dialog.Controls.OfType<Button>().First(b => b.Text == button).PerformClick();
            });
        }
    }
}
