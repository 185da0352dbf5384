// Stands in for the JNI runtime the Java bindings call (Java.Interop JniPeerMembers/JniType/JniObjectReference/JniArgumentValue, Android.Runtime JNIEnv/JNINativeWrapper/JValue/XAPeerMembers/RegisterAttribute, Java.Lang.Object's peer members): a handle stands for an object in a table, a Java method named by its JNI name and signature runs on the stand-in of its Java class (AuthSdk.cs, UuidLib.cs), and Java's calls into managed Java objects go through their [Register] connectors as Java would call them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using Android.Runtime;
using Java.Interop;

namespace Java.Interop
{
	public struct JniObjectReference
	{
		public JniObjectReference(IntPtr handle)
		{
			Handle = handle;
		}

		public IntPtr Handle { get; }
	}

	/// <summary>
	/// Holds only a boolean or a handle; the Java.Interop struct also takes byte, char, short, int,
	/// long, float and double values, which ParameterKinds rejects here.
	/// </summary>
	[StructLayout(LayoutKind.Explicit)]
	public struct JniArgumentValue
	{
		[FieldOffset(0)] bool z;
		[FieldOffset(0)] IntPtr l;

		public JniArgumentValue(bool value)
		{
			this = default;
			z = value;
		}

		public JniArgumentValue(IntPtr value)
		{
			this = default;
			l = value;
		}

		internal bool Z
		{
			get { return z; }
		}

		internal IntPtr L
		{
			get { return l; }
		}
	}

	public sealed class JniType
	{
		internal JniType(string name)
		{
			Name = name;
			// An unknown class name is not an error here: ForName defines an empty class under
			// java/lang/Object, where a real JNI class lookup throws NoClassDefFoundError.
			PeerReference = new JniObjectReference(JniTable.NewRef(JavaClass.ForName(name)));
		}

		public string Name { get; }

		public JniObjectReference PeerReference { get; }
	}

	/// <summary>The members of one Java class, reached by "name.signature" strings.</summary>
	public class JniPeerMembers
	{
		JniType peerType;

		public JniPeerMembers(string jniPeerTypeName, Type managedPeerType)
		{
			JniPeerTypeName = jniPeerTypeName;
			ManagedPeerType = managedPeerType;
			InstanceMethods = new JniInstanceMethods(this);
			StaticMethods = new JniStaticMethods(this);
			InstanceFields = new JniInstanceFields(this);
			StaticFields = new JniStaticFields(this);
		}

		internal string JniPeerTypeName { get; }

		public Type ManagedPeerType { get; }

		public JniType JniPeerType
		{
			get
			{
				lock (this)
				{
					return peerType ??= new JniType(JniPeerTypeName);
				}
			}
		}

		public JniInstanceMethods InstanceMethods { get; }

		public JniStaticMethods StaticMethods { get; }

		public JniInstanceFields InstanceFields { get; }

		public JniStaticFields StaticFields { get; }

		internal JavaClass Class
		{
			get { return JavaClass.ForName(JniPeerTypeName); }
		}

		static object TargetOf(IJavaPeerable self)
		{
			return JniTable.Get(((IJavaObject)self).Handle);
		}

		public sealed class JniInstanceMethods
		{
			readonly JniPeerMembers members;

			internal JniInstanceMethods(JniPeerMembers members)
			{
				this.members = members;
			}

			/// <summary>Allocates the Java object; its constructor runs in FinishCreateInstance, once the peer holds the handle.</summary>
			public unsafe JniObjectReference StartCreateInstance(string constructorSignature, Type declaringType, JniArgumentValue* parameters)
			{
				// Unlike Java.Interop, which constructs a subclass's Java object right away with
				// this signature and these arguments, this only allocates it; both are used later,
				// in FinishCreateInstance.
				JavaClass cls = declaringType == members.ManagedPeerType ? members.Class : JavaClass.ForType(declaringType);
				return new JniObjectReference(JniTable.NewRef(new JavaObject(cls)));
			}

			public unsafe void FinishCreateInstance(string constructorSignature, IJavaPeerable self, JniArgumentValue* parameters)
			{
				JavaObject o = (JavaObject)TargetOf(self);
				o.Bind((Java.Lang.Object)self);
				o.Class.Construct(o, constructorSignature, JavaCalls.Arguments(constructorSignature, parameters));
			}

			public unsafe JniObjectReference InvokeVirtualObjectMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters)
			{
				object result = JavaCalls.Invoke(TargetOf(self), encodedMember, JavaCalls.Arguments(encodedMember, parameters));
				return new JniObjectReference(JniTable.NewRef(result));
			}

			public unsafe bool InvokeVirtualBooleanMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters)
			{
				return (bool)JavaCalls.Invoke(TargetOf(self), encodedMember, JavaCalls.Arguments(encodedMember, parameters));
			}

			public unsafe void InvokeVirtualVoidMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters)
			{
				JavaCalls.Invoke(TargetOf(self), encodedMember, JavaCalls.Arguments(encodedMember, parameters));
			}
		}

		public sealed class JniStaticMethods
		{
			readonly JniPeerMembers members;

			internal JniStaticMethods(JniPeerMembers members)
			{
				this.members = members;
			}

			public unsafe JniObjectReference InvokeObjectMethod(string encodedMember, JniArgumentValue* parameters)
			{
				object result = members.Class.InvokeStatic(encodedMember, JavaCalls.Arguments(encodedMember, parameters));
				return new JniObjectReference(JniTable.NewRef(result));
			}
		}

		public sealed class JniInstanceFields
		{
			readonly JniPeerMembers members;

			internal JniInstanceFields(JniPeerMembers members)
			{
				this.members = members;
			}

			public JniObjectReference GetObjectValue(string encodedMember, IJavaPeerable self)
			{
				JavaObject o = (JavaObject)TargetOf(self);
				lock (o.Fields)
				{
					// Any field name, declared or not, reads as null until it is set; JNI's field
					// lookup throws NoSuchFieldError for a field the class does not have.
					o.Fields.TryGetValue(JavaCalls.NameOf(encodedMember), out object value);
					return new JniObjectReference(JniTable.NewRef(value));
				}
			}

			public void SetValue(string encodedMember, IJavaPeerable self, JniObjectReference value)
			{
				JavaObject o = (JavaObject)TargetOf(self);
				lock (o.Fields)
				{
					// Setting an undeclared field simply adds it to the object's dictionary, where
					// JNI throws NoSuchFieldError.
					o.Fields[JavaCalls.NameOf(encodedMember)] = JniTable.Get(value.Handle);
				}
			}
		}

		public sealed class JniStaticFields
		{
			readonly JniPeerMembers members;

			internal JniStaticFields(JniPeerMembers members)
			{
				this.members = members;
			}

			public JniObjectReference GetObjectValue(string encodedMember)
			{
				return new JniObjectReference(JniTable.NewRef(members.Class.GetStatic(JavaCalls.NameOf(encodedMember))));
			}
		}
	}

	/// <summary>
	/// The reference table: a handle stands for a Java-side object (a string, an array, a class, a method id,
	/// a stand-in's JavaObject) or for a managed Java object (a Java.Lang.Object, which is its own Java object).
	/// A peer's own handle that is not in the table is its Java.Lang.Object.
	/// </summary>
	internal static class JniTable
	{
		static readonly Dictionary<IntPtr, object> refs = new Dictionary<IntPtr, object>();

		public static IntPtr NewRef(object target)
		{
			if (target == null)
			{
				return IntPtr.Zero;
			}
			IntPtr handle = Java.Lang.Object.NewHandle();
			lock (refs)
			{
				refs[handle] = target;
			}
			return handle;
		}

		public static object Get(IntPtr handle)
		{
			if (handle == IntPtr.Zero)
			{
				return null;
			}
			lock (refs)
			{
				if (refs.TryGetValue(handle, out object target))
				{
					return target;
				}
			}
			return Java.Lang.Object.PeekObject(handle);
		}

		public static void Delete(IntPtr handle)
		{
			lock (refs)
			{
				refs.Remove(handle);
			}
		}

		/// <summary>Every object Java can reach now: the targets of live references and the live managed peers, once each.</summary>
		public static List<object> LiveObjects()
		{
			var seen = new HashSet<object>(ReferenceEqualityComparer.Instance);
			var list = new List<object>();
			foreach (Java.Lang.Object peer in Java.Lang.Object.LivePeers())
			{
				object target = Get(peer.Handle);
				if (target != null && seen.Add(target))
				{
					list.Add(target);
				}
			}
			lock (refs)
			{
				foreach (object target in refs.Values)
				{
					if ((target is JavaObject || target is Java.Lang.Object) && seen.Add(target))
					{
						list.Add(target);
					}
				}
			}
			return list;
		}
	}

	/// <summary>A Java method id (GetMethodID): the method's name and signature.</summary>
	internal sealed class JavaMethodId
	{
		public JavaMethodId(string name, string signature)
		{
			Encoded = name + "." + signature;
		}

		public string Encoded { get; }
	}

	/// <summary>An instance of a Java class the stand-ins define (or of a managed Java class), with its fields.</summary>
	internal sealed class JavaObject
	{
		WeakReference<Java.Lang.Object> peer;

		public JavaObject(JavaClass cls)
		{
			Class = cls;
		}

		public JavaClass Class { get; }

		public Dictionary<string, object> Fields { get; } = new Dictionary<string, object>();

		/// <summary>The managed peer bound to this object, if one lives.</summary>
		public Java.Lang.Object Peer
		{
			get
			{
				lock (this)
				{
					if (peer != null && peer.TryGetTarget(out Java.Lang.Object p) && p.Handle != IntPtr.Zero)
					{
						return p;
					}
				}
				foreach (Java.Lang.Object p in Java.Lang.Object.LivePeers())
				{
					if (JniTable.Get(p.Handle) == this)
					{
						Bind(p);
						return p;
					}
				}
				return null;
			}
		}

		public void Bind(Java.Lang.Object p)
		{
			lock (this)
			{
				peer = new WeakReference<Java.Lang.Object>(p);
			}
		}

		public object this[string field]
		{
			get
			{
				lock (Fields)
				{
					Fields.TryGetValue(field, out object value);
					return value;
				}
			}
			set
			{
				lock (Fields)
				{
					Fields[field] = value;
				}
			}
		}
	}

	/// <summary>A Java class: its stand-in methods (keyed "name.signature", constructors "&lt;init&gt;.signature"), or the managed type of a managed Java class.</summary>
	internal sealed class JavaClass
	{
		static readonly Dictionary<string, JavaClass> classes = new Dictionary<string, JavaClass>();
		static readonly Dictionary<string, Type> registeredTypes = new Dictionary<string, Type>();
		static bool standInsDefined;

		/// <summary>The Java classes the stand-ins define.</summary>
		static readonly Action[] standIns = { GarnorexAuthSdk.Define, UuidLibStandIn.Define };

		readonly Dictionary<string, Func<JavaObject, object[], object>> methods = new Dictionary<string, Func<JavaObject, object[], object>>();
		readonly Dictionary<string, Func<object[], object>> staticMethods = new Dictionary<string, Func<object[], object>>();
		readonly Dictionary<string, object> staticFields = new Dictionary<string, object>();

		JavaClass(string name, JavaClass super, IEnumerable<string> interfaces, Type managedType)
		{
			Name = name;
			Super = super;
			Interfaces = interfaces.ToArray();
			ManagedType = managedType;
		}

		public string Name { get; }

		public JavaClass Super { get; }

		public string[] Interfaces { get; }

		/// <summary>For a managed Java class: the type whose [Register] connectors Java calls.</summary>
		public Type ManagedType { get; }

		/// <summary>Defines a stand-in Java class.</summary>
		public static JavaClass Define(string name, string super = "java/lang/Object", params string[] interfaces)
		{
			var cls = new JavaClass(name, super == null ? null : ForName(super), interfaces, null);
			lock (classes)
			{
				classes[name] = cls;
			}
			return cls;
		}

		/// <summary>Defines a Java enum with its constants in declaration order: values(), valueOf(), name(), ordinal(), toString().</summary>
		public static JavaClass DefineEnum(string name, params string[] constants)
		{
			JavaClass cls = Define(name, "java/lang/Enum");
			var values = new List<JavaObject>();
			foreach (string constant in constants)
			{
				var o = new JavaObject(cls);
				o["name"] = constant;
				o["ordinal"] = values.Count;
				values.Add(o);
				cls.staticFields[constant] = o;
			}
			cls.Static("values.()[L" + name + ";", a => values.ToArray<object>());
			cls.Static("valueOf.(Ljava/lang/String;)L" + name + ";", a =>
			{
				JavaObject found = values.FirstOrDefault(v => (string)v["name"] == (string)a[0]);
				if (found == null)
				{
					throw new Java.Lang.Exception("java.lang.IllegalArgumentException: No enum constant " + name.Replace('/', '.') + "." + a[0]);
				}
				return found;
			});
			return cls;
		}

		public JavaClass Method(string encodedMember, Func<JavaObject, object[], object> body)
		{
			methods[encodedMember] = body;
			return this;
		}

		public JavaClass Static(string encodedMember, Func<object[], object> body)
		{
			staticMethods[encodedMember] = body;
			return this;
		}

		public object GetStatic(string field)
		{
			for (JavaClass c = this; c != null; c = c.Super)
			{
				if (c.staticFields.TryGetValue(field, out object value))
				{
					return value;
				}
			}
			throw new Java.Lang.Error("java.lang.NoSuchFieldError: " + Name + "." + field);
		}

		public object InvokeStatic(string encodedMember, object[] args)
		{
			if (!staticMethods.TryGetValue(encodedMember, out Func<object[], object> body))
			{
				throw new Java.Lang.Error("java.lang.NoSuchMethodError: " + Name + "." + encodedMember);
			}
			return body(args);
		}

		public void Construct(JavaObject o, string signature, object[] args)
		{
			for (JavaClass c = this; c != null; c = c.Super)
			{
				if (c.methods.TryGetValue("<init>." + signature, out Func<JavaObject, object[], object> body))
				{
					body(o, args);
					return;
				}
				if (c.ManagedType != null)
				{
					return;
				}
			}
			if (signature != "()V")
			{
				throw new Java.Lang.Error("java.lang.NoSuchMethodError: " + Name + ".<init>" + signature);
			}
		}

		/// <summary>The stand-in method along the superclasses, or null.</summary>
		public Func<JavaObject, object[], object> FindMethod(string encodedMember)
		{
			for (JavaClass c = this; c != null; c = c.Super)
			{
				if (c.methods.TryGetValue(encodedMember, out Func<JavaObject, object[], object> body))
				{
					return body;
				}
			}
			return null;
		}

		public bool IsA(string name)
		{
			for (JavaClass c = this; c != null; c = c.Super)
			{
				if (c.Name == name || c.Interfaces.Contains(name))
				{
					return true;
				}
			}
			return false;
		}

		public static JavaClass ForName(string name)
		{
			DefineStandIns();
			lock (classes)
			{
				if (classes.TryGetValue(name, out JavaClass cls))
				{
					return cls;
				}
			}
			Type type = RegisteredType(name);
			if (type != null && !type.GetCustomAttribute<RegisterAttribute>(false).DoNotGenerateAcw)
			{
				return ForType(type);
			}
			return Define(name, name == "java/lang/Object" ? null : "java/lang/Object");
		}

		/// <summary>The Java class of a managed type: the one its [Register] names, else a managed Java class of its own.</summary>
		public static JavaClass ForType(Type type)
		{
			DefineStandIns();
			RegisterAttribute register = type.GetCustomAttribute<RegisterAttribute>(false);
			string name = register != null ? register.Name : type == typeof(Java.Lang.Object) ? "java/lang/Object" : "managed/" + type.FullName.Replace('.', '/');
			lock (classes)
			{
				if (classes.TryGetValue(name, out JavaClass known))
				{
					return known;
				}
			}
			if (register != null && register.DoNotGenerateAcw || type == typeof(Java.Lang.Object))
			{
				return ForName(name);
			}
			var interfaces = type.GetInterfaces().Select(i => i.GetCustomAttribute<RegisterAttribute>(false)).Where(r => r != null).Select(r => r.Name);
			var cls = new JavaClass(name, ForType(type.BaseType), interfaces, type);
			lock (classes)
			{
				return classes.TryAdd(name, cls) ? cls : classes[name];
			}
		}

		/// <summary>The Java class of any object a handle stands for.</summary>
		public static JavaClass Of(object target)
		{
			switch (target)
			{
				case JavaObject o:
					return o.Class;
				case Java.Lang.Object peer:
					return ForType(peer.GetType());
				case string _:
					return ForName("java/lang/String");
				case JavaClass _:
					return ForName("java/lang/Class");
				default:
					return ForName("java/lang/Object");
			}
		}

		/// <summary>The managed type whose [Register] names a Java class or interface, or null.</summary>
		public static Type RegisteredType(string name)
		{
			lock (registeredTypes)
			{
				if (registeredTypes.TryGetValue(name, out Type type))
				{
					return type;
				}
				foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
				{
					Type[] types;
					try
					{
						types = assembly.GetTypes();
					}
					catch (ReflectionTypeLoadException e)
					{
						types = e.Types.Where(t => t != null).ToArray();
					}
					foreach (Type t in types)
					{
						RegisterAttribute r = t.GetCustomAttribute<RegisterAttribute>(false);
						if (r != null && r.Name == name && !t.IsInterface)
						{
							registeredTypes[name] = t;
							return t;
						}
					}
				}
				return null;
			}
		}

		/// <summary>A type by its full name, in whichever loaded assembly holds it (connectors name the binding's original assembly).</summary>
		public static Type FindType(string fullName)
		{
			return AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(fullName)).FirstOrDefault(t => t != null);
		}

		static void DefineStandIns()
		{
			lock (standIns)
			{
				if (standInsDefined)
				{
					return;
				}
				standInsDefined = true;
			}
			Define("java/lang/Object", null);
			Define("java/lang/Enum");
			foreach (Action define in standIns)
			{
				define();
			}
		}
	}

	/// <summary>Calls as the JVM makes them: arguments read by signature, methods found by "name.signature".</summary>
	internal static class JavaCalls
	{
		public static string NameOf(string encodedMember)
		{
			return encodedMember.Substring(0, encodedMember.IndexOf('.'));
		}

		/// <summary>The parameter kinds of a signature: 'Z' for boolean, 'L' for any reference (objects and arrays).</summary>
		public static List<char> ParameterKinds(string signature)
		{
			var kinds = new List<char>();
			int i = signature.IndexOf('(') + 1;
			while (signature[i] != ')')
			{
				char c = signature[i];
				if (c == 'Z')
				{
					kinds.Add('Z');
					i++;
					continue;
				}
				if (c != 'L' && c != '[')
				{
					throw new NotSupportedException("JNI parameter type '" + c + "' in " + signature);
				}
				while (signature[i] == '[')
				{
					i++;
				}
				i = signature[i] == 'L' ? signature.IndexOf(';', i) + 1 : i + 1;
				kinds.Add('L');
			}
			return kinds;
		}

		public static unsafe object[] Arguments(string signature, JniArgumentValue* parameters)
		{
			List<char> kinds = ParameterKinds(signature);
			var args = new object[kinds.Count];
			for (int i = 0; i < args.Length; i++)
			{
				args[i] = kinds[i] == 'Z' ? parameters[i].Z : JniTable.Get(parameters[i].L);
			}
			return args;
		}

		/// <summary>Calls a Java instance method on the object a handle stands for.</summary>
		public static object Invoke(object target, string encodedMember, object[] args)
		{
			if (target == null)
			{
				throw new Java.Lang.Exception("java.lang.NullPointerException: " + encodedMember);
			}
			JavaClass cls = JavaClass.Of(target);
			Func<JavaObject, object[], object> body = target is JavaObject o ? cls.FindMethod(encodedMember) : null;
			if (body != null)
			{
				return body((JavaObject)target, args);
			}
			for (JavaClass c = cls; c != null; c = c.Super)
			{
				if (c.ManagedType != null)
				{
					return CallManaged(target, c.ManagedType, encodedMember, args);
				}
			}
			throw new Java.Lang.Error("java.lang.NoSuchMethodError: " + cls.Name + "." + encodedMember);
		}

		/// <summary>
		/// Java calling a managed Java object: the method whose [Register] has this name and signature (on the type or
		/// an interface it implements) names a connector; the connector gives the marshalling delegate, which is called
		/// with JNI handles as the native method would be.
		/// </summary>
		static object CallManaged(object target, Type type, string encodedMember, object[] args)
		{
			string name = NameOf(encodedMember);
			string signature = encodedMember.Substring(name.Length + 1);
			const BindingFlags all = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
			IEnumerable<Type> types = new[] { type }.Concat(type.GetInterfaces());
			RegisterAttribute register = null;
			Type declaring = null;
			foreach (Type t in types)
			{
				for (Type c = t; c != null && register == null; c = c.BaseType)
				{
					foreach (MethodInfo m in c.GetMethods(all | BindingFlags.DeclaredOnly))
					{
						RegisterAttribute r = m.GetCustomAttribute<RegisterAttribute>(false);
						if (r != null && r.Name == name && r.Signature == signature && !string.IsNullOrEmpty(r.Connector))
						{
							register = r;
							declaring = c;
							break;
						}
					}
				}
				if (register != null)
				{
					break;
				}
			}
			if (register == null)
			{
				throw new Java.Lang.Error("java.lang.AbstractMethodError: " + type.FullName + "." + encodedMember);
			}
			string[] connector = register.Connector.Split(new[] { ':' }, 2);
			Type handlerType = connector.Length > 1 ? FindType(connector[1].Split(',')[0].Trim()) : declaring;
			var handler = (Delegate)handlerType.GetMethod(connector[0], all).Invoke(null, null);

			var made = new List<IntPtr>();
			var native = new object[args.Length + 2];
			native[0] = IntPtr.Zero;
			native[1] = Ref(target, made);
			for (int i = 0; i < args.Length; i++)
			{
				native[i + 2] = args[i] is bool b ? (object)b : Ref(args[i], made);
			}
			try
			{
				object result = handler.DynamicInvoke(native);
				if (result is IntPtr handle)
				{
					object value = JniTable.Get(handle);
					JniTable.Delete(handle);
					return value;
				}
				return result;
			}
			catch (TargetInvocationException e)
			{
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				throw;
			}
			finally
			{
				foreach (IntPtr h in made)
				{
					JniTable.Delete(h);
				}
			}
		}

		static Type FindType(string fullName)
		{
			return JavaClass.FindType(fullName);
		}

		static IntPtr Ref(object value, List<IntPtr> made)
		{
			IntPtr h = JniTable.NewRef(value);
			made.Add(h);
			return h;
		}

		/// <summary>Calls a Java method on every live object of a Java class or interface (how the sign-in stand-in reaches its listeners).</summary>
		public static void InvokeAll(string javaClass, string encodedMember, params object[] args)
		{
			foreach (object target in JniTable.LiveObjects())
			{
				if (JavaClass.Of(target).IsA(javaClass))
				{
					Invoke(target, encodedMember, args);
				}
			}
		}
	}
}

namespace Android.Runtime
{
	/// <summary>
	/// Like JniArgumentValue, holds only a boolean or a handle; the Xamarin.Android struct has
	/// constructors for every JNI primitive type.
	/// </summary>
	[StructLayout(LayoutKind.Explicit)]
	public struct JValue
	{
		[FieldOffset(0)] bool z;
		[FieldOffset(0)] IntPtr l;

		public JValue(bool value)
		{
			this = default;
			z = value;
		}

		public JValue(IntPtr value)
		{
			this = default;
			l = value;
		}
	}

	public class XAPeerMembers : JniPeerMembers
	{
		public XAPeerMembers(string jniPeerTypeName, Type managedPeerType) : base(jniPeerTypeName, managedPeerType)
		{
		}
	}

	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Constructor | AttributeTargets.Field | AttributeTargets.Interface | AttributeTargets.Method | AttributeTargets.Property, AllowMultiple = false)]
	public sealed class RegisterAttribute : Attribute
	{
		public RegisterAttribute(string name)
		{
			Name = name;
		}

		public RegisterAttribute(string name, string signature, string connector) : this(name)
		{
			Signature = signature;
			Connector = connector;
		}

		public string Name { get; }

		public string Signature { get; set; }

		public string Connector { get; set; }

		public bool DoNotGenerateAcw { get; set; }
	}

	public static class JNINativeWrapper
	{
		/// <summary>The marshalling delegate as Java will call it (exceptions reach the Java-side caller as they are).</summary>
		public static Delegate CreateDelegate(Delegate dlg)
		{
			// Returns the delegate unchanged; Xamarin.Android's wrapper catches managed exceptions
			// thrown by the delegate and hands them to Java as pending exceptions.
			return dlg;
		}
	}

	public static class JNIEnv
	{
		static readonly Dictionary<string, IntPtr> methodIds = new Dictionary<string, IntPtr>();

		public static IntPtr NewString(string text)
		{
			return JniTable.NewRef(text);
		}

		public static string GetString(IntPtr value, JniHandleOwnership transfer)
		{
			object target = JniTable.Get(value);
			if (transfer == JniHandleOwnership.TransferLocalRef || transfer == JniHandleOwnership.TransferGlobalRef)
			{
				JniTable.Delete(value);
			}
			return target == null ? null : target as string ?? target.ToString();
		}

		public static void DeleteLocalRef(IntPtr jobject)
		{
			JniTable.Delete(jobject);
		}

		public static void DeleteGlobalRef(IntPtr jobject)
		{
			JniTable.Delete(jobject);
		}

		public static IntPtr NewGlobalRef(IntPtr jobject)
		{
			return JniTable.NewRef(JniTable.Get(jobject));
		}

		public static IntPtr ToLocalJniHandle(IJavaObject value)
		{
			return value == null ? IntPtr.Zero : JniTable.NewRef(JniTable.Get(value.Handle));
		}

		public static Array GetArray(IntPtr array_ptr, JniHandleOwnership transfer, Type element_type)
		{
			var items = (object[])JniTable.Get(array_ptr);
			if (transfer == JniHandleOwnership.TransferLocalRef || transfer == JniHandleOwnership.TransferGlobalRef)
			{
				JniTable.Delete(array_ptr);
			}
			if (items == null)
			{
				return null;
			}
			Array array = Array.CreateInstance(element_type, items.Length);
			for (int i = 0; i < items.Length; i++)
			{
				array.SetValue(element_type == typeof(string) ? items[i] : Java.Lang.Object.GetObject(JniTable.NewRef(items[i]), JniHandleOwnership.TransferLocalRef, element_type), i);
			}
			return array;
		}

		public static IntPtr GetMethodID(IntPtr kls, string name, string signature)
		{
			// The class handle is ignored and an id is made for any name and signature; JNI's
			// GetMethodID checks the class and throws NoSuchMethodError, which here shows only
			// when a later call finds no method.
			lock (methodIds)
			{
				string key = name + "." + signature;
				if (!methodIds.TryGetValue(key, out IntPtr id))
				{
					id = JniTable.NewRef(new JavaMethodId(name, signature));
					methodIds[key] = id;
				}
				return id;
			}
		}

		public static void CallVoidMethod(IntPtr jobject, IntPtr jmethod)
		{
			unsafe
			{
				CallVoidMethod(jobject, jmethod, null);
			}
		}

		public static unsafe void CallVoidMethod(IntPtr jobject, IntPtr jmethod, JValue* parms)
		{
			string encoded = ((JavaMethodId)JniTable.Get(jmethod)).Encoded;
			JavaCalls.Invoke(JniTable.Get(jobject), encoded, JavaCalls.Arguments(encoded, (JniArgumentValue*)parms));
		}

		public static bool IsInstanceOf(IntPtr obj, IntPtr clazz)
		{
			object target = JniTable.Get(obj);
			// A null object gives false here; JNI's IsInstanceOf returns true for null, which can
			// be cast to any class.
			return target != null && JavaClass.Of(target).IsA(((JavaClass)JniTable.Get(clazz)).Name);
		}

		public static string GetClassNameFromInstance(IntPtr jobject)
		{
			return JavaClass.Of(JniTable.Get(jobject)).Name.Replace('/', '.');
		}

		public static IntPtr GetObjectClass(IntPtr jobject)
		{
			return JniTable.NewRef(JavaClass.Of(JniTable.Get(jobject)));
		}

		/// <summary>Allocates an object of a Java class; its constructor runs in FinishCreateInstance.</summary>
		public static IntPtr StartCreateInstance(string jniClassName, string constructorSignature)
		{
			return JniTable.NewRef(new JavaObject(JavaClass.ForName(jniClassName)));
		}

		public static void FinishCreateInstance(IntPtr instance, string constructorSignature)
		{
			var o = (JavaObject)JniTable.Get(instance);
			Java.Lang.Object peer = Java.Lang.Object.PeekObject(instance);
			if (peer != null)
			{
				o.Bind(peer);
			}
			// Runs the constructor with no arguments, whatever the signature says;
			// Xamarin.Android's JNIEnv.FinishCreateInstance also takes the constructor's arguments
			// and passes them on.
			o.Class.Construct(o, constructorSignature, new object[0]);
		}
	}
}

namespace Java.Lang
{
	/// <summary>The peer members of Java.Lang.Object (its handle and table are in JavaLang.cs).</summary>
	public partial class Object
	{
		static readonly JniPeerMembers _members = new XAPeerMembers("java/lang/Object", typeof(Object));

		public virtual JniPeerMembers JniPeerMembers
		{
			get { return _members; }
		}

		protected virtual IntPtr ThresholdClass
		{
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected virtual System.Type ThresholdType
		{
			get { return _members.ManagedPeerType; }
		}

		public static T GetObject<T>(IntPtr handle, JniHandleOwnership transfer) where T : class, IJavaObject
		{
			return (T)GetObject(handle, transfer, typeof(T));
		}

		public static T GetObject<T>(IntPtr jnienv, IntPtr handle, JniHandleOwnership transfer) where T : class, IJavaObject
		{
			return (T)GetObject(handle, transfer, typeof(T));
		}

		/// <summary>
		/// The managed peer of the object a handle stands for: the live one if there is one, else a new peer made with
		/// the type's (IntPtr, JniHandleOwnership) constructor (for an interface, the Invoker its [Register] names).
		/// </summary>
		internal static object GetObject(IntPtr handle, JniHandleOwnership transfer, System.Type type)
		{
			if (handle == IntPtr.Zero)
			{
				return null;
			}
			object target = JniTable.Get(handle);
			Object peer = PeekObject(handle) ?? target as Object ?? (target as JavaObject)?.Peer;
			bool owned = transfer == JniHandleOwnership.TransferLocalRef || transfer == JniHandleOwnership.TransferGlobalRef;
			if (peer != null && type.IsInstanceOfType(peer))
			{
				if (owned && handle != peer.Handle)
				{
					JniTable.Delete(handle);
				}
				return peer;
			}
			if (target == null)
			{
				return null;
			}
			System.Type peerType = PeerType(target, type);
			IntPtr peerHandle = owned ? handle : JniTable.NewRef(target);
			ConstructorInfo ctor = peerType.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new[] { typeof(IntPtr), typeof(JniHandleOwnership) }, null);
			// A type without an (IntPtr, JniHandleOwnership) constructor leaves ctor null and
			// fails with NullReferenceException, where Xamarin.Android throws
			// NotSupportedException naming the type it could not activate.
			var created = (Object)ctor.Invoke(new object[] { peerHandle, JniHandleOwnership.TransferLocalRef });
			if (target is JavaObject o && o.Peer == null)
			{
				o.Bind(created);
			}
			return created;
		}

		static System.Type PeerType(object target, System.Type type)
		{
			for (JavaClass c = JavaClass.Of(target); c != null; c = c.Super)
			{
				System.Type registered = JavaClass.RegisteredType(c.Name);
				if (registered != null && !registered.IsAbstract && type.IsAssignableFrom(registered))
				{
					return registered;
				}
			}
			if (type.IsInterface)
			{
				return JavaClass.FindType(type.GetCustomAttribute<RegisterAttribute>(false).Connector);
			}
			return type;
		}

		/// <summary>The live managed peers, by handle.</summary>
		internal static List<Object> LivePeers()
		{
			var peers = new List<Object>();
			lock (instances)
			{
				foreach (KeyValuePair<IntPtr, WeakReference<Object>> entry in instances.OrderBy(e => (long)e.Key))
				{
					if (entry.Value.TryGetTarget(out Object peer))
					{
						peers.Add(peer);
					}
				}
			}
			return peers;
		}
	}

	public partial class Enum
	{
		/// <summary>A Java enum constant prints as its name.</summary>
		public override string ToString()
		{
			return JniTable.Get(Handle) is JavaObject o && o.Class.IsA("java/lang/Enum") ? (string)o["name"] : base.ToString();
		}
	}
}
