/*
 * Wraps an animated UI panel: IsOpen reads and writes the Animator's IsOpen bool, and Awake zeroes
 * the panel's offsets so its edges sit on its anchors.
 */
using UnityEngine;

public class Menu : MonoBehaviour
{
    Animator _animtor;
    public bool IsOpen
    {
        get { return _animtor.GetBool("IsOpen"); }
        set { _animtor.SetBool("IsOpen", value); }
    }

    public void Awake()
    {
        _animtor = GetComponent<Animator>();
        RectTransform rt = GetComponent<RectTransform>();
        rt.offsetMin = Vector2.zero;
        rt.offsetMax = Vector2.zero;
    }

    public void ResetObject()
    {
        gameObject.SetActive(false);
    }

    public void DisableObject(string gameObjectName)
    {
        GameObject go;
        go = GameObject.Find(gameObjectName);
        // A name with no active match does nothing.
        if (go != null && go.activeSelf)
        {
            go.SetActive(false);
        }
    }
}
