/*
 * Shows level and experience in the lobby header and animates newly gained experience into the
 * gauge. SetExp stores the level, the current and required experience and the amount gained, then
 * draws them. StartCoUpdateExp then runs CoUpdateExp, which moves points one at a time from the
 * gained pool into the gauge, rolls over into the next level, and slides a particle effect along
 * the filled edge. At level 30 no animation runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LobbyTopPanel : UIBase
{
    [SerializeField] UIPanel m_panel;
    [SerializeField] UILabel m_labelLevel;
    [SerializeField] UILabel m_labelExp;
    [SerializeField] UISprite m_imgGaugeFront;
    [SerializeField] ParticleSystem m_levelEffect;
    [SerializeField] ParticleSystem m_gaugeEffect;

    int m_level;
    int m_getExp;
    int m_curExp;
    int m_levelExp;

    GameManager m_GM;

    float m_sumDelta = 0;
    /// <summary>
    /// Base rate in experience points per second; CoUpdateExp scales it up by level.
    /// </summary>
    float m_speed = 20;

    public override string Name { get { return gameObject.name; } }
    public override int Depth
    {
        get { return m_panel.depth; }
        set
        {
            m_panel.depth = value;
        }
    }

    private void Awake()
    {
        m_GM = GameManager.Instance;

        OnEnableEvent += () =>
        {
            m_labelLevel.text = m_level.ToString();
            m_labelExp.text = string.Format("{0} / {1}", m_curExp, m_levelExp);
            m_imgGaugeFront.fillAmount = (float)m_curExp / m_levelExp;

            m_levelEffect.gameObject.SetActive(false);
            m_gaugeEffect.gameObject.SetActive(false);
        };
    }

    public void StartCoUpdateExp()
    {
        if (m_level >= 30)
        {
            return;
        }


        if (m_getExp > 0)
        {
            StartCoroutine("CoUpdateExp");
        }
    }

    public void SetExp(int level, int curExp, int levelExp, int getExp)
    {
        // At or above level 30, only m_level is stored (as 30), so StartCoUpdateExp will not
        // animate; the label shows zero current experience.
        if(level >= 30)
        {
            m_level = 30;
            m_labelLevel.text = m_level.ToString();
            m_labelExp.text = string.Format("{0} / {1}", 0, levelExp);
            m_imgGaugeFront.fillAmount = (float)curExp / levelExp;
            return;
        }


        m_level = level;
        m_curExp = curExp;
        m_levelExp = levelExp;
        m_getExp = getExp;

        m_labelLevel.text = m_level.ToString();
        m_labelExp.text = string.Format("{0} / {1}", m_curExp, m_levelExp);
        m_imgGaugeFront.fillAmount = (float)m_curExp / m_levelExp;
    }

    IEnumerator CoUpdateExp()
    {
        float fcurExp = m_curExp;
        float flevelExp = m_levelExp;


        m_gaugeEffect.gameObject.SetActive(true);
        while (true)
        {
            // Time is scaled by speed*(1 + LvToExpRate(level)*level). Without the level term, at
            // 60 fps each frame adds about 0.33, so a point moves roughly every third frame.
            // Resetting to 0 rather than subtracting 1 caps it at one point per frame.
            m_sumDelta += Time.deltaTime * (m_speed + m_speed * GameFormula.LvToExpRate(m_level) * m_level);
            if (m_sumDelta >= 1)
            {
                m_getExp -= 1;
                m_curExp += 1;
                if (m_levelExp <= m_curExp)
                {
                    m_level += 1;
                    m_curExp = 0;
                    m_levelExp = GameFormula.LvToExp(m_level);
                    m_labelLevel.text = m_level.ToString();
                    // Turning the level effect off and then on restarts it for each level gained.
                    m_levelEffect.gameObject.SetActive(false);
                    m_levelEffect.gameObject.SetActive(true);
                }


                fcurExp = m_curExp;
                flevelExp = m_levelExp;
                m_labelExp.text = string.Format("{0} / {1}", m_curExp, m_levelExp);
                m_sumDelta = 0;
                
            }
            m_imgGaugeFront.fillAmount = fcurExp/flevelExp;

            // Puts the effect at the fill edge: with x = -200 and width 400, EndX is 600, so at
            // half fill curX is 600*0.5-200 = 100.
            Vector3 gaugePos = m_imgGaugeFront.cachedTransform.localPosition;

            float offsetX = gaugePos.x;
            float EndX = m_imgGaugeFront.width - offsetX;
            float curX = EndX * m_imgGaugeFront.fillAmount+ offsetX;
            m_gaugeEffect.transform.localPosition = new Vector3(curX, gaugePos.y, gaugePos.z);

            // Stops once the gained pool is used up or the cap is reached; otherwise it waits one
            // frame.
            if (m_getExp <= 0 || m_level>=30)
            {
                break;
            }
            yield return null;
        }

        m_gaugeEffect.gameObject.SetActive(false);
    }
}
