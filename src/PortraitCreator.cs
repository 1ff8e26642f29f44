/*
 * Turns one all-string record into a HeroPortrait: it parses key, id and cost, and builds the
 * frame object either from a shared frame template with an atlas sprite or from a named prefab
 * under Resources/Portraits.
 */
using System;
using UnityEngine;

public class PortraitFormat
{
    public string name;
    public string id;
    public string key;
    public string cost;
    public string sprite;
    public string prefab;
    public string free;
    public string lore;
}

public class PortraitCreator
{
    private SimpleFrame frame;

    public PortraitCreator()
    {
        frame = Resources.Load<SimpleFrame>("Portraits/frame");
    }

    public HeroPortrait Create(PortraitFormat data)
    {
        var key = (HeroesNames)Enum.Parse(typeof(HeroesNames), data.key);
        GameObject obj=null;
        // An empty cost reads as 0 and free is true unless it is exactly no; one of sprite or
        // prefab must be non-empty, or obj stays null.
        if (data.cost == string.Empty) data.cost = "0";
        if (data.sprite != string.Empty){
            var simpleFrame = UnityEngine.Object.Instantiate(frame);
            simpleFrame.icon.sprite = GameManager.Instance.Gallery.Atlas.Get(data.sprite);
            obj = simpleFrame.gameObject;
        }
        else if (data.prefab != string.Empty)
        {
            obj = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Portraits/" + data.prefab));
        }
        obj.name = key.ToString() + data.name;
        return new HeroPortrait(Int32.Parse(data.id), key, data.name, obj, Int32.Parse(data.cost), data.free != "no", data.lore);
    }
}
