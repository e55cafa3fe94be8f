// Stand-in for the player's finger (Unity's touch input module), for the host and tests: taps, drags, a finger held down
// that moves and lifts, typing and picking options.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace StandIn
{
    public static class Pointer
    {
        private const float Threshold = 10f;

        // Pointer enter, down, up, click and exit on go, as a touch there delivers them. False when go can't be touched.
        public static bool Tap(GameObject go)
        {
            if (!Reachable(go))
            {
                return false;
            }
            Release(go, Press(go));
            return true;
        }

        // A touch on go that moves by delta before it lifts. As in Unity, a drag starts once the finger has moved 10 units:
        // begin drag and drag go to the drag handler above go there, and one more drag carries the rest of the move.
        public static bool Drag(GameObject go, Vector2 delta)
        {
            if (!Reachable(go))
            {
                return false;
            }
            PointerEventData data = Press(go);
            float length = Mathf.Sqrt(delta.x * delta.x + delta.y * delta.y);
            float k = length > Threshold ? Threshold / length : 1f;
            Move(data, delta.x * k, delta.y * k);
            Dragged(data);
            if (k < 1f)
            {
                Move(data, delta.x * (1f - k), delta.y * (1f - k));
                Dragged(data);
            }
            Release(go, data);
            return true;
        }

        // The finger that stays down (Hold), moves (MoveTo) and lifts (Lift), and the object under it.
        private static PointerEventData s_held;
        private static GameObject s_over;

        // The finger goes down on go and stays there; a finger already down lifts first.
        public static bool Hold(GameObject go)
        {
            if (!Reachable(go))
            {
                return false;
            }
            Lift();
            s_held = Press(go);
            s_over = go;
            return true;
        }

        // The held finger moves onto go, as Unity's touch input sends it: pointer exit to the objects it leaves and enter to
        // those it comes over (up to their common parent), then the drag events of the move. False with no finger down.
        public static bool MoveTo(GameObject go)
        {
            if (s_held == null || go == null || !go.activeInHierarchy)
            {
                return false;
            }
            Vector2 p = Spot(go);
            Move(s_held, p.x - s_held.position.x, p.y - s_held.position.y);
            List<Transform> left = Chain(s_over), over = Chain(go);
            foreach (Transform t in left.Where(t => !over.Contains(t)))
            {
                ExecuteEvents.Execute<IPointerExitHandler>(t.gameObject, h => h.OnPointerExit(s_held));
            }
            foreach (Transform t in over.Where(t => !left.Contains(t)))
            {
                ExecuteEvents.Execute<IPointerEnterHandler>(t.gameObject, h => h.OnPointerEnter(s_held));
            }
            s_over = go;
            Dragged(s_held);
            return true;
        }

        // The held finger lifts where it is: pointer up, a click if it is still on what it pressed, end drag, exit.
        public static void Lift()
        {
            if (s_held != null)
            {
                PointerEventData data = s_held;
                s_held = null;
                Release(s_over, data);
            }
        }

        // Taps the input field go, enters text as the keyboard would (text, onValueChanged), then presses done (onSubmit, onEndEdit).
        public static bool Type(GameObject go, string text)
        {
            if (!Tap(go))
            {
                return false;
            }
            TextEntry field = go.GetComponent<TextEntry>();
            return field != null && field.Fill(text);
        }

        // Taps the dropdown go and picks the option with that text.
        public static bool Choose(GameObject go, string option)
        {
            if (!Tap(go))
            {
                return false;
            }
            OptionList dropdown = go.GetComponent<OptionList>();
            return dropdown != null && dropdown.Choose(option);
        }

        // A touch reaches go when it is active, no CanvasGroup above lets touches through or turns input off, and no raycaster above is off.
        private static bool Reachable(GameObject go)
        {
            if (go == null || !go.activeInHierarchy)
            {
                return false;
            }
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                foreach (CanvasGroup g in t.GetComponents<CanvasGroup>())
                {
                    if (g.enabled && (!g.interactable || !g.blocksRaycasts))
                    {
                        return false;
                    }
                }
                GraphicRaycaster r = t.GetComponent<GraphicRaycaster>();
                if (r != null && !r.enabled)
                {
                    return false;
                }
            }
            return true;
        }

        private static PointerEventData Press(GameObject go)
        {
            EventSystem es = EventSystem.current;
            Vector2 p = Spot(go);
            PointerEventData data = new PointerEventData(es)
            {
                position = p,
                pressPosition = p,
                rawPointerPress = go,
                eligibleForClick = true
            };
            if (es != null && ExecuteEvents.GetEventHandler<ISelectHandler>(go) != es.currentSelectedGameObject)
            {
                es.SetSelectedGameObject(null, data);
            }
            foreach (Transform t in Chain(go))
            {
                ExecuteEvents.Execute<IPointerEnterHandler>(t.gameObject, h => h.OnPointerEnter(data));
            }
            data.pointerPress = ExecuteEvents.ExecuteHierarchy<IPointerDownHandler>(go, h => h.OnPointerDown(data))
                ?? ExecuteEvents.GetEventHandler<IPointerClickHandler>(go);
            data.pointerDrag = ExecuteEvents.GetEventHandler<IDragHandler>(go);
            return data;
        }

        // Unity's drag step: the drag begins once the finger is 10 units from where it went down (the press then ends
        // without a click if another object handles the drag), and each move after that is a drag.
        private static void Dragged(PointerEventData data)
        {
            if (data.pointerDrag == null)
            {
                return;
            }
            float dx = data.position.x - data.pressPosition.x, dy = data.position.y - data.pressPosition.y;
            if (!data.dragging && dx * dx + dy * dy >= Threshold * Threshold)
            {
                ExecuteEvents.Execute<IBeginDragHandler>(data.pointerDrag, h => h.OnBeginDrag(data));
                data.dragging = true;
            }
            if (data.dragging)
            {
                if (data.pointerPress != data.pointerDrag)
                {
                    ExecuteEvents.Execute<IPointerUpHandler>(data.pointerPress, h => h.OnPointerUp(data));
                    data.eligibleForClick = false;
                    data.pointerPress = null;
                    data.rawPointerPress = null;
                }
                ExecuteEvents.Execute<IDragHandler>(data.pointerDrag, h => h.OnDrag(data));
            }
        }

        // Where go is on the screen, in its root canvas's units (the screen's pixels at the canvas's own resolution).
        private static Vector2 Spot(GameObject go)
        {
            Vector3 p = go.transform.root.InverseTransformPoint(go.transform.position);
            return new Vector2(p.x, p.y);
        }

        private static List<Transform> Chain(GameObject go)
        {
            List<Transform> chain = new List<Transform>();
            for (Transform t = go != null ? go.transform : null; t != null; t = t.parent)
            {
                chain.Add(t);
            }
            return chain;
        }

        private static void Move(PointerEventData data, float dx, float dy)
        {
            data.position = new Vector2(data.position.x + dx, data.position.y + dy);
            data.delta = new Vector2(dx, dy);
        }

        private static void Release(GameObject go, PointerEventData data)
        {
            ExecuteEvents.Execute<IPointerUpHandler>(data.pointerPress, h => h.OnPointerUp(data));
            GameObject click = ExecuteEvents.GetEventHandler<IPointerClickHandler>(go);
            if (data.eligibleForClick && click != null && data.pointerPress == click)
            {
                ExecuteEvents.Execute<IPointerClickHandler>(click, h => h.OnPointerClick(data));
            }
            if (data.pointerDrag != null && data.dragging)
            {
                ExecuteEvents.Execute<IEndDragHandler>(data.pointerDrag, h => h.OnEndDrag(data));
            }
            data.pointerPress = null;
            data.rawPointerPress = null;
            foreach (Transform t in Chain(go))
            {
                ExecuteEvents.Execute<IPointerExitHandler>(t.gameObject, h => h.OnPointerExit(data));
            }
        }
    }
}
