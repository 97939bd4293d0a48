using UnityEngine;

/***
 * 绑定的其他去广告的按钮
 * 
 * */
public class bingOtherNoadBtn : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
         int haspag = PlayerPrefs.GetInt("pay_noad");
        if (haspag == 1) {
            gameObject.active = false;
        }
        print("==haspaynoad==" + haspag);
        // The object is registered even when hidden, and Dictionary.Add throws if it is already
        // bound.
        PayManager._instance.noad_bind_object.Add(gameObject, 1);
    } 
}
