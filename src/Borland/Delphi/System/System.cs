/*
 * Runtime support used by every unit: static state set up once when the class is first touched, a
 * cache from .NET type handles to metaclass objects, and null-tolerant string helpers.
 * GetMetaClass reads a metaclass from a static "@Instance" field, or builds one modelled on the
 * base type's metaclass. It stores each result in MetaTypeMap, so later calls for the same handle
 * return the same object.
 */
namespace Borland.Delphi.System {
    using global::System;
    using global::System.Collections;
    using global::System.IO;
    using global::System.Reflection;
    using global::System.Reflection.Emit;
    using global::System.Resources;
    using global::System.Runtime.CompilerServices;
    using global::System.Runtime.InteropServices;
    using global::System.Text;
    using global::System.Runtime;
    using global::System.Threading;

    public delegate void _FinalizeHandler();
    public delegate void TVCLFreeNotify(object AInstance);
    public delegate string TVCLGetClassName(Type AType, string ASuggestedName);

    public interface IProxySystemSupport {
        bool GetMethodAddress([TAliasType(typeof(TClass))] TClass AClass, [In] string AName, out MemberInfo ACode);
    }

    public class Unit {


		#region variables

		public static int RandSeed = 0;
		
		/// <summary>
		/// ThreadStatic gives each thread its own copy, starting null.
		/// </summary>
		[ThreadStatic]
		public static object ThreadObject;
		
		public static TVCLFreeNotify VCLFreeNotify;
		
		public static TVCLGetClassName VCLGetClassName;

		public static bool TraditionalClassNames = false;	
		
		public static global::System.Text.Encoding AnsiEncoding;
		
		public static IProxySystemSupport ProxySystemSupport = null;
		
		internal static int LastRandSeed = -1;
		
		internal static Hashtable MetaTypeMap;
		internal static Hashtable MethodMaps;
		
		internal static _FinalizeHandler OnProcessExit;
		
		internal static Thread LMainThread = null;

        /// <summary>
        /// Row 0 holds common-year month lengths and row 1 leap-year ones, so MonthDays[1][1] is 29
        /// and MonthDays[0][1] is 28.
        /// </summary>
        public static readonly ushort[][] MonthDays = new ushort[2][] {
                new ushort[12]{31, 28, 31, 30, 31, 30, 31, 31, 30, 31, 30, 31},
                new ushort[12]{31, 29, 31, 30, 31, 30, 31, 31, 30, 31, 30, 31}
        };
		
		public static object FinalObject;
		
		#endregion

		static Unit() { InitializeUnit(); }

		#region initialization

		public static void InitializeUnit() {
			FinalObject = new TFinalObject();
			AnsiEncoding = global::System.Text.Encoding.Default;
			// Records whichever thread first triggers this class's initialization.
			LMainThread = Thread.CurrentThread;
		}
		#endregion

		#region methods

		internal static void InitMetaTypeMap() {
			if (MetaTypeMap == null) MetaTypeMap = new Hashtable();
		}

		/// <summary>
		/// Example: a plain type with no nested metaclass recurses to its base type and takes the
		/// runtime class of the base's metaclass. If that class derives from TClass and has a
		/// parameterless constructor, a fresh instance is bound to this handle; otherwise a plain
		/// TClass is made for it.
		/// </summary>
		public static TClass GetMetaClass(RuntimeTypeHandle ATypeHandle)
		{
			TClass result;
			InitMetaTypeMap();
			
			result = MetaTypeMap[ATypeHandle] as TClass;
			if (result == null) {
				Type TheType = Type.GetTypeFromHandle(ATypeHandle);
				Type T = TheType;
				// A type that does not derive from TClass is looked up through a nested "@Meta"
				// class whose "@Instance" field holds its metaclass.
				if (!T.IsSubclassOf(typeof(TClass))) T = T.GetNestedType("@Meta" + T.Name, BindingFlags.NonPublic | BindingFlags.Static);
				if (T != null) result =  T.GetField("@Instance").GetValue(null) as TClass;
				else {
					T = TheType.BaseType;
					if (T != null) {
						TClass meta = Unit.GetMetaClass(T.TypeHandle);
						T = meta.GetType();
	
						if (T.IsSubclassOf(typeof(TClass))) {
							ConstructorInfo ctor = T.GetConstructor(Type.EmptyTypes);
							if (ctor != null) {
								result = ctor.Invoke(new object[0]) as TClass;
								result.SetInstanceType(ATypeHandle);
							}
						}
					}
					if (result == null) result = new TClass(ATypeHandle);
				}
				MetaTypeMap.Add(ATypeHandle, result);
			}
			return result;
		}

		public static TClass GetMetaClassOf(object Obj) {
			// An object that already is a metaclass is returned as itself, not mapped to its own
			// type's metaclass.
			if (Obj == null) return null;
			else if (Obj is TClass) return Obj as TClass;
			else return GetMetaClass(Obj.GetType().TypeHandle);
		}

		internal static int GetMessageID(object Obj) {
			// Assuming that TMessage is Always the First Field of Subclasses
			FieldInfo field = Obj.GetType().GetFields()[0];
			// The cast unboxes, so the field must hold an int or InvalidCastException is thrown.
			return (int)field.GetValue(Obj);
		}

		public static int StringLength([In] string Dest) {
			int result = 0;
			if (Dest != null) result = Dest.Length;
			return result;
		}

		/// <summary>
		/// Ordinal comparison by char code, giving -1, 0 or 1. Example: for "ab" and "abc" the loop
		/// exits with I = 3, above LLength 2 but not RLength 3, so the result is -1. Null and ""
		/// both count as length 0 and compare equal.
		/// </summary>
		public static int CompareStrings([In] string L, [In] string R) {
			int I, LLength, RLength;
			char C2;
			char C;
			
			LLength = StringLength(L);
			RLength = StringLength(R);
			for (I = 1; I <= LLength && I <= RLength; ++ I) {
				C = L[I - 1];
				C2 = R[I - 1];
				if (C != C2)  {
					if (C < C2) return -1;
					else return 1;
				} // if
			} // for
			if (I <= LLength) return 1;
			else if ((I <= RLength)) return -1;
			else return 0;
		}
		#endregion

	}
}
