/*
 * Shows one skin in the shop. Start previews the skin on its PlayerControl and shows the price,
 * treating a price of 0 as owned. OnClick runs only when GameControl's setSkinEnabled allows it.
 * It tries to buy an unowned skin through BuySkin or selects an owned one. It then plays the first
 * UIPlayTween on this object if the skin is owned, or the second with an error sound if not.
 */
using UnityEngine;

public class ShopListItem : MonoBehaviour {

    public string SkinName;
    public int SkinValue;
    public bool isBought;
    public PlayerControl player;
    public UILabel lblValue;
    public UIPlayTween[] play;
    private GameControl gc;

	// Use this for initialization
	void Start () {
        player.setSkin(SkinName);
        lblValue.text = SkinValue.ToString();

        if(SkinValue == 0) isBought = true;

        if(isBought) {
            // Owned items hide the price label and show the preview character.
            lblValue.parent.gameObject.SetActive(false);
            player.gameObject.SetActive(true);   
        }

        gc = GameObject.Find("_GameControl").GetComponent<GameControl>();
	}

    public void SelectButton(bool select) {
        if(select) {
            // The selected look uses the TweenColor's to color, and the unselected look uses its
            // from color.
            GetComponent<UISprite>().color = GetComponent<TweenColor>().to;
        } else {
            GetComponent<UISprite>().color = GetComponent<TweenColor>().from;
        }
    }

    public void OnClick() {
        if(!gc.setSkinEnabled) return;

        // Skin changes are blocked here and unblocked in this class only when a purchase fails.
        gc.BlockSkin(true);

        if(!isBought) {
            isBought = gc.BuySkin(SkinName,SkinValue);

            if(isBought) {
                lblValue.parent.gameObject.SetActive(false);
                player.gameObject.SetActive(true);
                SoundManager.PlaySFX(gc.gameObject, "Bought", false);                
            } else {
                gc.BlockSkin(false);    
            }
        } else {
            gc.setSkin(SkinName);
            SoundManager.PlaySFX(gc.gameObject, "Selected", false);
        }

        UIPlayTween[] uip = GetComponents<UIPlayTween>();
        if(isBought) {
            // After a purchase or a selection, this item becomes GameControl's selected button.
            uip[0].Play(true);
            gc.setSelectedButton(this.gameObject);
        } else {  
            uip[1].Play(true);
            SoundManager.PlaySFX(gc.gameObject, "Error", false);          
        }
    }
}
