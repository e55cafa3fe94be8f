// Stand-in for the player's finger (Unity's touch input module), for the host and tests: taps, drags, typing and picking options.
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
            if (data.pointerDrag != null && length >= Threshold)
            {
                float k = Threshold / length;
                Move(data, delta.x * k, delta.y * k);
                ExecuteEvents.Execute<IBeginDragHandler>(data.pointerDrag, h => h.OnBeginDrag(data));
                data.dragging = true;
                if (data.pointerPress != data.pointerDrag)
                {
                    ExecuteEvents.Execute<IPointerUpHandler>(data.pointerPress, h => h.OnPointerUp(data));
                    data.eligibleForClick = false;
                    data.pointerPress = null;
                    data.rawPointerPress = null;
                }
                ExecuteEvents.Execute<IDragHandler>(data.pointerDrag, h => h.OnDrag(data));
                if (k < 1f)
                {
                    Move(data, delta.x * (1f - k), delta.y * (1f - k));
                    ExecuteEvents.Execute<IDragHandler>(data.pointerDrag, h => h.OnDrag(data));
                }
            }
            Release(go, data);
            return true;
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
            Vector3 p = go.transform.position;
            PointerEventData data = new PointerEventData(es)
            {
                position = new Vector2(p.x, p.y),
                pressPosition = new Vector2(p.x, p.y),
                rawPointerPress = go,
                eligibleForClick = true
            };
            if (es != null && ExecuteEvents.GetEventHandler<ISelectHandler>(go) != es.currentSelectedGameObject)
            {
                es.SetSelectedGameObject(null, data);
            }
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                ExecuteEvents.Execute<IPointerEnterHandler>(t.gameObject, h => h.OnPointerEnter(data));
            }
            data.pointerPress = ExecuteEvents.ExecuteHierarchy<IPointerDownHandler>(go, h => h.OnPointerDown(data))
                ?? ExecuteEvents.GetEventHandler<IPointerClickHandler>(go);
            data.pointerDrag = ExecuteEvents.GetEventHandler<IDragHandler>(go);
            return data;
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
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                ExecuteEvents.Execute<IPointerExitHandler>(t.gameObject, h => h.OnPointerExit(data));
            }
        }
    }
}
