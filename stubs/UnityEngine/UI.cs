// Stand-in for the Unity engine's UI, events, event system and video player. Nothing is drawn; the
// components hold what would be shown, buttons invoke their calls, and drags move scroll content.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public abstract class UnityEventBase
    {
        // Calls set up in the scene: a target object and the name of its method, with an optional argument.
        List<(Object target, string method, object argument)> persistent = new List<(Object, string, object)>();
        [NonSerialized] List<UnityAction> listeners = new List<UnityAction>();

        public void AddPersistentListener(Object target, string method, object argument = null) { persistent.Add((target, method, argument)); }
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void RemoveAllListeners() { listeners.Clear(); }

        internal UnityEventBase Copy(Func<Object, Object> remap)
        {
            var copy = (UnityEventBase)Activator.CreateInstance(GetType());
            copy.persistent = persistent.Select(p => (remap(p.target), p.method, p.argument)).ToList();
            return copy;
        }

        public void Invoke()
        {
            foreach (var (target, method, argument) in persistent.ToArray())
            {
                if (target == null) continue;
                var m = target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
                    .First(x => x.Name == method && x.GetParameters().Length == (argument == null ? 0 : 1));
                Engine.Guard(method + " on " + target.name, () => m.Invoke(target, argument == null ? null : new[] { argument }));
            }
            foreach (var l in listeners.ToArray()) Engine.Guard("listener", () => l());
        }
    }

    public class UnityEvent : UnityEventBase { }
}

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour { }

    public class BaseEventData
    {
        public BaseEventData(EventSystem system) { }
    }

    public class PointerEventData : BaseEventData
    {
        public Vector2 position, delta, pressPosition;
        public PointerEventData(EventSystem system) : base(system) { }
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
    }

    public interface IEventSystemHandler { }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

    public class EventSystem : UIBehaviour
    {
        static EventSystem shared;
        public static EventSystem current
        {
            // When no EventSystem is in the scene, this creates and keeps a shared one, whereas
            // Unity's EventSystem.current is null then.
            get { return FindObjectOfType<EventSystem>() ?? shared ?? (shared = new EventSystem()); }
        }

        /// <summary>Finds the raycast-target graphics whose rectangle holds the point, the front-most first.</summary>
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> results)
        {
            var cam = Camera.main;
            foreach (var g in FindObjectsOfType<UI.Graphic>().Reverse())
            {
                var rt = g.transform as RectTransform;
                if (!g.raycastTarget || !g.enabled || rt == null || cam == null) continue;
                var centre = cam.WorldToScreenPoint(rt.position);
                var size = Vector2.Scale(rt.size, rt.lossyScale);
                var r = new Rect(centre.x - size.x * rt.pivot.x, centre.y - size.y * rt.pivot.y, size.x, size.y);
                if (r.Contains(eventData.position)) results.Add(new RaycastResult { gameObject = g.gameObject });
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : UIBehaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }

    public class RawImage : Graphic
    {
        public Texture texture;
    }

    public class Mask : UIBehaviour
    {
        public bool showMaskGraphic = true;
    }

    public class Button : UIBehaviour
    {
        public class ButtonClickedEvent : Events.UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        public bool interactable = true;
    }

    public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public enum MovementType { Unrestricted, Elastic, Clamped }
        public RectTransform content;
        public bool horizontal = true, vertical = true, inertia = true;
        public MovementType movementType = MovementType.Elastic;
        public float decelerationRate = 0.135f;

        public virtual void OnBeginDrag(PointerEventData eventData) { }
        public virtual void OnDrag(PointerEventData eventData)
        {
            if (content == null) return;
            // Content moves by the raw drag delta, with none of the elastic, clamped or inertial
            // movement that Unity's ScrollRect applies according to movementType.
            content.anchoredPosition += new Vector2(horizontal ? eventData.delta.x : 0, vertical ? eventData.delta.y : 0);
        }
        public virtual void OnEndDrag(PointerEventData eventData) { }
    }

    public class ContentSizeFitter : UIBehaviour
    {
        public enum FitMode { Unconstrained, MinSize, PreferredSize }
        public FitMode horizontalFit, verticalFit;
    }

    public class LayoutGroup : UIBehaviour
    {
        public TextAnchor childAlignment;
    }
    public class GridLayoutGroup : LayoutGroup { }
    public class HorizontalLayoutGroup : LayoutGroup { }
}

namespace UnityEngine.Video
{
    public enum VideoSource { VideoClip, Url }

    public class VideoPlayer : Behaviour
    {
        public bool playOnAwake = true, isLooping;
        public VideoSource source;
        public string url;
        [NonSerialized] public bool isPrepared, isPlaying;
        public Texture texture { get { return new Texture { name = url }; } }

        /// <summary>
        /// This runs synchronously and only checks that a local file exists. Unity prepares
        /// asynchronously, raises prepareCompleted and can also load from a URL.
        /// </summary>
        public void Prepare() { isPrepared = File.Exists(url); }
        public void Play() { isPlaying = true; Debug.Report("video", "playing " + url); }
    }
}
