/*
 * Builds the skin shop list at start. It creates one item per entry of avaliableSkins, priced from
 * SkinsValues at the same index, and reads ownership from PlayerPrefs. The item whose name matches
 * the stored cs value (default "default") is highlighted and passed to GameControl as the selected
 * button and skin. The UITable is enabled last, so it lays out the finished list.
 */
using UnityEngine;

public class MenuControl : MonoBehaviour {

    public UIDraggableCamera draggableCamera;
    public UILabel skinsMenuCoinsCount;
    public GameObject skinsMenuPanel;
    public GameObject skinsMenuItem;
    public string[] avaliableSkins;
    public int[] SkinsValues;

    private GameControl gc;

	// Use this for initialization
	void Start () {
        gc = GameObject.Find("_GameControl").GetComponent<GameControl>();

        // Ownership keys are "s" plus the skin name, so this marks the skin named default as
        // owned.
        PlayerPrefs.SetString("sdefault","1");
        MountMenu();
	}

    void MountMenu() {
        // The label shows twice the number stored under cc, so a stored "15" displays 30;
        // float.Parse throws if the stored text is not numeric.
        skinsMenuCoinsCount.text = ((float.Parse(PlayerPrefs.GetString("cc","0")))*2).ToString();

        for(int i = 0;i < avaliableSkins.Length;i++) {
            GameObject newitem = NGUITools.AddChild(skinsMenuPanel, skinsMenuItem);
            newitem.GetComponent<UIDragCamera>().draggableCamera = draggableCamera;
            
            ShopListItem sli = newitem.GetComponent<ShopListItem>();
            sli.SkinName = avaliableSkins[i];
            // SkinsValues must be at least as long as avaliableSkins, or this index throws.
            sli.SkinValue = SkinsValues[i];
            sli.isBought = PlayerPrefs.GetString("s"+sli.SkinName,"0") == "1" ? true:false;

            if(PlayerPrefs.GetString("cs","default") == sli.SkinName) {
                sli.SelectButton(true);
                gc.setSelectedButton(newitem);
                gc.setSkin(sli.SkinName);
            }        
        }

        skinsMenuPanel.GetComponent<UITable>().enabled = true;
    }
}
