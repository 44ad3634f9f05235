// Stand-in for the Delphi for .NET runtime (Borland.Delphi.dll), which no package registry serves.
// It holds only what the plug-in manager and the SDK call: the unit and method attributes, the
// metaclass base and TObjectHelper, whose members work by reflection on the object or metaclass.
using System;
using System.Reflection;

namespace Borland.Delphi
{
    [AttributeUsage(AttributeTargets.All)]
    public sealed class TUnitNameAttribute : Attribute
    {
        public readonly string UnitName;
        public TUnitNameAttribute(string UnitName) { this.UnitName = UnitName; }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class TMethodAttribute : Attribute
    {
        public readonly int Kind;
        public TMethodAttribute(int Kind) { this.Kind = Kind; }
    }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class TAliasTypeAttribute : Attribute
    {
        public readonly Type AliasType;
        public TAliasTypeAttribute(Type AliasType) { this.AliasType = AliasType; }
    }

    /// <summary>
    /// Metaclass base: an instance stands for a class, named by FInstanceTypeHandle.
    /// </summary>
    [CLSCompliant(false)]
    public class __na21253d601aa31a4612b438b
    {
        public RuntimeTypeHandle FInstanceTypeHandle;

        internal Type InstanceType { get { return Type.GetTypeFromHandle(FInstanceTypeHandle); } }

        internal static __na21253d601aa31a4612b438b Of(Type AType)
        {
            if (AType == null) return null;
            __na21253d601aa31a4612b438b Result = new __na21253d601aa31a4612b438b();
            Result.FInstanceTypeHandle = AType.TypeHandle;
            return Result;
        }
    }

    /// <summary>
    /// TObject's methods for classes that do not descend from a Delphi TObject.
    /// </summary>
    [CLSCompliant(false)]
    public static class TObjectHelper
    {
        const BindingFlags AllMembers = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static | BindingFlags.IgnoreCase;

        public static void Free(object Self)
        {
            IDisposable Disposable = Self as IDisposable;
            if (Disposable != null) Disposable.Dispose();
        }

        public static __na21253d601aa31a4612b438b ClassType(object Self)
        {
            return __na21253d601aa31a4612b438b.Of(Self.GetType());
        }

        public static string ClassName(__na21253d601aa31a4612b438b Self)
        {
            return Self.InstanceType.Name;
        }

        public static bool ClassNameIs(__na21253d601aa31a4612b438b Self, string Name)
        {
            return string.Equals(ClassName(Self), Name, StringComparison.OrdinalIgnoreCase);
        }

        public static __na21253d601aa31a4612b438b ClassParent(__na21253d601aa31a4612b438b Self)
        {
            return __na21253d601aa31a4612b438b.Of(Self.InstanceType.BaseType);
        }

        public static Type ClassInfo(__na21253d601aa31a4612b438b Self)
        {
            return Self.InstanceType;
        }

        public static bool InheritsFrom(__na21253d601aa31a4612b438b Self, __na21253d601aa31a4612b438b AClass)
        {
            return AClass != null && AClass.InstanceType.IsAssignableFrom(Self.InstanceType);
        }

        public static MemberInfo MethodAddress(__na21253d601aa31a4612b438b Self, string AName)
        {
            MemberInfo[] Found = Self.InstanceType.GetMember(AName, MemberTypes.Method, AllMembers);
            return Found.Length > 0 ? Found[0] : null;
        }

        public static string MethodName(__na21253d601aa31a4612b438b Self, MemberInfo ACode)
        {
            if (ACode == null || !ACode.DeclaringType.IsAssignableFrom(Self.InstanceType)) return "";
            return ACode.Name;
        }

        public static object FieldAddress(object Self, string AName)
        {
            return Self.GetType().GetField(AName, AllMembers);
        }

        /// <summary>
        /// With no message table in .NET, the message goes to the object's DefaultHandler when it
        /// has one, as TObject.Dispatch does for an unhandled message.
        /// </summary>
        public static void Dispatch(object Self, ref object Message)
        {
            MethodInfo Handler = Self.GetType().GetMethod("DefaultHandler", AllMembers, null, new Type[] { typeof(object).MakeByRefType() }, null);
            if (Handler == null) return;
            object[] Args = new object[] { Message };
            Handler.Invoke(Self, Args);
            Message = Args[0];
        }
    }
}

namespace Borland.Delphi.Units
{
    /// <summary>
    /// The System unit's class; units run its class constructor before their own.
    /// </summary>
    public sealed class System
    {
    }
}
