using UnityEngine;

public class MoreScript : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // The more button stays visible only when isGuoNei is set.
        if (!ADManager._instance.isGuoNei)
        {
            gameObject.SetActive(false);
        }
    }
    public void clickMore()
    {
        ADManager._instance.more();
    }
}
