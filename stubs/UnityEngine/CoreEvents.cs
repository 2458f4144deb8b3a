// Stand-in for the engine's input and physics event delivery: the host hands pointer events and
// collisions to the scripts, as the engine's event system and physics would.
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public static partial class Host
    {
        public static void PointerDown(GameObject go) { Pointer<IPointerDownHandler>(go, h => h.OnPointerDown(NewPointer(go))); }

        public static void PointerUp(GameObject go) { Pointer<IPointerUpHandler>(go, h => h.OnPointerUp(NewPointer(go))); }

        public static void PointerExit(GameObject go) { Pointer<IPointerExitHandler>(go, h => h.OnPointerExit(NewPointer(go))); }

        /// <summary>A press and release on go: down, up, click.</summary>
        public static void Click(GameObject go)
        {
            PointerDown(go);
            PointerUp(go);
            Pointer<IPointerClickHandler>(go, h => h.OnPointerClick(NewPointer(go)));
        }

        public static void Drag(GameObject go, Vector2 from, Vector2 to)
        {
            var data = NewPointer(go);
            data.pressPosition = data.position = from;
            Pointer<IBeginDragHandler>(go, h => h.OnBeginDrag(data));
            data.delta = to - from;
            data.position = to;
            Pointer<IDragHandler>(go, h => h.OnDrag(data));
            Pointer<IEndDragHandler>(go, h => h.OnEndDrag(data));
        }

        static PointerEventData NewPointer(GameObject go)
        {
            return new PointerEventData(EventSystem.current) { position = mousePosition, pointerPress = go, pointerEnter = go };
        }

        static void Pointer<T>(GameObject go, System.Action<T> send)
        {
            if (!go.activeInHierarchy) return;
            foreach (var handler in go.GetComponents<T>())
                if (((Behaviour)(object)handler).isActiveAndEnabled) send(handler);
        }

        /// <summary>a and b touch: each one's scripts get OnCollisionEnter2D about the other.</summary>
        public static void CollisionEnter(GameObject a, GameObject b, params Vector2[] contactPoints)
        {
            Collide("OnCollisionEnter2D", a, b, contactPoints);
        }

        public static void CollisionExit(GameObject a, GameObject b, params Vector2[] contactPoints)
        {
            Collide("OnCollisionExit2D", a, b, contactPoints);
        }

        static void Collide(string message, GameObject a, GameObject b, Vector2[] points)
        {
            var contacts = points.Select(p => new ContactPoint2D(p)).ToArray();
            var aboutB = new Collision2D(a, b, contacts);
            var aboutA = new Collision2D(b, a, contacts);
            // Collision messages reach disabled scripts too, as in the engine.
            foreach (var c in a.GetComponents<MonoBehaviour>()) Messages.Send(c, message, aboutB);
            foreach (var c in b.GetComponents<MonoBehaviour>()) Messages.Send(c, message, aboutA);
        }
    }
}
