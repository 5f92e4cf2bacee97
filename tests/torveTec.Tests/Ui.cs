using System.Reflection;

namespace torveTec.Tests
{
    internal static class Ui
    {
        /// <summary>Calls a control's protected handler, as Windows Forms does when the user acts.</summary>
        public static object Call(object target, string method, params object[] args)
        {
            for (System.Type t = target.GetType(); t != null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == method && m.GetParameters().Length == args.Length)
                        return m.Invoke(target, args);
            }
            throw new System.MissingMethodException(target.GetType().Name, method);
        }

        /// <summary>Pumps messages until done holds or ms have passed, and says whether it holds.</summary>
        public static bool Until(System.Func<bool> done, int ms = 5000)
        {
            System.DateTime end = System.DateTime.Now.AddMilliseconds(ms);
            while (!done() && System.DateTime.Now < end)
            {
                System.Windows.Forms.Application.DoEvents();
                System.Threading.Thread.Sleep(5);
            }
            return done();
        }
    }
}
