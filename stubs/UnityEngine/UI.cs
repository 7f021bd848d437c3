// Plain stand-in for the Unity engine (not Unity's code): the UI components and UnityEvent.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    /// <summary>A call set up in the editor: a method by name on a target, with fixed arguments.</summary>
    public sealed class PersistentCall
    {
        internal readonly Object target;
        internal readonly string methodName;
        internal readonly object[] arguments;
        public PersistentCall(Object target, string methodName, object[] arguments)
        {
            this.target = target;
            this.methodName = methodName;
            this.arguments = arguments;
        }
    }

    public abstract class UnityEventBase
    {
        internal readonly List<PersistentCall> persistentCalls = new List<PersistentCall>();

        /// <summary>The editor's part: binds a persistent call, which Instantiate copies and retargets.</summary>
        public void AddPersistentCall(Object target, string methodName, params object[] arguments) =>
            persistentCalls.Add(new PersistentCall(target, methodName, arguments));

        protected void InvokePersistent()
        {
            foreach (PersistentCall call in persistentCalls.ToArray())
            {
                if (Object.IsNull(call.target)) continue;
                System.Reflection.MethodInfo m = call.target.GetType().GetMethods(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic)
                    .First(x => x.Name == call.methodName && x.GetParameters().Length == call.arguments.Length);
                try { m.Invoke(call.target, call.arguments); }
                catch (System.Reflection.TargetInvocationException e) { UnityPlayer.LogException(e.InnerException); }
            }
        }
    }

    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);

        public void Invoke()
        {
            InvokePersistent();
            foreach (UnityAction a in listeners.ToArray())
            {
                try { a(); }
                catch (System.Exception e) { UnityPlayer.LogException(e); }
            }
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        /// <summary>
        /// Invoke ignores its argument and runs only the persistent calls, while Unity's
        /// UnityEvent&lt;T0&gt; passes the argument to its listeners.
        /// </summary>
        public void Invoke(T0 arg) => InvokePersistent();
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
        public float fillAmount = 1f;
        public Color color = new Color(1f, 1f, 1f, 1f);
    }

    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Button : Behaviour
    {
        public UnityEvent onClick = new UnityEvent();
        /// <summary>
        /// Gives the Image on the same object, while Unity's Button.image is the button's target
        /// graphic, which may lie elsewhere.
        /// </summary>
        public Image image => GetComponent<Image>();
    }

    public class InputField : Behaviour
    {
        public string text = "";
        public UnityEvent<string> onEndEdit = new UnityEvent<string>();
    }

    public class ScrollRect : Behaviour
    {
        public float horizontalNormalizedPosition;
        public float verticalNormalizedPosition;
    }
}
