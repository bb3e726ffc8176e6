// Stand-in for Unity's Android bridge, not the device: a Java class is the C# class of the same full name.
using System.Reflection;

namespace UnityEngine {
    public class AndroidJavaClass {
        private readonly Type _class;

        public AndroidJavaClass(string className) {
            _class = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(className)).First(t => t != null);
        }

        public void CallStatic(string methodName, params object[] args) =>
            _class.GetMethod(methodName, BindingFlags.Static | BindingFlags.Public).Invoke(null, args);
    }
}
