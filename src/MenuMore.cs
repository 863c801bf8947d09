/*
 * Drives a menu screen that animates a chosen set of buttons in and out, opens external web pages
 * for three boxes, and hands control back to the main menu. StartFadeIn activates the screen and
 * sets a pending fade-in flag that FadeIn consumes. The home button calls StartFadeOut, and
 * FadeOutDone then switches to the main menu. SetActive, FadeIn and StartFadeOut share one button
 * selection rule: indices whose parity matches m_iGUIIndex, plus button 6.
 */
using UnityEngine;

public class MenuMore : MenuScript {
    public HeaderScript[] m_Boxes;
    public MenuMain m_MainMenu;
    public GenericObjectsScript m_GenericObjectsScript;
    private int m_iGUIIndex;
    public override void StartFadeIn() {
        // Index 0 selects the even-numbered buttons, e.g. 0, 2, 4 and 6 in an array of seven.
        this.m_iGUIIndex = 0;
        this.SetActive(true);
        // Only the first six buttons are moved away, so the array needs at least six entries.
        for (int i = 0; i < 6; ++i) {
            this.m_ButtonScriptArray[i].MoveAway();
        }
        this.m_bFadeIn = true;
    }
    
    public override void FadeIn() {
        // This guard, together with clearing m_bFadeIn, stops the in-animations from restarting
        // while one is running.
        if (this.m_bAnimating) {
            return;
        }
        this.m_bAnimating = true;
        this.m_bFadeIn = false;
        this.m_Root.position = new Vector3(0, 0, 0);
        for (int i = 0; i < this.m_ButtonScriptArray.Length; ++i) {
            if ((i % 2 == this.m_iGUIIndex) || (i == 6)) {
                // The animation name is "in" followed by the helper's direction suffix.
                this.m_ButtonScriptArray[i].StartAnimation("in" + Helper.instance.GetDirectionPostFix());
            }
        }
    }
    
    public override void ButtonClicked(string strIdent) {
        Debug.Log("button " + strIdent + " clicked");
        // Any identifier other than these four is ignored.
        if (strIdent == "home") {
            // MENU_MAIN makes FadeOutDone switch to the main menu. Scene 1 does nothing there.
            this.m_iNextScene = (int)MainLoop.eState.MENU_MAIN;
            this.StartFadeOut();
        }
        else if (strIdent == "box1") {
            Application.OpenURL("http://itunes.apple.com/de/app/mix-max-ipad-edition/id364619531?mt=8");
        }
        else if (strIdent == "box2") {
            Application.OpenURL("http://itunes.apple.com/de/app/think-training-fur-den-kopf/id366449216?mt=8");
        }
        else if (strIdent == "box3") {
            Application.OpenURL("http://itunes.com/GarrozaDigitalGmbH");
        }
    }
    
    public override void StartFadeOut() {
        this.m_bFadeOut = true;
        // Setting m_bAnimating here also stops FadeIn from starting during the fade-out.
        this.m_bAnimating = true;
        for (int i = 0; i < this.m_ButtonScriptArray.Length; ++i) {
            if ((i % 2 == this.m_iGUIIndex) || (i == 6)) {
                this.m_ButtonScriptArray[i].StartAnimation("out" + Helper.instance.GetDirectionPostFix());
            }
        }
    }
    
    public override void FadeOutDone() {
        Debug.Log("Fade Out Done with " + this.m_iNextScene);
        switch (this.m_iNextScene) {
            case (int)MainLoop.eState.MENU_MAIN:
                // The main menu is activated and registered as the active script before its
                // fade-in starts, and this screen is hidden in between.
                this.m_MainMenu.SetActive(true);
                this.SetActive(false);
                this.m_GenericObjectsScript.SetActiveScript(this.m_MainMenu);
                this.m_MainMenu.StartFadeIn();
                break;
            case 1:
                break;
        }
    }
    
    public override void SetActive(bool flag) {
        if (flag == true) {
            this.m_Root.gameObject.active = true;
            for (int i = 0; i < this.m_ButtonScriptArray.Length; ++i) {
                if ((i % 2 == this.m_iGUIIndex) || (i == 6)) {
                    this.m_ButtonScriptArray[i].SetActive(flag);
                }
            }
        }
        else {
            // Deactivation is recursive over the whole root, so every button is switched off, not
            // just the selected ones.
            this.m_Root.gameObject.SetActiveRecursively(flag);
        }
    }
}
