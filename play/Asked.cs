using UnityEngine;
using System.Collections.Generic;
using System.Reflection;
using System.Reflection.Emit;

/// <summary>
/// The components a class asks of its own GameObject (this.GetComponent&lt;T&gt;(),
/// gameObject.GetComponent&lt;T&gt;(), rigidbody, collider, renderer, audio) and of the objects in
/// its fields (dragger.GetComponent&lt;T&gt;()), read from its code, as the scene and its prefabs
/// would carry them.
/// </summary>
public static class Asked
{
	private static Dictionary<short, OpCode> opCodes;
	// By class: what it asks of its own GameObject (key "") and of the object in each field.
	private static Dictionary<System.Type, Dictionary<string, List<System.Type>>> askedBy = new Dictionary<System.Type, Dictionary<string, List<System.Type>>>();

	public static List<System.Type> ComponentsOf(System.Type iClass)
	{
		return ComponentsOf(iClass, string.Empty);
	}

	public static List<System.Type> ComponentsOf(System.Type iClass, string iField)
	{
		Dictionary<string, List<System.Type>> asked;
		if (!askedBy.TryGetValue(iClass, out asked))
		{
			asked = new Dictionary<string, List<System.Type>>();
			askedBy[iClass] = asked;
			Dictionary<string, string> aliases = new Dictionary<string, string>();
			for (System.Type type = iClass; type != null && type.Assembly == iClass.Assembly; type = type.BaseType)
			{
				Read(type, asked, aliases);
				foreach (System.Type nested in type.GetNestedTypes(BindingFlags.NonPublic | BindingFlags.Public))
				{
					Read(nested, asked, aliases);
				}
			}
			// What is asked of a field that holds a copy of another field's prefab is asked of
			// that prefab.
			foreach (KeyValuePair<string, string> alias in aliases)
			{
				List<System.Type> copied;
				if (asked.TryGetValue(alias.Key, out copied))
				{
					foreach (System.Type type in copied.ToArray())
					{
						Add(asked, alias.Value, type);
					}
				}
			}
		}
		List<System.Type> list;
		return asked.TryGetValue(iField, out list) ? list : new List<System.Type>();
	}

	private static void Read(System.Type iType, Dictionary<string, List<System.Type>> oAsked, Dictionary<string, string> oAliases)
	{
		foreach (MethodInfo method in iType.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
		{
			MethodBody body = method.GetMethodBody();
			if (body != null)
			{
				Read(method.Module, body.GetILAsByteArray(), oAsked, oAliases);
			}
		}
	}

	// Walks the code for calls that ask for a component on "this" (ldarg.0, or ldarg.0 then the
	// coroutine's field for it) or on the object in one of its fields (an array's element too),
	// maybe through get_gameObject.
	private static void Read(Module iModule, byte[] iCode, Dictionary<string, List<System.Type>> oAsked, Dictionary<string, string> oAliases)
	{
		if (opCodes == null)
		{
			opCodes = new Dictionary<short, OpCode>();
			foreach (FieldInfo field in typeof(OpCodes).GetFields(BindingFlags.Public | BindingFlags.Static))
			{
				OpCode op = (OpCode)field.GetValue(null);
				opCodes[op.Value] = op;
			}
		}
		// 0: nothing; 1: this; 2: a field's object; 3: a field's array, waiting for the element;
		// 4: an object made from a field's object (Instantiate), waiting to be stored.
		int state = 0;
		string target = null;
		int waited = 0;
		Dictionary<int, string> locals = new Dictionary<int, string>();
		int i = 0;
		while (i < iCode.Length)
		{
			short value = iCode[i++];
			if (value == 0xFE && i < iCode.Length)
			{
				value = (short)(0xFE00 | iCode[i++]);
			}
			OpCode op;
			if (!opCodes.TryGetValue(value, out op))
			{
				return;
			}
			int token = 0;
			int size = OperandSize(op, iCode, i);
			if (size == 4 && i + 4 <= iCode.Length)
			{
				token = System.BitConverter.ToInt32(iCode, i);
			}
			i += size;
			bool isCall = op == OpCodes.Call || op == OpCodes.Callvirt;
			if (state == 3)
			{
				if (op == OpCodes.Ldelem_Ref)
				{
					state = 2;
				}
				else if (isCall || ++waited > 8)
				{
					state = 0;
				}
				continue;
			}
			if (op == OpCodes.Ldarg_0)
			{
				state = 1;
				target = string.Empty;
				continue;
			}
			int local = LocalIndex(op, iCode, i - size, "ld");
			if (local >= 0 && locals.ContainsKey(local))
			{
				state = 2;
				target = locals[local];
				waited = 0;
				continue;
			}
			local = LocalIndex(op, iCode, i - size, "st");
			if (local >= 0 && state != 4)
			{
				locals.Remove(local);
			}
			if (state == 4)
			{
				if (local >= 0)
				{
					// A local set from two prefabs on two paths holds either.
					string before;
					locals[local] = locals.TryGetValue(local, out before) && before != target ? before + "|" + target : target;
					state = 0;
					continue;
				}
				if (op == OpCodes.Castclass || op == OpCodes.Isinst)
				{
					continue;
				}
				state = 2;
			}
			// Constant arguments between a field's object and the call that takes it
			// (InstantiateWeapon(prefab, false)).
			if (state == 2 && (op.Name.StartsWith("ldc.") || op == OpCodes.Ldnull) && ++waited <= 4)
			{
				continue;
			}
			if (state == 2 && target.Length > 0 && op == OpCodes.Stfld)
			{
				FieldInfo field = ResolveField(iModule, token);
				string before;
				if (field != null && field.Name != target)
				{
					oAliases[field.Name] = oAliases.TryGetValue(field.Name, out before) && before != target ? before + "|" + target : target;
				}
				state = 0;
				continue;
			}
			if (state == 1 && op == OpCodes.Ldfld)
			{
				FieldInfo field = ResolveField(iModule, token);
				if (field != null && field.Name.EndsWith("__this"))
				{
					continue;
				}
				if (field != null && (typeof(Object).IsAssignableFrom(field.FieldType) || (field.FieldType.IsArray && typeof(Object).IsAssignableFrom(field.FieldType.GetElementType()))))
				{
					target = field.Name;
					state = field.FieldType.IsArray ? 3 : 2;
					waited = 0;
					continue;
				}
			}
			if (state != 0 && isCall)
			{
				MethodBase called = Resolve(iModule, token);
				if (called != null && called.Name == "get_gameObject")
				{
					continue;
				}
				System.Type type = AskedType(called);
				if (type == null && state == 2 && target.Length > 0 && called is MethodInfo && typeof(Object).IsAssignableFrom(((MethodInfo)called).ReturnType))
				{
					state = 4;
					continue;
				}
				if (type != null)
				{
					Add(oAsked, target, type);
				}
			}
			state = 0;
		}
	}

	private static void Add(Dictionary<string, List<System.Type>> oAsked, string iTargets, System.Type iType)
	{
		foreach (string target in iTargets.Split('|'))
		{
			List<System.Type> list;
			if (!oAsked.TryGetValue(target, out list))
			{
				list = new List<System.Type>();
				oAsked[target] = list;
			}
			if (!list.Contains(iType))
			{
				list.Add(iType);
			}
		}
	}

	// The local variable that a ldloc (iKind "ld") or stloc ("st") names, else -1.
	private static int LocalIndex(OpCode iOp, byte[] iCode, int iOperandAt, string iKind)
	{
		string name = iOp.Name;
		if (!name.StartsWith(iKind + "loc") || name.StartsWith(iKind + "loca"))
		{
			return -1;
		}
		if (name.Length == 7 && char.IsDigit(name[6]))
		{
			return name[6] - '0';
		}
		if (name.EndsWith(".s"))
		{
			return iCode[iOperandAt];
		}
		return System.BitConverter.ToUInt16(iCode, iOperandAt);
	}

	private static System.Type AskedType(MethodBase iCalled)
	{
		if (iCalled == null || (iCalled.DeclaringType != typeof(Component) && iCalled.DeclaringType != typeof(GameObject)))
		{
			return null;
		}
		if (iCalled.Name == "GetComponent" && iCalled.IsGenericMethod && iCalled.GetParameters().Length == 0)
		{
			return iCalled.GetGenericArguments()[0];
		}
		switch (iCalled.Name)
		{
		case "get_rigidbody":
			return typeof(Rigidbody);
		case "get_collider":
			return typeof(Collider);
		case "get_renderer":
			return typeof(Renderer);
		case "get_audio":
			return typeof(AudioSource);
		}
		return null;
	}

	private static FieldInfo ResolveField(Module iModule, int iToken)
	{
		try
		{
			return iModule.ResolveField(iToken);
		}
		catch (System.Exception)
		{
			return null;
		}
	}

	private static MethodBase Resolve(Module iModule, int iToken)
	{
		try
		{
			return iModule.ResolveMethod(iToken);
		}
		catch (System.Exception)
		{
			return null;
		}
	}

	private static int OperandSize(OpCode iOp, byte[] iCode, int iAt)
	{
		switch (iOp.OperandType)
		{
		case OperandType.InlineNone:
			return 0;
		case OperandType.ShortInlineBrTarget:
		case OperandType.ShortInlineI:
		case OperandType.ShortInlineVar:
			return 1;
		case OperandType.InlineVar:
			return 2;
		case OperandType.InlineI8:
		case OperandType.InlineR:
			return 8;
		case OperandType.InlineSwitch:
			return 4 + 4 * System.BitConverter.ToInt32(iCode, iAt);
		default:
			return 4;
		}
	}
}
