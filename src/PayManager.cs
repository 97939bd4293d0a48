/*
 * Runs in-app purchases from a singleton that persists across scenes. pay and pay1 call the static
 * Java method pay on the class named by ADManager._instance.calssl. Results come back through
 * paySuccess, payFalse and orderSuccess, each taking the id as a string. isPay blocks a new
 * purchase until one of those clears it. Product id 0 means remove ads: it sets pay_noad to 1 and
 * hides adbtn, noadtip and each object in noad_bind_object.
 */
using System.Collections.Generic;
using UnityEngine;

public class PayManager : MonoBehaviour
{
    /// <summary>
    /// Filled in Start by bingOtherNoadBtn and noads_pay. noadSuccess reads only the keys.
    /// </summary>
    [HideInInspector]
    public Dictionary<GameObject, int> noad_bind_object = new Dictionary<GameObject, int>();
    public static PayManager _instance;
    public GameObject adbtn;
    public GameObject noadtip;
    private GameObject payobj;
    private System.Action paycallback;
    private System.Action paycallbackfalse;
    bool isPay;


    /// <summary>
    /// orderSuccess passes non-zero ids here. hasOrder and hasOrderId keep the last success, so a
    /// callback registered later still gets it.
    /// </summary>
    System.Action<int> register_order_cb;
    bool hasOrder;
    int hasOrderId;

    int curid;

    private void Awake()
    {
        print("==Awake==");
        print(_instance);
        if (_instance == null)
        {
            _instance = this;
        }
        else
        {
            // A second PayManager is destroyed so _instance stays the first one.
            Destroy(gameObject);
        }
        DontDestroyOnLoad(gameObject);
        //支付崩溃后 恢复数据
        if (PlayerPrefs.GetInt("isorderCrash") == 1)
        {
            // The flag is cleared, then the last stored id is replayed as a success; for example,
            // a cur_orderid of 0 grants remove-ads again.
            PlayerPrefs.SetInt("isorderCrash", 0);
            _instance.orderSuccess(PlayerPrefs.GetInt("cur_orderid").ToString());
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        int haspag = PlayerPrefs.GetInt("pay_noad");
        print("===haspaynoad==" + haspag);
        if (haspag == 1)
        {
            _instance.hideRemoveAdBt();
        }
        if (ADManager._instance.isGuoNei)
        {
            _instance.hideRemoveAdBt();
        }
        _instance.payobj = transform.Find("Canvas").Find("PayTest").gameObject;
        payobj = transform.Find("Canvas").Find("PayTest").gameObject;
    }

    /// <summary>
    /// Rechecks pay_noad so callers such as BindPayBtnActive can call it without checking first.
    /// </summary>
    public void showRemoveAdBt()
    {
        if (PlayerPrefs.GetInt("pay_noad") == 1)
        {
            _instance.adbtn.SetActive(false);
        }
        else
        {
            _instance.adbtn.SetActive(true);
        }
    }

    public void hideRemoveAdBt()
    {
        _instance.adbtn.SetActive(false);
    }

    public void click_showpay()
    {
        _instance.noadtip.SetActive(true);
    }


    public void click_colsepaytip()
    {
        _instance.noadtip.SetActive(false);
    }

    public void clickbtn_noad()
    {
        _instance.pay(0, 2.99f, "Remove advertising", () => {
            print(_instance.adbtn);
            print(_instance.adbtn.activeSelf);
            _instance.adbtn.SetActive(false);
            _instance.noadtip.SetActive(false);
            PlayerPrefs.SetInt("pay_noad", 1);
            _instance.noadSuccess();
        });
    }

    public void pay1(int id, float price, string gooditem, System.Action action1)
    {
        // While a purchase is pending, the request is dropped with a toast in Chinese or English,
        // and action1 is never stored.
        if (_instance.isPay)
        {
            if (ADManager._instance.isGuoNei)
            {
                ADManager._instance.androidToast("在支付过程中，如果长时间没有响应，退出游戏，重新进入查看支付是否成功");
            }
            else
            {
                ADManager._instance.androidToast("In the process of payment, if there is no response for a long time, exit the game and re-enter to check whether the payment is successful");
            }
            return;
        }
        _instance.paycallback = action1;
        isPay = true;
        AndroidJavaClass player = new AndroidJavaClass(ADManager._instance.calssl);
        player.CallStatic("pay", id, price, gooditem);
    }

    //支付失败回调
    public void pay(int id, float price, string gooditem, System.Action action1, System.Action payfalsecb = null)
    {
        _instance.paycallbackfalse = payfalsecb;
        _instance.pay1(id, price, gooditem, action1);
        // Saved after dispatch so Awake can replay it once orderCrash has set the flag.
        PlayerPrefs.SetInt("cur_orderid", id);
        print("==orderSuccess=id=" + PlayerPrefs.GetInt("cur_orderid", 0));
    }

    public void register_ordercb(System.Action<int> rocb)
    {
        // A success that came before registration is delivered at once. Otherwise rocb replaces
        // any earlier callback.
        if (_instance.hasOrder)
        {
            rocb.Invoke(hasOrderId);
            _instance.hasOrder = false;
        }
        else
        {
            _instance.register_order_cb = rocb;
        }
    }

    public void orderCrash()
    {
        PlayerPrefs.SetInt("isorderCrash", 1);
    }

    public void orderSuccess(string id)
    {
        // A non-numeric id makes int.Parse throw before any state changes.
        int sid = int.Parse(id);
        hasOrderId = sid;
        hasOrder = true;
        // Id 0 is handled here; any other id goes to register_order_cb. hasOrder stays true even
        // after that call, so a later register_ordercb gets the same id again.
        if (sid == 0)
        {
            _instance.hideRemoveAdBt();
            _instance.noadtip.SetActive(false);
            PlayerPrefs.SetInt("pay_noad", 1);
            _instance.noadSuccess();
        }
        else if (_instance.register_order_cb != null)
        {
            _instance.register_order_cb.Invoke(sid);
        }
        _instance.isPay = false;
        print("==orderSuccess=id=" + id);
    }

    public void noadSuccess()
    {
        foreach (KeyValuePair<GameObject, int> ele in _instance.noad_bind_object)
        {
            // Skips keys whose objects were destroyed after they registered.
            if (ele.Key != null)
            {
                ele.Key.SetActive(false);
            }
        }
    }


    public void paySuccess(string id)
    {
        _instance.isPay = false;
        ADManager._instance.androidToast("购买成功");
        // paycallback runs only if a scene object named PayManager exists.
        if (GameObject.Find("PayManager") == null)
        {
            print("没有找到PayManager");
            return;
        }
        _instance.paycallback();
    }
    public void payFalse(string id)
    {
        _instance.isPay = false;
        ADManager._instance.androidToast("购买失败");
        print("==payFalse==");
        // The failure callback is optional and is set only through pay.
        if (_instance.paycallbackfalse != null)
        {
            _instance.paycallbackfalse();
        }
    }
}
