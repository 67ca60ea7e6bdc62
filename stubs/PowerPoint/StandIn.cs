// Stands in for PowerPoint's object model: the Application and every object, collection and event that
// the add-in reaches from it is one of these proxies over its Office interface. A property keeps what
// is set on it (the host sets the read-only ones), a getter or indexer hands out the same object each
// time (an object that a property hands out has its owner as Parent), a collection holds what its Add*
// methods make (at the Index given, with the collection's Parent as theirs) and the names and values
// that a void Add(name, value) keeps until Delete(name), a text frame HasText when its TextRange has
// text, a slide's SlideIndex is its place, Select on a slide shows it in its presentation's window, and
// the handlers that are added to an event are kept so that the host can raise it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;

namespace PowerPoint
{
    internal sealed class StandIn : RealProxy
    {
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();
        private readonly Dictionary<string, Delegate> handlers = new Dictionary<string, Delegate>();
        private readonly Type type;
        private StandIn holder;

        public StandIn(Type type) : base(type)
        {
            this.type = type;
            Items = new List<object>();
            Calls = new Dictionary<string, Func<object[], object>>();
        }

        /// <summary>
        /// The members of a collection, in order; indexes from 1, as in Office.
        /// </summary>
        public List<object> Items { get; private set; }

        /// <summary>
        /// What the host does for a method, by name.
        /// </summary>
        public Dictionary<string, Func<object[], object>> Calls { get; private set; }

        public object Object
        {
            get { return GetTransparentProxy(); }
        }

        public static StandIn Of(object proxy)
        {
            return (StandIn)RemotingServices.GetRealProxy(proxy);
        }

        /// <summary>
        /// Reads a property as the add-in does, through the proxy.
        /// </summary>
        public object Get(string name, params object[] index)
        {
            return Method("get_" + name).Invoke(Object, index);
        }

        /// <summary>
        /// A new object of the type that the method of this name hands out.
        /// </summary>
        public object Create(string method)
        {
            return New(Method(method).ReturnType);
        }

        public void Set(string name, object value)
        {
            values[name] = value;
        }

        /// <summary>
        /// Raises the event with these arguments, and hands them back (a handler may set a ref one).
        /// </summary>
        public object[] Raise(string name, params object[] args)
        {
            Delegate handler;
            if (handlers.TryGetValue(name, out handler) && handler != null)
                foreach (Delegate d in handler.GetInvocationList())
                    d.Method.Invoke(d.Target, args);
            return args;
        }

        public override IMessage Invoke(IMessage msg)
        {
            IMethodCallMessage call = (IMethodCallMessage)msg;
            MethodInfo method = (MethodInfo)call.MethodBase;
            string name = method.Name;
            object[] args = call.Args;
            object result = null;
            Func<object[], object> host;
            if (Calls.TryGetValue(name, out host))
                result = host(args);
            else if (name == "GetHashCode")
                result = RuntimeHelpers.GetHashCode(Object);
            else if (name == "Equals")
                result = ReferenceEquals(Object, args[0]);
            else if (name == "ToString")
                result = type.Name;
            else if (name.StartsWith("add_") || name.StartsWith("remove_"))
            {
                string e = name.Substring(name.IndexOf('_') + 1);
                Delegate d;
                handlers.TryGetValue(e, out d);
                handlers[e] = name[0] == 'a' ? Delegate.Combine(d, (Delegate)args[0]) : Delegate.Remove(d, (Delegate)args[0]);
            }
            else if (name.StartsWith("set_"))
                values[Key(name.Substring(4), args.Take(args.Length - 1))] = args[args.Length - 1];
            else if (name.StartsWith("Add") && method.ReturnType == typeof(void))
            {
                values[Key("Item", args.Take(1))] = args[1];
                Items.Remove(args[0]);
                Items.Add(args[0]);
            }
            else if (name == "Delete" && args.Length == 1)
            {
                values.Remove(Key("Item", args));
                Items.Remove(args[0]);
            }
            else if (name.StartsWith("Add") && method.ReturnType.IsInterface)
            {
                result = New(method.ReturnType);
                StandIn item = Of(result);
                item.holder = this;
                object parent;
                if (values.TryGetValue("Parent", out parent))
                    item.values["Parent"] = parent;
                ParameterInfo at = method.GetParameters().FirstOrDefault(p => p.Name == "Index");
                Items.Insert(at == null ? Items.Count : (int)args[at.Position] - 1, result);
            }
            else if (name == "get_HasText" && !values.ContainsKey("HasText"))
                result = string.IsNullOrEmpty(((Microsoft.Office.Interop.PowerPoint.TextFrame)Object).TextRange.Text) ? Microsoft.Office.Core.MsoTriState.msoFalse : Microsoft.Office.Core.MsoTriState.msoTrue;
            else if (name == "get_SlideIndex" && holder != null)
                result = holder.Items.IndexOf(Object) + 1;
            else if (name == "Select" && type == typeof(Microsoft.Office.Interop.PowerPoint.Slide))
                Of(Of(Of(Of(values["Parent"]).Get("Windows")).Get("Item", 1)).Get("View")).Set("Slide", Object);
            else if (name == "GetEnumerator")
                result = Items.ToList().GetEnumerator();
            else if (name == "get_Count" && !values.ContainsKey("Count"))
                result = Items.Count;
            else if ((name == "get_Item" || name == "Item") && args.Length == 1 && args[0] is int && (int)args[0] >= 1 && (int)args[0] <= Items.Count)
                result = Items[(int)args[0] - 1];
            else
            {
                bool getter = name.StartsWith("get_");
                string key = Key(getter ? name.Substring(4) : name, args);
                if (!values.TryGetValue(key, out result))
                {
                    result = New(method.ReturnType);
                    if (getter || name == "Item")
                        values[key] = result;
                    if (getter && name != "get_Item" && method.ReturnType.IsInterface)
                        Of(result).values["Parent"] = Object;
                }
            }
            return new ReturnMessage(result, args, args.Length, call.LogicalCallContext, call);
        }

        private MethodInfo Method(string name)
        {
            return new[] { type }.Concat(type.GetInterfaces()).SelectMany(t => t.GetMethods()).First(m => m.Name == name);
        }

        private static string Key(string name, IEnumerable<object> args)
        {
            return args.Any() ? name + "[" + string.Join(",", args) + "]" : name;
        }

        private static object New(Type type)
        {
            if (type == typeof(string))
                return "";
            if (type.IsInterface)
                return new StandIn(type).Object;
            if (type.IsValueType && type != typeof(void))
                return Activator.CreateInstance(type);
            return null;
        }
    }
}
