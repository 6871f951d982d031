/*
 * Holds one shop's item list; Start stores its arguments, reads that shop's saved current item
 * index and then calls Cont.use.ItemText.
 */
using UnityEngine;

[System.Serializable]
public class SelectItem
{

    public ItemBuy[] cItems = new ItemBuy[0];

    public int cItem = -1;
    public int shopNum;

    public GameObject cont;
    public string setM;

    public virtual void Start(ItemBuy[] cis, int sn, GameObject c, string s){

        cItems = cis;
        shopNum  = sn;
        cItem = Cont.use.data.shop[sn].cUse;
        cont = c;
        setM = s;
    	Cont.use.ItemText();

    }

}
