// Stand-in for the UnityScript/Boo runtime (Boo.Lang.Runtime.RuntimeServices, UnityScript.Lang.UnityRuntimeServices,
// UnityScript.Lang.Extensions): the late binding that decompiled UnityScript calls, done by reflection over the
// target's class and its bases (public and non-public members). A name no member has throws MissingMemberException.
using System;
using System.Collections;
using System.Linq;
using System.Reflection;

namespace Boo.Lang.Runtime
{
    public static class RuntimeServices
    {
        internal const BindingFlags Members = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static | BindingFlags.FlattenHierarchy;

        static bool IsNumber(object o) => o is int || o is float || o is double || o is long || o is short || o is byte || o is uint || o is decimal;

        static MemberInfo Member(Type type, string name)
        {
            for (var t = type; t != null; t = t.BaseType)
            {
                var m = t.GetMember(name, MemberTypes.Field | MemberTypes.Property, Members | BindingFlags.DeclaredOnly).FirstOrDefault();
                if (m != null) return m;
            }
            throw new MissingMemberException(type.FullName, name);
        }

        internal static object Get(object target, string name)
        {
            if (target == null) throw new NullReferenceException($"'{name}' of null");
            var type = target as Type ?? target.GetType();
            var instance = target is Type ? null : target;
            return Member(type, name) switch
            {
                FieldInfo f => f.GetValue(instance),
                PropertyInfo p => p.GetValue(instance),
                _ => null,
            };
        }

        public static object SetProperty(object target, string name, object value)
        {
            if (target == null) throw new NullReferenceException($"'{name}' of null");
            var type = target as Type ?? target.GetType();
            var instance = target is Type ? null : target;
            switch (Member(type, name))
            {
                case FieldInfo f: f.SetValue(instance, Coerce(value, f.FieldType)); break;
                case PropertyInfo p: p.SetValue(instance, Coerce(value, p.PropertyType)); break;
            }
            return value;
        }

        public static object Coerce(object value, Type toType)
        {
            if (value == null || toType.IsInstanceOfType(value)) return value;
            if (IsNumber(value) && (toType.IsPrimitive || toType == typeof(decimal))) return Convert.ChangeType(value, toType);
            var implicitOp = toType.GetMethods(BindingFlags.Public | BindingFlags.Static)
                .Concat(value.GetType().GetMethods(BindingFlags.Public | BindingFlags.Static))
                .FirstOrDefault(m => m.Name == "op_Implicit" && m.ReturnType == toType && m.GetParameters()[0].ParameterType.IsInstanceOfType(value));
            if (implicitOp != null) return implicitOp.Invoke(null, new[] { value });
            throw new InvalidCastException($"{value.GetType().FullName} to {toType.FullName}");
        }

        public static float UnboxSingle(object value) => Convert.ToSingle(value);

        public static bool ToBool(object value) => value switch
        {
            null => false,
            bool b => b,
            UnityEngine.Object o => o,
            string s => s.Length > 0,
            _ when IsNumber(value) => Convert.ToDouble(value) != 0,
            _ => true,
        };

        public static bool EqualityOperator(object lhs, object rhs)
        {
            if (lhs is UnityEngine.Object || rhs is UnityEngine.Object)
                return (lhs as UnityEngine.Object) == (rhs as UnityEngine.Object) && (lhs == null || lhs is UnityEngine.Object) && (rhs == null || rhs is UnityEngine.Object);
            if (lhs == null || rhs == null) return lhs == null && rhs == null;
            if (IsNumber(lhs) && IsNumber(rhs)) return Convert.ToDouble(lhs) == Convert.ToDouble(rhs);
            return lhs.Equals(rhs);
        }

        public static string op_Addition(object lhs, object rhs) => string.Concat(lhs, rhs);

        /// <summary>
        /// Handles only a member whose value is an array, so a list or other indexed value fails
        /// the cast with InvalidCastException here, while Boo's runtime slices such values too.
        /// </summary>
        public static object GetSlice(object target, string name, object[] args)
        {
            return ((Array)Get(target, name)).GetValue(args.Select(Convert.ToInt32).ToArray());
        }

        public static object InvokeBinaryOperator(string operatorName, object lhs, object rhs)
        {
            if (IsNumber(lhs) && IsNumber(rhs))
            {
                // the wider operand's type takes the result: double, float, long, else int
                object r = Arithmetic(operatorName, Convert.ToDouble(lhs), Convert.ToDouble(rhs));
                if (!(r is double d) || lhs is double || rhs is double) return r;
                if (lhs is float || rhs is float) return (float)d;
                return lhs is long || rhs is long ? (object)(long)d : (int)d;
            }
            var candidates = new[] { lhs?.GetType(), rhs?.GetType() }.Where(t => t != null)
                .SelectMany(t => t.GetMethods(BindingFlags.Public | BindingFlags.Static)).Where(m => m.Name == operatorName && m.GetParameters().Length == 2);
            foreach (var m in candidates)
            {
                var ps = m.GetParameters();
                try { return m.Invoke(null, new[] { Coerce(lhs, ps[0].ParameterType), Coerce(rhs, ps[1].ParameterType) }); }
                catch (InvalidCastException) { }
            }
            throw new MissingMemberException(lhs?.GetType().FullName, operatorName);
        }

        /// <summary>
        /// Knows only addition, subtraction, multiplication and three comparisons, so any other
        /// operator on two numbers, such as op_Division or op_LessThanOrEqual, throws
        /// MissingMemberException here, while Boo's runtime computes it.
        /// </summary>
        static object Arithmetic(string op, double a, double b) => op switch
        {
            "op_Addition" => a + b,
            "op_Subtraction" => a - b,
            "op_Multiply" => a * b,
            "op_GreaterThan" => a > b,
            "op_GreaterThanOrEqual" => a >= b,
            "op_LessThan" => a < b,
            _ => throw new MissingMemberException("number", op),
        };
    }
}

namespace UnityScript.Lang
{
    using Boo.Lang.Runtime;

    public static class Extensions
    {
        public static int get_length(Array a) => a.Length;
    }

    public static class UnityRuntimeServices
    {
        public static object GetProperty(object target, string name) => RuntimeServices.Get(target, name);

        // Calls the method by name with the arguments converted to its parameters; a MonoBehaviour's
        // method that returns IEnumerator is started as a coroutine on the target, as UnityScript does.
        public static object Invoke(object target, string name, object[] args, Type scriptBaseType)
        {
            if (target == null) throw new NullReferenceException($"'{name}' of null");
            var type = target as Type ?? target.GetType();
            var instance = target is Type ? null : target;
            foreach (var m in type.GetMethods(RuntimeServices.Members).Where(m => m.Name == name && m.GetParameters().Length >= args.Length)
                         .OrderBy(m => m.GetParameters().Length).ThenByDescending(m => m.GetParameters().Zip(args, (p, a) => a?.GetType() == p.ParameterType).Count(x => x)))
            {
                var ps = m.GetParameters();
                if (ps.Skip(args.Length).Any(p => !p.HasDefaultValue)) continue;
                object[] converted;
                try { converted = ps.Select((p, i) => i < args.Length ? RuntimeServices.Coerce(args[i], p.ParameterType) : p.DefaultValue).ToArray(); }
                catch (InvalidCastException) { continue; }
                object result;
                try { result = m.Invoke(instance, converted); }
                catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
                if (result is IEnumerator routine && instance is UnityEngine.MonoBehaviour b) return b.StartCoroutine(routine);
                return result;
            }
            throw new MissingMemberException(type.FullName, name);
        }

        public static void PropagateValueTypeChanges(ValueTypeChange[] changes)
        {
            foreach (var change in changes)
                if (change.Value != null && change.Value.GetType().IsValueType && change is MemberValueTypeChange m)
                    RuntimeServices.SetProperty(change.Target, m.Member, change.Value);
        }

        public class ValueTypeChange
        {
            public object Target;
            public object Value;
            public ValueTypeChange(object target, object value) { Target = target; Value = value; }
        }

        // A value-type member (e.g. a Vector3 field) changed on a copy, to be written back to its owner.
        public class MemberValueTypeChange : ValueTypeChange
        {
            public string Member;
            public MemberValueTypeChange(object target, string member, object value) : base(target, value) { Member = member; }
        }
    }
}
