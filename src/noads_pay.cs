/*
 * Hides this object at start if remove-ads was already bought, and registers it so noadSuccess
 * hides it. Pay buys product 0 for 2.99 and records pay_noad on success.
 */
using UnityEngine;

public class noads_pay : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    { 
        int haspag = PlayerPrefs.GetInt("pay_noad");
        if (haspag == 1)
        {
            gameObject.active = false;
        }
        print("==haspaynoad==" + haspag);
        PayManager._instance.noad_bind_object.Add(gameObject, 1);
    }
     
    public void Pay()
    {
        PayManager._instance.pay( 0,2.99f,"Remove advertising", () => {
            PlayerPrefs.SetInt("pay_noad", 1);
            PayManager._instance.noadSuccess();
        });
    }
     
}
