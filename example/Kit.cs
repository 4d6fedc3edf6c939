// The host's toolkit for building scenes in code: one helper per repeated shape.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Example
{
    public static class Kit
    {
        public static GameObject Obj(string name, Transform parent = null, Vector3? position = null, string tag = null, int layer = 0)
        {
            var go = new GameObject(name);
            if (parent != null) go.transform.SetParent(parent, false);
            if (position.HasValue) go.transform.position = position.Value;
            if (tag != null) go.tag = tag;
            go.layer = layer;
            return go;
        }

        public static T Add<T>(GameObject go, Action<T> setup = null) where T : Component
        {
            T c = go.AddComponent<T>();
            setup?.Invoke(c);
            return c;
        }

        public static GameObject Ui(string name, Transform parent, bool active = true)
        {
            var go = new GameObject(name, typeof(RectTransform));
            if (parent != null) go.transform.SetParent(parent, false);
            go.SetActive(active);
            return go;
        }

        public static Text Label(string name, Transform parent, string text = "")
        {
            return Add<Text>(Ui(name, parent), t => t.text = text);
        }

        public static Image Img(string name, Transform parent)
        {
            return Add<Image>(Ui(name, parent), i => i.sprite = Blank());
        }

        /// <summary>A button: an Image and a Button whose click calls the handler it serves.</summary>
        public static Button Btn(string name, Transform parent, UnityAction onClick, bool active = true)
        {
            Image img = Img(name, parent);
            Button b = Add<Button>(img.gameObject);
            if (onClick != null) b.onClick.AddListener(onClick);
            img.gameObject.SetActive(active);
            return b;
        }

        public static AudioClip Clip(string name) { return AudioClip.Create(name, 4410, 1, 44100, false); }

        /// <summary>Missing art is a blank placeholder.</summary>
        public static Sprite Blank()
        {
            var tex = new Texture2D(1, 1);
            return Sprite.Create(tex, new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f));
        }

        public static BoxCollider Box(GameObject go, Vector3 size, bool trigger = false)
        {
            return Add<BoxCollider>(go, c => { c.size = size; c.isTrigger = trigger; });
        }

        public static SphereCollider Sphere(GameObject go, float radius, bool trigger = false)
        {
            return Add<SphereCollider>(go, c => { c.radius = radius; c.isTrigger = trigger; });
        }

        /// <summary>A rigidbody that only carries triggers: kinematic, no gravity.</summary>
        public static Rigidbody Kinematic(GameObject go)
        {
            return Add<Rigidbody>(go, r => { r.isKinematic = true; r.useGravity = false; });
        }

        /// <summary>An inspector value of a serialized private field.</summary>
        public static T Set<T>(T c, string field, object value) where T : Component
        {
            typeof(T).GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public).SetValue(c, value);
            return c;
        }

        /// <summary>A prefab: an asset outside the scene that Instantiate and Resources.Load copy.</summary>
        public static GameObject Prefab(string path, GameObject go)
        {
            Resources.Register(path, go);
            return go;
        }

        /// <summary>The active button of that name, or null.</summary>
        public static Button FindButton(string name)
        {
            GameObject go = GameObject.Find(name);
            return go == null ? null : go.GetComponent<Button>();
        }

        /// <summary>Clicks the active, interactable button of that name on a shown canvas; false when there is none.</summary>
        public static bool Tap(string name)
        {
            Button b = FindButton(name);
            if (b == null || !b.interactable || !b.enabled) return false;
            Canvas canvas = b.GetComponentInParent<Canvas>();
            if (canvas != null && !canvas.enabled) return false;
            try { b.onClick.Invoke(); }
            catch (Exception e) { Debug.LogException(e); }
            return true;
        }
    }
}
