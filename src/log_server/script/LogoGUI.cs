/*
 * Shows a timed sequence of full-screen splash textures, then starts loading the "game" scene
 * asynchronously. When the loading bar is on, it draws a progress bar with two looping sprite
 * animations riding along its fill edge. Update advances both animation frame indices and the
 * splash timer, and OnGUI reads those indices, the current splash texture and AsynInfo.progress on
 * each GUI pass. Bar and sprite sizes are multiplied by a screen-fit factor and by scaleRate,
 * which Start caps to the screen width.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LogoGUI : MonoBehaviour
{
    public float m_ADShowTime = 2.0f;
    public Texture[] m_Logos;
    int currentLogoIndex;
    Texture currentTexture;
    public Texture BlackTexure;
    public Texture WhiteTexure;
    float currentTime;
    public bool m_ShowLoadingBar = false;
    float moveWidth;

    [SerializeField]
    private float scaleRate = 1.5f;
    [SerializeField]
    private List<Texture> tipLst;

    Texture curTexture;
    public float Height = 130;
    public Texture BackGround0Tex;
    public Texture BackGround1Tex;
    public Texture SliderTex;

    void Start()
    {

        if (m_Logos.Length > 0)
            currentTexture = m_Logos[0];

        curTexture = tipLst[Random.Range(0, tipLst.Count)];
        // This is the largest scale at which the randomly picked tip still fits the screen width.
        // For example, a 1280 px screen, a 640 px tip and fit 1 give 2, which leaves 1.5 alone,
        // while an 800 px screen gives 1.25 and replaces it.
        float heighRate = ((float)Screen.width / curTexture.width) / getWidthFit();
        if (scaleRate > heighRate)
        {
            scaleRate = heighRate;
        }
    }

    void Update()
    {
        drawBigHeadAnim();
        drawChickenAnim();

        // Once past the last logo this returns early every frame, so loadGameScene starts only
        // once and currentTexture keeps the last logo as the backdrop behind the bar.
        if (currentLogoIndex >= m_Logos.Length)
            return;
        if (currentLogoIndex + 1 == m_Logos.Length)  //最后一个闪屏的时候比较短
            m_ADShowTime = 0.01f;
        currentTime += Time.deltaTime;

        if (currentTime >= m_ADShowTime)
        {
            currentTime = 0;
            currentLogoIndex++;
            if (currentLogoIndex >= m_Logos.Length)
            {
                StartCoroutine(loadGameScene());
                return;
            }
            else
                currentTexture = m_Logos[currentLogoIndex];
        }
    }

    void OnGUI()
    {
        // This is drawn first so that the bar and tip drawn by refreshProgressUI paint over it.
        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), currentTexture, ScaleMode.ScaleAndCrop);
        if (m_ShowLoadingBar)
            refreshProgressUI();
    }

    public AsyncOperation AsynInfo { get; private set; }

    /// <summary>
    /// Setting AsynInfo as soon as the load begins is what lets refreshProgressUI start drawing.
    /// </summary>
    IEnumerator loadGameScene()
    {
        AsynInfo = Application.LoadLevelAsync("game");
        yield return AsynInfo;
    }

    void refreshProgressUI()
    {
        // Nothing is drawn here, not even the tip texture, before the scene load has started.
        if (AsynInfo == null)
            return;

        if (m_ShowLoadingBar)
        {
            float curWidth = BackGround1Tex.width * getWidthFit();
            float boardWidth = SliderTex.width * getWidthFit();

            // This top edge puts the bottom of the head sprite on the bar frame's top line at
            // Screen.height - Height * scaleRate.
            float heigh = Height * scaleRate + BigHeadTexArr[bigTexIndex].height * getHeightFit();
            if (bigTexIndex == 1)
            {
                GUI.DrawTexture(new Rect((Screen.width - curWidth) / 2.0f + AsynInfo.progress * boardWidth,
                Screen.height - heigh, BigHeadTexArr[bigTexIndex].width * getWidthFit(), BigHeadTexArr[bigTexIndex].height * getHeightFit()), BigHeadTexArr[bigTexIndex]);
            }
            else if (bigTexIndex == 2)
            {
                GUI.DrawTexture(new Rect((Screen.width - curWidth) / 2.0f + AsynInfo.progress * boardWidth,
                Screen.height - heigh, BigHeadTexArr[bigTexIndex].width * getWidthFit(), BigHeadTexArr[bigTexIndex].height * getHeightFit()), BigHeadTexArr[bigTexIndex]);
            }
            else if (bigTexIndex == 3)
            {
                GUI.DrawTexture(new Rect((Screen.width - curWidth) / 2.0f + AsynInfo.progress * boardWidth,
                Screen.height - heigh, BigHeadTexArr[bigTexIndex].width * getWidthFit(), BigHeadTexArr[bigTexIndex].height * getHeightFit()), BigHeadTexArr[bigTexIndex]);
            }
            else
            {
                GUI.DrawTexture(new Rect((Screen.width - curWidth) / 2.0f + AsynInfo.progress * boardWidth,
                Screen.height - heigh, BigHeadTexArr[bigTexIndex].width * getWidthFit(), BigHeadTexArr[bigTexIndex].height * getHeightFit()), BigHeadTexArr[bigTexIndex]);

            }

            // The chicken sits 40 fitted pixels left of the head and rises one pixel per frame
            // index, which gives a small bob.
            GUI.DrawTexture(new Rect((Screen.width - curWidth) / 2.0f + AsynInfo.progress * boardWidth - 40 * getWidthFit(),
                Screen.height - (Height * scaleRate + ChickenTexArr[chickenTexIndex].height * getHeightFit() + chickenTexIndex), 
                ChickenTexArr[chickenTexIndex].width * getWidthFit(), ChickenTexArr[chickenTexIndex].height * getHeightFit()), ChickenTexArr[chickenTexIndex]);





            // This is half the height difference between the frame and fill textures, and it
            // centres the slider and its cover vertically inside the frame.
            float baseHeightOff = (BackGround0Tex.height - BackGround1Tex.height) * getHeightFit() / 2;
            GUI.DrawTexture(new Rect((Screen.width - boardWidth) / 2.0f, Screen.height - (Height * scaleRate - baseHeightOff), boardWidth, SliderTex.height * getHeightFit()), SliderTex);
            // This covers the unfilled part of the slider from the progress point rightward, so
            // the cover shrinks as loading advances. With curWidth and boardWidth both 400 and
            // progress at 0.25, it starts 100 px in and is 300 px wide. It is drawn after the
            // slider and before the frame so the frame stays on top.
            GUI.DrawTexture(new Rect((Screen.width - curWidth) / 2.0f + AsynInfo.progress * boardWidth,
                Screen.height - (Height * scaleRate - baseHeightOff), curWidth - AsynInfo.progress * boardWidth, BackGround1Tex.height * getHeightFit()), BackGround1Tex, ScaleMode.StretchToFill, false);
            GUI.DrawTexture(new Rect((Screen.width - BackGround0Tex.width * getWidthFit()) / 2.0f, Screen.height
            - Height * scaleRate, BackGround0Tex.width * getWidthFit(), BackGround0Tex.height * getHeightFit()), BackGround0Tex);
        }
        GUI.DrawTexture(new Rect((Screen.width - curTexture.width * getWidthFit() * scaleRate) / 2.0f,
            Screen.height - 48 * scaleRate, curTexture.width * getWidthFit() * scaleRate, curTexture.height * getHeightFit() * scaleRate), curTexture);
    }


    // UI适配
    bool isFit = false;
    float fitRate = 0.0f;
    /// <summary>
    /// This is the geometric mean of the height and width ratios to the reference size, computed on
    /// first read and then cached, so later resolution changes are not picked up. A screen twice
    /// the reference on both axes gives 2, and one only twice as wide gives about 1.41.
    /// </summary>
    public float FitRate
    {
        get
        {
            if (isFit == false)
            {
                isFit = true;
                fitRate = Mathf.Sqrt(
                    (float)Screen.height / (float)UIBackgroundFit.ManualHeight * (float)Screen.width / (float)UIBackgroundFit.ManualWidth);
            }

            return fitRate;
        }
    }

    /// <summary>
    /// Width fit and height fit return the same factor, so fitted textures keep their aspect ratio.
    /// </summary>
    float getHeightFit()
    {
        return FitRate;
    }

    float getWidthFit()
    {

        return FitRate;
    }


    public Texture[] BigHeadTexArr;
    public float BigAnimTime = 0.1f;
    int bigTexIndex = 0;
    float bigTimer = 0.0f;
    /// <summary>
    /// This only advances the frame index that refreshProgressUI draws. On the frame where the
    /// timer passes BigAnimTime, the index moves on and wraps to 0, and that frame's deltaTime is
    /// not added.
    /// </summary>
    void drawBigHeadAnim()
    {
        if (bigTimer > BigAnimTime)
        {
            bigTimer = 0.0f;
            ++bigTexIndex;
            if (bigTexIndex >= BigHeadTexArr.Length)
            {
                bigTexIndex = 0;
            }
        }
        else
        {
            bigTimer += Time.deltaTime;
        }
    }

    
    public Texture[] ChickenTexArr;
    public float ChickenAnimTime = 0.1f;
    int chickenTexIndex = 0;
    float chickenTimer = 0.0f;
    /// <summary>
    /// This uses the same stepping as the head animation, with its own timer and period, over
    /// ChickenTexArr.
    /// </summary>
    void drawChickenAnim()
    {
        if (chickenTimer > ChickenAnimTime)
        {
            chickenTimer = 0.0f;
            ++chickenTexIndex;
            if (chickenTexIndex >= ChickenTexArr.Length)
            {
                chickenTexIndex = 0;
            }
        }
        else
        {
            chickenTimer += Time.deltaTime;
        }
    }
}
