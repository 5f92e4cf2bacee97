using System.Reflection;

namespace torveTec.Tests
{
    /// <summary>Calls a control's protected handler, as Windows Forms does when the user acts.</summary>
    internal static class Ui
    {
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
    }
}
