// Stand-in for the TJ SDK (ads, in-app purchases, analytics, app), which can't be had here. Nothing
// is shown, bought or sent: each call prints a line. The store owns no purchase unless a test's own
// call adds one to TJIap.owned.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace TJ
{
    public static class DevKit
    {
        public enum EventType
        {
            结束
        }
    }
}

namespace TJ.Storage
{
}

public static class TJIap
{
    public class Product
    {
        public string name;
        public string id;
    }

    public class Param
    {
        public Dictionary<TJ.DevKit.EventType, Action<List<Param>>> cbi = new Dictionary<TJ.DevKit.EventType, Action<List<Param>>>();
        public Product product;
    }

    /// <summary>
    /// Purchases the store still holds for this player.
    /// </summary>
    public static readonly List<Param> owned = new List<Param>();

    /// <summary>
    /// Reports the owned purchases through the query-finished (结束) callback.
    /// </summary>
    public static void QueryAll(Param param)
    {
        if (param.cbi.TryGetValue(TJ.DevKit.EventType.结束, out Action<List<Param>> finished))
        {
            finished(new List<Param>(owned));
        }
    }

    public static void Consume(Param purchase)
    {
        owned.Remove(purchase);
        Debug.Log("purchase consumed: " + purchase.product.id);
    }
}

public static class TJAds
{
    public enum Place
    {
        BOTTOM
    }

    public class Param
    {
        public Place place;
    }

    public static void ShowBanner(Param param)
    {
        Debug.Log("ad: banner " + param.place);
    }

    public static void ShowNormal(Param param)
    {
        Debug.Log("ad: full screen");
    }
}

public static class TJApp
{
    public static bool quitting;

    public static void Quit()
    {
        quitting = true;
        Debug.Log("app: quit");
    }
}

public static class TJGsa
{
    public class Param
    {
        public Dictionary<string, string> dic = new Dictionary<string, string>();
        public string id;
    }

    public static void Event(Param param)
    {
        Debug.Log("analytics: " + param.id + " " + string.Join(", ", param.dic.Select(p => p.Key + "=" + p.Value)));
    }
}
