// Stand-in for the Unity 4 engine API (UnityEngine): Object.Instantiate's deep clone of a hierarchy and its components.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Cloner
	{
		static Dictionary<Type, FieldInfo[]> sFields = new Dictionary<Type, FieldInfo[]>();

		internal static Object Instantiate(Object iOriginal, bool iPlace, Vector3 iPosition, Quaternion iRotation)
		{
			if (Object.IsNull(iOriginal))
			{
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			GameObject srcRoot = iOriginal is GameObject ? (GameObject)iOriginal : (iOriginal is Component ? ((Component)iOriginal).mGameObject : null);
			if (srcRoot == null)
			{
				Object copy = iOriginal.CloneAsset();
				copy.name = iOriginal.name + "(Clone)";
				return copy;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			List<GameObject> clones = new List<GameObject>();
			GameObject root = CloneTree(srcRoot, null, map, clones);
			root.name = srcRoot.name + "(Clone)";
			Transform rt = root.mTransform;
			if (iPlace)
			{
				rt.mLocalPosition = iPosition;
				rt.mLocalRotation = iRotation.Normalized();
			}
			else
			{
				rt.mLocalPosition = srcRoot.mTransform.position;
				rt.mLocalRotation = srcRoot.mTransform.rotation;
			}
			foreach (KeyValuePair<Object, Object> pair in map)
			{
				if (pair.Key is Component && !(pair.Key is Transform))
				{
					CopyFields(pair.Key, pair.Value, pair.Key.GetType(), map);
				}
			}
			foreach (GameObject go in clones)
			{
				EngineHost.AddClonedObject(go);
			}
			EngineHost.AwakenTree(root);
			return map[iOriginal];
		}

		static GameObject CloneTree(GameObject iSrc, Transform iParent, Dictionary<Object, Object> iMap, List<GameObject> oClones)
		{
			GameObject go = new GameObject(iSrc.name, true);
			go.mIsAsset = false;
			go.tag = iSrc.tag;
			go.layer = iSrc.layer;
			go.mActiveSelf = iSrc.mActiveSelf;
			iMap[iSrc] = go;
			oClones.Add(go);
			Transform t = go.mTransform;
			Transform st = iSrc.mTransform;
			iMap[st] = t;
			t.mLocalPosition = st.mLocalPosition;
			t.mLocalRotation = st.mLocalRotation;
			t.mLocalScale = st.mLocalScale;
			if (iParent != null)
			{
				t.mParent = iParent;
				iParent.mChildren.Add(t);
			}
			foreach (Component c in iSrc.mComponents)
			{
				if (c is Transform || c.mDestroyed)
				{
					continue;
				}
				Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.mGameObject = go;
				if (c is Behaviour)
				{
					((Behaviour)copy).mEnabled = ((Behaviour)c).mEnabled;
				}
				go.mComponents.Add(copy);
				iMap[c] = copy;
			}
			foreach (Transform child in st.mChildren)
			{
				CloneTree(child.mGameObject, t, iMap, oClones);
			}
			return go;
		}

		static bool IsEngineType(Type iType)
		{
			return iType.Assembly == typeof(Object).Assembly;
		}

		static FieldInfo[] Fields(Type iType)
		{
			FieldInfo[] result;
			if (sFields.TryGetValue(iType, out result))
			{
				return result;
			}
			List<FieldInfo> list = new List<FieldInfo>();
			for (Type t = iType; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
			{
				bool engine = IsEngineType(t);
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsNotSerialized || f.IsInitOnly || f.IsLiteral)
					{
						continue;
					}
					if (!engine && !f.IsPublic && f.GetCustomAttribute(typeof(SerializeField)) == null)
					{
						continue;
					}
					if (!IsSerializable(f.FieldType))
					{
						continue;
					}
					list.Add(f);
				}
			}
			result = list.ToArray();
			sFields[iType] = result;
			return result;
		}

		static bool IsSerializable(Type iType)
		{
			if (iType.IsPrimitive || iType.IsEnum || iType == typeof(string) || iType.IsValueType)
			{
				return true;
			}
			if (typeof(Object).IsAssignableFrom(iType))
			{
				return true;
			}
			if (iType.IsArray)
			{
				return iType.GetArrayRank() == 1 && IsSerializable(iType.GetElementType());
			}
			if (iType.IsGenericType && iType.GetGenericTypeDefinition() == typeof(List<>))
			{
				return IsSerializable(iType.GetGenericArguments()[0]);
			}
			return iType.IsClass && iType.IsSerializable && !typeof(Delegate).IsAssignableFrom(iType) && iType.Assembly != typeof(object).Assembly && !iType.IsAbstract;
		}

		static void CopyFields(object iSrc, object iDst, Type iType, Dictionary<Object, Object> iMap)
		{
			foreach (FieldInfo f in Fields(iType))
			{
				f.SetValue(iDst, CopyValue(f.GetValue(iSrc), f.FieldType, iMap, 0));
			}
		}

		static object CopyValue(object iValue, Type iType, Dictionary<Object, Object> iMap, int iDepth)
		{
			// A null reference stays null in the clone, even for a field of a serializable plain
			// class; Unity's serializer has no null for custom classes, so in Unity such a field
			// in the clone holds a new default instance.
			if (iValue == null)
			{
				return null;
			}
			if (iValue is Object)
			{
				Object mapped;
				return iMap.TryGetValue((Object)iValue, out mapped) ? mapped : iValue;
			}
			Type t = iValue.GetType();
			if (t.IsValueType || t == typeof(string))
			{
				return iValue;
			}
			if (iDepth > 7)
			{
				return null;
			}
			if (t.IsArray)
			{
				Array src = (Array)iValue;
				Array dst = Array.CreateInstance(t.GetElementType(), src.Length);
				for (int i = 0; i < src.Length; i++)
				{
					dst.SetValue(CopyValue(src.GetValue(i), t.GetElementType(), iMap, iDepth + 1), i);
				}
				return dst;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList src = (IList)iValue;
				IList dst = (IList)Activator.CreateInstance(t);
				Type et = t.GetGenericArguments()[0];
				foreach (object item in src)
				{
					dst.Add(CopyValue(item, et, iMap, iDepth + 1));
				}
				return dst;
			}
			if (IsSerializable(t))
			{
				object dst = Activator.CreateInstance(t, true);
				for (Type bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
				{
					foreach (FieldInfo f in bt.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (f.IsNotSerialized || f.IsLiteral || (!f.IsPublic && f.GetCustomAttribute(typeof(SerializeField)) == null) || !IsSerializable(f.FieldType))
						{
							continue;
						}
						f.SetValue(dst, CopyValue(f.GetValue(iValue), f.FieldType, iMap, iDepth + 1));
					}
				}
				return dst;
			}
			return iValue;
		}
	}
}
