/*
 * Lets the paint surface finish flood fills on pointer release and hides the check marks on all
 * color buttons.
 */
using AdvancedMobilePaint;
using UnityEngine;
using UnityEngine.EventSystems;

public class TentPaintHelper : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public Transform colorButtonsHolder;

    public void DisableColorCheckMarks()
    {
        for (int i = 0; i < colorButtonsHolder.childCount; i++)
        {
            colorButtonsHolder.GetChild(i).GetChild(0).gameObject.SetActive(false);
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        // Unity sends pointer-up events only to objects that also handle pointer-down, so this
        // handler is needed even though it only logs.
        Debug.Log("PointerDown");
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (GetComponent<AdvancedMobilePaint.AdvancedMobilePaint>().drawMode == DrawMode.FloodFill)
        {
            GetComponent<AdvancedMobilePaint.AdvancedMobilePaint>().DrawOnPointerUp();
        }
    }
}
