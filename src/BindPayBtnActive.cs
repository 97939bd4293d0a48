/*
 * Shows PayManager's remove-ad button while this object is enabled, unless pay_noad is already 1,
 * and hides it again when disabled.
 */
using UnityEngine;


/***
 * 绑定支付页面，显示激活去广告item
 * 
 * */
public class BindPayBtnActive : MonoBehaviour
{
    private void OnEnable()
    {
        if (PayManager._instance)
        {
            if (PlayerPrefs.GetInt("pay_noad") == 1)
            {
                return;
            }
            PayManager._instance.showRemoveAdBt();
        }
        else
        {
            // If PayManager has not set _instance yet, the same check runs again after 0.01
            // seconds through iv.
            Invoke("iv", 0.01f);
        }
    }

    void iv()
    {
        if (PlayerPrefs.GetInt("pay_noad") == 1)
        {
            return;
        }
        PayManager._instance.showRemoveAdBt();
    }
    private void OnDisable()
    {
        if (PayManager._instance)
        {
            PayManager._instance.adbtn.SetActive(false);
        }
    }
}
