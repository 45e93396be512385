/*
 * AddScore raises the run's score, rewrites the score label and copies the popup template under it
 * showing the points. SaveScore banks into coins only what was scored since the previous save, so
 * repeated saves never count points twice. The shop side keeps one selected item, unselecting the
 * earlier one, and setSkinEnabled gates skin changes until BlockSkin or a new selection resets it.
 * BuySkin spends coins only when enough are held.
 */
using UnityEngine;

/// <summary>
/// Keeps the run's score and the coins. Coins are stored halved under "cc", since the shop shows
/// them doubled.
/// </summary>
public class GameControl : MonoBehaviour {

    public PlayerControl player;
    public UILabel scoreLabel;
    public GameObject scoreEffect;
    public GameObject endLevelPanel;
    public bool setSkinEnabled = true;

    private int score;
    private int savedScore;
    private GameObject selectedButton;

    public void AddScore(int points) {
        score += points;
        scoreLabel.text = score.ToString();

        GameObject effect = NGUITools.AddChild(scoreLabel.gameObject, scoreEffect);
        effect.GetComponent<UILabel>().text = "+" + points;
    }

    public void SaveScore() {
        // With score 3, savedScore 0 and no coins, 3 is added and "1.5" stored; calling again with
        // no new points adds 0.
        setCoins(getCoins() + score - savedScore);
        savedScore = score;
    }

    public void setEndLevel() {
        endLevelPanel.SetActive(true);
    }

    public void setSkin(string skinName) {
        PlayerPrefs.SetString("cs",skinName);
        player.setSkin(skinName);
    }

    public void setSelectedButton(GameObject item) {
        if(selectedButton != null && selectedButton != item) {
            selectedButton.GetComponent<ShopListItem>().SelectButton(false);
        }
        selectedButton = item;
        setSkinEnabled = true;
    }

    public void BlockSkin(bool block) {
        setSkinEnabled = !block;
    }

    public bool BuySkin(string skinName, int value) {
        float coins = getCoins();
        // Too few coins leave the coins and the bought flag untouched.
        if(coins < value) return false;

        setCoins(coins - value);
        PlayerPrefs.SetString("s"+skinName,"1");
        return true;
    }

    private float getCoins() {
        return float.Parse(PlayerPrefs.GetString("cc","0"))*2;
    }

    private void setCoins(float coins) {
        PlayerPrefs.SetString("cc",(coins/2).ToString());
    }
}
