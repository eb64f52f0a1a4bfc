/*
 * Shows ads and restores purchases through the TJ SDK. On start it queries all purchases, and in
 * the callback for the 結束 event it logs and consumes each returned purchase. Each frame it
 * advances a timer that reshows the bottom banner every interval seconds, and quits the app on
 * Escape. Other scripts reach it through the static instance set in Awake.
 */
using DG.Tweening;
using System.Collections.Generic;
using TJ.Storage;
using UnityEngine;
using static TJ.DevKit;

public class ADsManager : MonoBehaviour
{
    public static ADsManager instance;

    private const float interval = 15f;

    private void Awake()
    {
        instance=this;
    }

    private void Start()
    {
        
        TJIap.Param param = new TJIap.Param();


        param.cbi.Add(TJ.DevKit.EventType.结束, (List<TJIap.Param> list) => {
            foreach (var purchase in list)
            {
                Debug.Log("restore = " + purchase.product.name + " = " + purchase.product.id);
                TJIap.Consume(purchase);
            }
        });
        TJIap.QueryAll(param);
    }

    private bool showADs = true;

    /// <summary>
    /// Starts at 13 rather than 0, so the first banner appears about 2 seconds after start and then
    /// every 15 seconds.
    /// </summary>
    private float adsTime = 13f;

    private void Update()
    {
        adsTime += Time.deltaTime;

        if(adsTime >= interval)
        {
            adsTime=0;
            Banner();
        }

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            TJApp.Quit();
        }
    }

    //显示banner
    public void Banner()
    {
        if (showADs)
        {
            TJAds.ShowBanner(new TJAds.Param { place = TJAds.Place.BOTTOM });
        }
    }

    //插屏
    public void Reward()
    {
        if(showADs)
        {
            TJAds.ShowNormal(new TJAds.Param { });
        }
    }
}
