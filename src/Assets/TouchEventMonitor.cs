/*
 * Turns finished touches into taps on Touchable objects: each touch that ended this frame is
 * converted to world space and tested against 2D colliders.
 */
using UnityEngine;

public class TouchEventMonitor : MonoBehaviour {

    private void Detect(Vector2 position)
    {
        Vector2 point = Camera.main.ScreenToWorldPoint(position);
        // A zero direction makes this a point test at the touch position.
        RaycastHit2D[] hits = Physics2D.RaycastAll(point, Vector2.zero);

        foreach (RaycastHit2D hit in hits)
        {
            if (hit.collider != null)
            {
                Touchable selected = hit.collider.gameObject.GetComponent<Touchable>();
                if (selected != null)
                {
                    selected.OnTouched();
                    // Only the first Touchable hit per touch is notified.
                    return;
                }
            }
        }
    }

    void Update()
    {
        if (Input.touchCount > 0)
        {
            for (int i = 0; i < Input.touchCount; i++)
            {
                if (Input.GetTouch(i).phase == TouchPhase.Ended)
                {
                    Detect(Input.GetTouch(i).position);
                }
            }
        }
    }
}
