/*
 * Drives one card of the memory game. Initialize sets its hit-box half-size and scale from a size
 * class and shows the symbol plane for its texture index. Select and the StartAnimation methods
 * queue a named clip that Update plays after a delay. Once the clip stops, Update restores the
 * scale and hides cards already found. Click and hover tests compare a screen position scaled by
 * 0.01 against the root position plus or minus the half-size. A hover tints the back face and
 * shows a tooltip localised through Helper.
 */
using UnityEngine;

public class MemoryCard : MonoBehaviour
{
    public Transform m_Root;
    public Transform m_AnimationObject;
    public Transform m_BackTexture;
    public GenericObjectsScript m_GenericObjects;

    private bool m_bAnimating;
    private bool m_bSelected;
    private bool m_bFound;
    /// <summary>
    /// m_iSelectedCounter counts every selection. m_iSelectedCounter2 counts the selections in the
    /// current reveal, and hovering only reacts while it is 0.
    /// </summary>
    private int m_iSelectedCounter;
    private int m_iSelectedCounter2;
    private float m_fFadeInDelayTimer;
    private string m_strAnimationStr;
    private int m_TexIndex;
    private float m_fCardSize;
    private Vector2[] m_ButtonTexOrigUV;
    private Vector2[] m_ButtonTexUV;
    public GameObject[] m_SymbolPlaneArray;

    private Vector3 m_CardSize;
    private bool m_bMouseOver;
    private bool m_bHoverTexActive;
    private bool m_bTexInit;

    public void Initialize(int texIndex, int cardSize)
    {
        m_bAnimating = false;
        m_bSelected = false;
        m_bFound = false;
        m_iSelectedCounter = 0;
        m_iSelectedCounter2 = 0;
        // Size classes 1, 2 and 3 give half-sizes 0.84, 0.56 and 0.42 with scales 1, 0.6625 and
        // 0.4875. Any other value keeps whatever was set before.
        switch (cardSize)
        {
            case 1:
                m_fCardSize = 0.84f;
                m_CardSize = new Vector3(1f, 1f, 1f);
                break;
            case 2:
                m_fCardSize = 0.56f;
                m_CardSize = new Vector3(0.6625f, 0.6625f, 0.6625f);
                break;
            case 3:
                m_fCardSize = 0.42f;
                m_CardSize = new Vector3(0.4875f, 0.4875f, 0.4875f);
                break;
        }
        if (!m_bTexInit)
        {
            m_bTexInit = true;
        }
        m_TexIndex = texIndex;
        SetSymbolTexture(m_TexIndex);
    }

    public void Update()
    {
        if (m_bAnimating)
        {
            // During the delay phase, nothing else runs this frame. When the timer crosses zero,
            // the stored clip plays. "finalin" then queues "finalout" two seconds later by
            // renaming the clip and re-arming the timer.
            if (m_fFadeInDelayTimer > 0)
            {
                m_fFadeInDelayTimer -= Time.deltaTime;
                if (m_fFadeInDelayTimer <= 0f)
                {
                    m_AnimationObject.animation.Play(m_strAnimationStr);

                    if (m_strAnimationStr == "finalin")
                    {
                        m_strAnimationStr = "finalout";
                        m_fFadeInDelayTimer = 2f;
                    }
                }
                return;
            }
            else
            {
                if (m_AnimationObject != null)
                {
                    if (!m_AnimationObject.animation.isPlaying)
                    {
                        // The "out", "outFinal" and "correct" clips keep the scale they end on.
                        // After any other clip, the root goes back to the size-class scale.
                        if (m_strAnimationStr != "out" && m_strAnimationStr != "outFinal" && m_strAnimationStr != "correct")
                        {
                            SetScale(m_CardSize);
                        }
                        m_bAnimating = false;
                        // A found card is hidden once its last clip has finished, which removes it
                        // from the board.
                        if (m_bFound)
                        {
                            m_GenericObjects.UnSetToolTip();
                            SetActive(false);
                        }
                    }      
                }
                m_GenericObjects.UnSetToolTip();
            }
        }
    }

    public bool IsAnimating()
    {
        return m_bAnimating;
    }

    public bool IsSelected()
    {
        return m_bSelected;
    }

    public int GetTexIndex()
    {
        return m_TexIndex;
    }

    //returns true if the matching card was found earlier.
    public bool GetFound()
    {
        return m_bFound;
    }

    public int GetSelectedCounter()
    {
        return m_iSelectedCounter;
    }

    public int GetSelectedCounter2()
    {
        return m_iSelectedCounter2;
    }

    public void SetSelectedCounter(int value)
    {
        // Only the parity is kept in the second counter, so 5 gives 1 (blocking hover) and 4 gives
        // 0.
        m_iSelectedCounter2 = value % 2;
        m_iSelectedCounter = value;
    }

    //high level function
    public void Select()
    {
        // The current clip is stopped before the new one is queued. This keeps isPlaying in Update
        // tied to the new clip.
        m_bSelected = !m_bSelected;
        m_AnimationObject.animation.Stop();
        if (m_bSelected)
        {
            StartAnimation("select");
            m_iSelectedCounter++;
            m_iSelectedCounter2++;
        }
        else
        {
            // Deselecting a found card plays "correct". Any other deselection resets the
            // per-reveal counter, which re-enables hover, and plays "wrong".
            if (m_bFound)
            {
                StartAnimation("correct");
            }
            else
            {
                m_iSelectedCounter2 = 0;
                StartAnimation("wrong");
            }
        }

        m_bAnimating = true;
    }

    public void Found()
    {
        m_bFound = true;
    }

    /// <summary>
    /// Bounds are inclusive. With size class 1 and the root at x = 1, a click hits for pos.x from
    /// 16 to 184.
    /// </summary>
    public bool CheckForClick(Vector3 pos)
    {
        float x = pos.x * 0.01f;//rescale for coords
        float y = pos.y * 0.01f;
        if (x >= m_Root.position.x - m_fCardSize && x <= m_Root.position.x + m_fCardSize && y >= m_Root.position.y - m_fCardSize && y <= m_Root.position.y + m_fCardSize)
        {
            m_GenericObjects.UnSetToolTip();
            return true;
        }
        return false;
    }

    public bool CheckForHover(Vector3 pos, int iCardsAlreadyUsed)
    {
        float x = pos.x * 0.01f;//rescale for coords
        float y = pos.y * 0.01f;
        // Besides the box test, the card must have no open reveal (second counter 0). A revealed
        // card therefore never shows hover feedback or a tooltip.
        if (x >= m_Root.position.x - m_fCardSize && x <= m_Root.position.x + m_fCardSize && y >= m_Root.position.y - m_fCardSize && y <= m_Root.position.y + m_fCardSize && m_iSelectedCounter2 == 0)
        {
            if (!m_bMouseOver)
            {
                m_bMouseOver = true;
                ColorBackTexture(new Color(1, 1, 0.5f));
                // Tooltip 0 is used while no cards have been used yet, and tooltip 1 afterwards.
                // The tooltip is set again on every call while the pointer stays over the card.
                if (iCardsAlreadyUsed == 0)
                {
                    m_GenericObjects.SetToolTip(Helper.instance.GetLoca(m_GenericObjects.m_CardToolTips[0]));
                }
                else
                {
                    m_GenericObjects.SetToolTip(Helper.instance.GetLoca(m_GenericObjects.m_CardToolTips[1]));
                }
            }
            if (m_bMouseOver)
            {
                if (iCardsAlreadyUsed == 0)
                {
                    m_GenericObjects.SetToolTip(Helper.instance.GetLoca(m_GenericObjects.m_CardToolTips[0]));
                }
                else
                {
                    m_GenericObjects.SetToolTip(Helper.instance.GetLoca(m_GenericObjects.m_CardToolTips[1]));
                }
            }
            return true;
        }
        // The grey tint and the cleared tooltip are applied only once, on the call where the
        // pointer leaves.
        if (m_bMouseOver)
        {
            m_bMouseOver = false;
            ColorBackTexture(new Color(0.5f, 0.5f, 0.5f));
            m_GenericObjects.UnSetToolTip();
        }
        return false;
    }

    public void ColorBackTexture(Color color)
    {

        // Accessing renderer.material gives this card its own material instance, so the tint does
        // not spread to other cards.
        m_BackTexture.renderer.material.SetColor("_Emission", color);
    }

    public void SetActive(bool flag)
    {
        // Recursive activation turns on every symbol plane, so all of them except the one at
        // m_TexIndex are switched back off.
        m_Root.gameObject.SetActiveRecursively(flag);
        if (flag)
        {
            for (int i = 0; i < m_SymbolPlaneArray.Length; i++)
            {
                m_SymbolPlaneArray[i].SetActiveRecursively((i == m_TexIndex));
            }
        }
    }

    public void StartAnimation(string str)
    {
        // A positive timer, for example from an earlier SetAnimationDelay(0.5), is kept, so the
        // clip starts after that delay. Otherwise the tiny timer makes the clip play on the next
        // Update.
        if (m_fFadeInDelayTimer <= 0)
            m_fFadeInDelayTimer = 0.001f;

        m_strAnimationStr = str;
        m_bAnimating = true;
        m_AnimationObject.animation.Rewind(str);
    }

    public void StartAnimationInstant(string str)
    {
        // A negative timer makes Update skip the delay phase, so the clip plays at once and Update
        // only waits for it to end.
        m_fFadeInDelayTimer = -1f;
        m_strAnimationStr = str;
        m_bAnimating = true;
        m_AnimationObject.animation.Rewind(str);
        m_AnimationObject.animation.Play(str);
    }

    public void SetAnimationDelay(float delay)
    {
        m_fFadeInDelayTimer = delay;
    }

    private void SetSymbolTexture(int index)
    {
        // Assumes the card has at least 32 symbol planes and shows only the plane whose index
        // matches.
        for (int i = 0; i < 32; i++)
        {
            m_SymbolPlaneArray[i].SetActiveRecursively((index == i));
        }
    }

    public void SetTexture(Texture2D tex)
    {
        for(int i = 0;i< m_SymbolPlaneArray.Length;i++)
        {
            // sharedMaterial is the material asset itself, so every renderer using it, including
            // those on other cards, shows the new texture.
            m_SymbolPlaneArray[i].renderer.sharedMaterial.mainTexture = tex;
        }
    }

    public void SetScale(Vector3 scale)
    {
        m_Root.localScale = scale;
    }

    public Vector3 GetScale()
    {
        // Reads the animated child's scale, not the root scale that SetScale writes.
        return m_AnimationObject.localScale;
    }
}
