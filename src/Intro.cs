using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;
[Serializable]
public class Intro : MonoBehaviour
{
    private bool IsLatest = true;
    public bool ResetStats;
    public int StartMoney;
    public int StartPowerUpCount = 2;
    public Texture2D[] Textures;
    /// <summary>
    /// Index of the next texture DisplaySplash shows; reaching Textures.Length ends the sequence.
    /// </summary>
    private int SplashPos;
    /// <summary>
    /// Seconds each splash is held between its fade in and fade out, used by BringNextSplash.
    /// </summary>
    private float WaitTime = 3;
    public float TransitionTime = 1;
    public GameObject SplashObject;
    public GameObject ScaleObject;
    public bool AllowSkips = true;
    private bool CheckForMouse;
    public bool LoadSplashTextures;
    public GameObject Loader;
    private WWW[] WWWImageLoaders;
    private bool CheckLoaders;
    /// <summary>
    /// Set once the splash has been started, so Update calls DoSplash only once.
    /// </summary>
    private bool LoadersFinished;
    public GameObject LoadBar;
    
    public virtual void Awake()
    {
        Application.targetFrameRate = 30;
        Caching.CleanCache();
        if (GameCenterBinding.isGameCenterAvailable())
        {
            GameCenterBinding.authenticateLocalPlayer();
        }
        PlayerPrefs.SetInt("PlayIntro", 1);
        // CheckFirstTime runs before DoubleCheckBalls, so a fresh or reset install gets its
        // defaults first and the ball check then fills any player ball still blank.
        CheckFirstTime();
        DoubleCheckBalls();
        IsLatestVersion();
        // Both textured branches turn the splash black so the first fade starts from dark. With no
        // textures the splash object is removed, and DoSplash then goes straight to the menu
        // because the destroyed object tests false.
        if (SplashObject && LoadSplashTextures)
        {
            SplashObject.renderer.material.color = Color.black;
            LoadSplashScreens();
        }
        else if (SplashObject && null != Textures && Textures.Length != 0)
        {
            SplashObject.renderer.material.color = Color.black;
            LoadersFinished = false;
        }
        else if (SplashObject)
        {
            UnityEngine.Object.Destroy(SplashObject);
        }
    }
    
    public virtual void Start()
    {
    }
    
    public virtual void DoSplash()
    {
        Debug.Log("Start Splash");
        if (SplashObject && Textures.Length != 0)
        {
            CheckForMouse = true;
            DisplaySplash();
        }
        else
        {
            AllowSkips = false;
            LoadMenu();
        }
    }
    
    public virtual void OnDestroy()
    {
    }
    
    public virtual void LoadSplashScreens()
    {
        Debug.Log("LoadSplashScreens");
        // Counts splash files in an unbroken run from 1, with either extension. With splash1.png
        // and splash2.jpg present and no splash3, the loop exits at index 3 and the decrement
        // leaves 2. A gap ends the count, so later files are ignored.
        var index = 1;
        var fileName = System.IO.Path.GetFullPath(Application.dataPath + "/../branding/splash" + index + ".png");
        var jpgFileName = System.IO.Path.GetFullPath(Application.dataPath + "/../branding/splash" + index + ".jpg");
        while (System.IO.File.Exists(jpgFileName) || System.IO.File.Exists(fileName))
        {
            index++;
            Debug.Log("file exists " + jpgFileName + "   " + System.IO.File.Exists(jpgFileName));
            fileName = System.IO.Path.GetFullPath(Application.dataPath + "/../branding/splash" + index + ".png");
            jpgFileName = System.IO.Path.GetFullPath(Application.dataPath + "/../branding/splash" + index + ".jpg");
        }
        index--;
        if (index > 0)
        {
            Debug.Log(index);
            Textures = new Texture2D[index];
            WWWImageLoaders = new WWW[index];
            // This lets Update start polling; if no file was found it stays false and Update
            // starts the splash at once.
            CheckLoaders = true;
            for (var i = 0; i < Textures.Length; ++i)
            {
                fileName = System.IO.Path.GetFullPath(Application.dataPath + "/../branding/splash" + (i + 1) + ".png");
                jpgFileName = System.IO.Path.GetFullPath(Application.dataPath + "/../branding/splash" + (i + 1) + ".jpg");
                // PNG is used when both extensions exist for the same number.
                if (System.IO.File.Exists(fileName))
                {
                    LoadTexture(i, "file://" + fileName);
                }
                else if (System.IO.File.Exists(jpgFileName))
                {
                    LoadTexture(i, "file://" + jpgFileName);
                }
            }
        }
    }
    
    /// <summary>
    /// Reads texture size from the WWW right after creating it; the image is copied again from the
    /// same loader at the same point, and once more by Update when every loader is done, which
    /// also gives a load still under way its image and size.
    /// </summary>
    public virtual void LoadTexture(int index, string file)
    {
        Debug.Log("LoadTex " + index + " " + file);
        var tempWWW = new WWW(file);
        WWWImageLoaders[index] = tempWWW;
        Textures[index] = new Texture2D(tempWWW.texture.width, tempWWW.texture.height, tempWWW.texture.format, false);
        WWWImageLoaders[index].LoadImageIntoTexture(Textures[index]);
    }
    
    public virtual void Update()
    {
        // Any held mouse button skips the rest; clearing AllowSkips first keeps later frames from
        // starting LoadMenu again.
        if (AllowSkips)
            if (Input.GetMouseButton(0) || Input.GetMouseButton(1))
            {
                AllowSkips = false;
                LoadMenu();
                return;
            }
        // Waits until every loader reports done, then starts the splash once; LoadersFinished
        // stops the repeat. With nothing to load the splash starts at once.
        if (null != WWWImageLoaders && CheckLoaders && !LoadersFinished && LoadSplashTextures)
        {
            var load = true;
            for (var i = 0; i < WWWImageLoaders.Length; ++i)
            {
                if (!WWWImageLoaders[i].isDone)
                {
                    load = false;
                    break;
                }
            }
            if (load)
            {
                LoadersFinished = true;
                for (var i = 0; i < WWWImageLoaders.Length; ++i)
                    WWWImageLoaders[i].LoadImageIntoTexture(Textures[i]);
                DoSplash();
            }
        }
        else if ((!LoadSplashTextures || !CheckLoaders) && !LoadersFinished)
        {
            LoadersFinished = true;
            DoSplash();
        }
    }
    
    public virtual void LoadMenu()
    {
        CheckForMouse = false;
        var tempScale = LoadBar.transform.localScale;
        tempScale.x = 0;
        LoadBar.transform.localScale = tempScale;
        StartCoroutine(LoadLevel());
    }
    
    public virtual IEnumerator LoadLevel()
    {
        var async = Application.LoadLevelAsync("Main_Menu");
        while (!async.isDone)
        {
            // Maps progress 0 to 1 onto an x scale of 0 to 82.5, so 0.5 gives 41.25. The scale is
            // rewritten each frame until the load finishes.
            var scale = async.progress * 82.5f;
            var tempScale = LoadBar.transform.localScale;
            tempScale.x = scale;
            LoadBar.transform.localScale = tempScale;
            yield return null;
        }
    }
    
    public virtual void DisplaySplash()
    {
        // After the last image, the aspect-scaling object is destroyed, Loader is shown and the
        // menu is loaded, which ends the DisplaySplash and BringNextSplash cycle.
        if (SplashPos >= Textures.Length)
        {
            UnityEngine.Object.Destroy(ScaleObject);
            if (Loader)
                Loader.SetActiveRecursively(true);
            LoadMenu();
        }
        else
        {
            if (ScaleObject)
            {
                float x = Textures[SplashPos].width;
                float y = Textures[SplashPos].height;
                // Width over height sets ScaleObject's x scale so the image keeps its proportions;
                // 1024 by 768 gives about 1.333.
                var ratio = x / y;
                Debug.Log(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(x, " "), y), " "), ratio));
                var tempScale = ScaleObject.transform.localScale;
                tempScale.x = ratio;
                ScaleObject.transform.localScale = tempScale;
            }
            SplashObject.renderer.material.SetTexture("_MainTex", Textures[SplashPos]);
            // Fades up to gray over half of TransitionTime, ignoring timescale, and then iTween
            // calls BringNextSplash on this object. That holds the image, fades back to black and
            // calls DisplaySplash for the next image.
            iTween.ColorTo(SplashObject, new Boo.Lang.Hash { { "ignoretimescale", true }, { "color", Color.gray }, { "time", TransitionTime * 0.5f }, { "oncomplete", "BringNextSplash" }, { "oncompletetarget", this.gameObject } });
            SplashPos++;
        }
    }
    
    public virtual IEnumerator BringNextSplash()
    {
        yield return new WaitForSeconds(WaitTime);
        iTween.ColorTo(SplashObject, new Boo.Lang.Hash { { "color", Color.black }, { "ignoretimescale", true }, { "time", TransitionTime * 0.5f }, { "oncomplete", "DisplaySplash" }, { "oncompletetarget", this.gameObject } });
    }
    
    public virtual void CheckFirstTime()
    {
        Debug.Log("Checking if first time starting");
        // Wiping every preference also removes FirstStart, so all the defaults below are written
        // again.
        if (ResetStats)
            PlayerPrefs.DeleteAll();
        // FirstStart shows the defaults were already written, so later launches return here and
        // keep saved progress.
        if (PlayerPrefs.HasKey("FirstStart"))
            return;
        PlayerPrefs.SetInt("UserCount", 1);
        PlayerPrefs.SetString("DisplayBall", "BowlingBall_17");
        PlayerPrefs.SetString("FirstStart", "No");
        PlayerPrefs.SetInt("NumberPlayers", 1);
        PlayerPrefs.SetInt("CurrentSelectedLevel", 0);
        PlayerPrefs.SetInt("CurrentPlayer", 1);
        PlayerPrefs.SetInt("skPinsEarned", StartMoney);
        PlayerPrefs.SetInt("skPinsSpent", 0);
        PlayerPrefs.SetInt("skPinsPurchased", 0);
        PlayerPrefs.SetString("SelectedPage", "Page_0");
        PlayerPrefs.SetString("CurrentPowerUp", string.Empty);
        PlayerPrefs.SetInt("Player1On", 0);
        PlayerPrefs.SetInt("Player2On", 0);
        PlayerPrefs.SetInt("Player3On", 0);
        PlayerPrefs.SetInt("Player4On", 0);
        PlayerPrefs.SetInt("MUSIC", 1);
        PlayerPrefs.SetInt("COMM", 1);
        PlayerPrefs.SetInt("SOUND", 1);
        PlayerPrefs.SetInt("VOICE", 1);
        if (PlayerPrefs.GetInt("FOLLOW") != 0)
            PlayerPrefs.DeleteKey("FOLLOW");
        if (PlayerPrefs.GetInt("REPLAY") != 0)
            PlayerPrefs.DeleteKey("REPLAY");
        PlayerPrefs.SetInt("TUTORIAL", 1);
        PlayerPrefs.SetInt("PowerUpSteer", StartPowerUpCount);
        PlayerPrefs.SetInt("PowerUpBomb", StartPowerUpCount);
        PlayerPrefs.SetInt("PowerUpSplit", StartPowerUpCount);
        IsLatestVersion();
        ResetNames();
        DefaultStats();
    }
    
    public virtual void DefaultStats()
    {
        PlayerPrefs.SetInt("stScoreAverage", 0);
        PlayerPrefs.SetInt("stGPAverage", 0);
        PlayerPrefs.SetInt("stHighScore", 0);
        PlayerPrefs.SetInt("stGPHigh", 0);
        PlayerPrefs.SetInt("stStrikesTotal", 0);
        PlayerPrefs.SetInt("stSparesTotal", 0);
        PlayerPrefs.SetInt("stTotalGamesPlayed", 0);
        PlayerPrefs.SetInt("stSplitTotal", 0);
        PlayerPrefs.SetInt("stSplitPicksTotal", 0);
        PlayerPrefs.SetString("stFavoriteBall", string.Empty);
    }
    
    public virtual void DoubleCheckBalls()
    {
        // A missing key reads back as an empty string, so a length of at most 1 catches unset and
        // one-character values and restores that player's default ball.
        if (PlayerPrefs.GetString("Player1Ball").Length <= 1) 
            PlayerPrefs.SetString("Player1Ball", "BowlingBall_17");
        if (PlayerPrefs.GetString("Player2Ball").Length <= 1)
            PlayerPrefs.SetString("Player2Ball", "BowlingBall_3");
        if (PlayerPrefs.GetString("Player3Ball").Length <= 1)
            PlayerPrefs.SetString("Player3Ball", "BowlingBall_19");
        if (PlayerPrefs.GetString("Player4Ball").Length <= 1)
            PlayerPrefs.SetString("Player4Ball", "BowlingBall_23");
    }
    
    public virtual void ResetNames()
    {
        PlayerPrefs.SetString("Player1Name", "1UP");
        PlayerPrefs.SetString("Player2Name", "2UP");
        PlayerPrefs.SetString("Player3Name", "3UP");
        PlayerPrefs.SetString("Player4Name", "4UP");
    }
    
    public virtual void IsLatestVersion()
    {
    }
    
    public virtual void Main()
    {
    }
}
