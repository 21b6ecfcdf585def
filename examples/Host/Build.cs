// Does the Unity engine's host part: small helpers that create scene objects and fill inspector slots, as the editor would.
using System;
using System.Reflection;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// Creates objects and components, and fills the inspector slots that need no special content
    /// with blank placeholders named after the slot.
    /// </summary>
    public static class Build
    {
        private static readonly MethodInfo AddComponentMethod = typeof(GameObject).GetMethod("AddComponent");

        public static GameObject Object(string name, Transform parent = null, bool active = true)
        {
            GameObject obj = new GameObject(name);
            if (parent != null) { obj.transform.SetParent(parent, false); }
            if (!active) { obj.SetActive(false); }
            return obj;
        }

        public static T Child<T>(Transform parent, string name, bool active = true) where T : Component
        {
            return Object(name, parent, active).AddComponent<T>();
        }

        /// <summary>
        /// A component with its empty slots filled.
        /// </summary>
        public static T Filled<T>(GameObject obj) where T : Component
        {
            T component = obj.AddComponent<T>();
            Fill(component);
            return component;
        }

        /// <summary>
        /// Every public field still empty gets a placeholder named after it: a child object for
        /// GameObject, Transform and engine component slots (placeholders live and die with their
        /// holder), a blank asset for Sprite, Texture2D and AudioClip slots.
        /// </summary>
        public static void Fill(UnityEngine.Object holder)
        {
            Component component = holder as Component;
            foreach (FieldInfo field in holder.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                if (field.IsInitOnly || !typeof(UnityEngine.Object).IsAssignableFrom(field.FieldType)) { continue; }
                if ((UnityEngine.Object)field.GetValue(holder) != null) { continue; }

                Type type = field.FieldType;
                if (type == typeof(Sprite)) { field.SetValue(holder, new Sprite { name = field.Name }); }
                else if (type == typeof(Texture2D)) { field.SetValue(holder, new Texture2D { name = field.Name }); }
                else if (type == typeof(AudioClip)) { field.SetValue(holder, new AudioClip(field.Name, 1f)); }
                else if (component == null) { continue; }
                else if (type == typeof(GameObject)) { field.SetValue(holder, Object(field.Name, component.transform)); }
                else if (type == typeof(Transform)) { field.SetValue(holder, Object(field.Name, component.transform).transform); }
                else if (typeof(Component).IsAssignableFrom(type) && type.Assembly == typeof(GameObject).Assembly && !type.IsAbstract)
                {
                    GameObject child = Object(field.Name, component.transform);
                    field.SetValue(holder, AddComponentMethod.MakeGenericMethod(type).Invoke(child, null));
                }
            }
        }
    }
}
