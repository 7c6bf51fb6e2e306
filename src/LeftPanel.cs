/*
 * Two identical coroutines wait half a second, slide in Left_Panel, show CurrentName in the pin
 * indicator and move the level meter in. CurrentName is read after the delay, so a name set during
 * the wait is the one shown.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;
[Serializable]
public class LeftPanel : MonoBehaviour
{
    public UIPanelManager PanelMgr;
    public DynamicFontSizeSpriteText PinIndicatorName;
    public string CurrentName;
    public LevelController LevelControl;
    
    public virtual IEnumerator ResetPlayer()
    {
        yield return new WaitForSeconds(0.5f);
        PanelMgr.BringIn("Left_Panel");
        PinIndicatorName.Text = CurrentName;
        LevelControl.MoveMeterIn();
    }
    
    public virtual IEnumerator ResetFrame()
    {
        yield return new WaitForSeconds(0.5f);
        PanelMgr.BringIn("Left_Panel");
        PinIndicatorName.Text = CurrentName;
        LevelControl.MoveMeterIn();
    }
    
    public virtual void Main()
    {
    }
}
