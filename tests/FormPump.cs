using System;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

// The forms share one display connection under Mono, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Dordetro.SitemapGen.Tests
{
    internal static class FormPump
    {
        /// <summary>
        /// Handles window messages until done() is true or the seconds pass.
        /// </summary>
        public static bool Until(Func<bool> done, int seconds = 30)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (!done() && DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
            return done();
        }

        public static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true)[0];
        }

        public static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
        }

        public static string ErrorOf(Control control)
        {
            return Dordetro.Common.Forms.ControlValidator.Instance._ErrorProvider.GetError(control);
        }
    }
}
