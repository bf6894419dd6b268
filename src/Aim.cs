/*
 * Moves this object to the world point under the pointer or touch on each frame a press is seen,
 * unless the selected UI object sits on one of a few layers. Archer reads this position as its
 * manual-shot target.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System;

public class Aim : MonoBehaviour
{
    public bool castSpell;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (Input.touchCount == 1 || Input.GetMouseButtonDown(0))
        {
            if (!IsPointerAtUI())
            {
                Vector2 touchPos = Input.mousePosition;
                Vector3 point = Camera.main.ScreenToWorldPoint(new Vector3(touchPos.x, touchPos.y, 1));
                transform.position = point;
            }
        }
    }

    private bool IsPointerAtUI()
    {
        bool result = false;
        try
        {
            // When nothing is selected, this access throws, and the empty catch leaves the result
            // false.
            int layer = EventSystem.current.currentSelectedGameObject.layer;
            if ((EventSystem.current.currentSelectedGameObject != null && layer == 1) || layer == 5 || layer == 10 || layer == 11)
            {
                result = true;
            }
        }
        catch (Exception )
        {
        }
        return result;
    }
}
