using System.Collections;
using UnityEngine;

/// <summary>
/// The hint hand: after a delay it shows at a drag item and moves to that item's target, or shows
/// at a target to tap.
/// </summary>
public class TutorialController : MonoBehaviour
{
    public GameObject hand;
    public Transform[] dragItems;
    public Transform[] dragTargets;
    public Transform[] tapTargets;

    public void DragItemToTarget(int index, float delay)
    {
        StartCoroutine(CShowHand(dragItems[index], dragTargets[index], delay));
    }

    public void TapTheTarget(int index, float delay)
    {
        StartCoroutine(CShowHand(tapTargets[index], tapTargets[index], delay));
    }

    IEnumerator CShowHand(Transform from, Transform to, float delay)
    {
        yield return new WaitForSeconds(delay);
        hand.transform.position = from.position;
        hand.SetActive(true);
        yield return new WaitForSeconds(1);
        hand.transform.position = to.position;
        yield return new WaitForSeconds(1);
        hand.SetActive(false);
    }
}
