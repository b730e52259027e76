using UnityEngine;

public class MenuController : MonoBehaviour
{
    public string bagState = "close";
    public bool enableTap;
    public bool isEnable;
    public int masterUnlockCount;
    public int totalTileNumber = 9;
    public Vector3[] tileVectorArray;

    public void setKatana() { }
    public void setIsMasterSelect() { }
    public void setEnableTap() { enableTap = true; }
    public void enabledTapFalse() { enableTap = false; }
    public void closeBagAnimation() { }
    public void masterSelectClose() { }
    public void closeBagAndButtonAppear() { }
    public void masterSelectApply(bool isUnlock, GameObject _button) { }
    public void makeTilesShort() { }
    public void openBoxByButton() { }
    public void destroyChips() { }
    public void enabledFalseMenu() { }
    public void resetCoins() { }
    public void pullExitMenu(float _pos) { }
    public void pullExitStick() { }
    public void setTapPosition(Vector2 _pos) { }
    public void tapPosition(Vector2 _pos) { }
    public void movePosition(Vector2 _pos) { }
    public void releasePosition(Vector2 _pos) { }
}
