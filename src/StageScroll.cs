/*
 * A ScrollRect subclass whose drag begin and end overrides only pass the event to the base class.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


public class StageScroll : ScrollRect {

    public override void OnBeginDrag(PointerEventData eventData) {
        base.OnBeginDrag(eventData);
    }

    public override void OnEndDrag(PointerEventData eventData) {
        base.OnEndDrag(eventData);
    }
}
