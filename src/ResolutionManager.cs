using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;

/// <summary>
/// Script that handles all the Resolution logic 
/// </summary>

public class ResolutionManager : Singleton<ResolutionManager>
{
    /// <summary>
    /// When true, windowed sizes use TargetAspectRatio for their height. When false they use
    /// WindowedAspectRatio.
    /// </summary>
    public static bool FixedAspectRatio = true;
    /// <summary>
    /// The aspect ratio to enforce when FixedAspectRatio is enabled
    /// </summary>
    public static  float TargetAspectRatio = 1080f / 810f;
    
    /// <summary>
    /// 1080/810 is about 1.333, so a 1280 wide window gets a height of Mathf.Round(1280 / 1.333) =
    /// 960.
    /// </summary>
    public static float WindowedAspectRatio = 1080f/810f;


    #region Variables

    /// <summary>
    /// The current display Resolution
    /// </summary>
    public Resolution DisplayResolution;

    /// <summary>
    /// The available Resolutions for Windowed Mode 
    /// <para>In General they are smaller than the current screen Resolution</para>
    /// </summary>
    public List<Vector2> WindowedResolutions = new List<Vector2>();

    /// <summary>
    /// The available Resolutions for Fullscreen
    /// </summary>
    public List<Vector2> FullscreenResolutions = new List<Vector2>();

    /// <summary>
    /// These are candidate widths in ascending order. InitResolutions stops at the first one that
    /// is too wide, so the order must stay ascending.
    /// </summary>
    private int[] resolutions = {600,800, 1024, 1280, 1400, 1600, 1920 };
    private int currWindowedRes;
    private int currFullscreenRes;
    private UniversalAdditionalCameraData cd;
    #endregion


    private IEnumerator Start()
    {
        // SetAntialiasing returns early while cd is null, so cd has to be read before the saved
        // antialiasing value is applied.
        cd = Camera.main.GetComponent<UniversalAdditionalCameraData>();

        // Vsync setup
        if (PlayerPrefs.HasKey("Vsync"))
        {
            SetVSync(PlayerPrefs.GetInt("Vsync"));
        }
        else 
        {
            PlayerPrefs.SetInt("Vsync", 0);
            SetVSync(0);
        }

        // Antialiasing setup
        if (PlayerPrefs.HasKey("AntialiasingMode"))
        {
            SetAntialiasing(PlayerPrefs.GetInt("AntialiasingMode"));
        }
        else
        {
            PlayerPrefs.SetInt("AntialiasingMode", 1);
            SetAntialiasing(1);
        }


        // Leaving fullscreen for a moment lets Screen.currentResolution report the monitor size.
        // The fullscreen size is then restored.
        if (Screen.fullScreen) //Fix to get the monitor native resolution when starting on fullscreen mode
        {
            Resolution res = Screen.currentResolution;
            Screen.fullScreen = false;
            // Two frames are waited so the windowed switch has taken effect before
            // currentResolution is read.
            yield return null;
            yield return null;
            DisplayResolution = Screen.currentResolution;
            Screen.SetResolution(res.width, res.height, true);
        }
        else
        {
            DisplayResolution = Screen.currentResolution;
        }

        // The lists must exist before SetPreferredResolution indexes into FullscreenResolutions.
        InitResolutions();

        SetPreferredResolution();
    }

    /// <summary>
    /// Returns the new state, 1 for on and 0 for off, and saves it under "Vsync".
    /// </summary>
    public int ToggleVSync()
    {
        int currVSync = 0;
        if (QualitySettings.vSyncCount == 0)
        {
            currVSync = 1;
            QualitySettings.vSyncCount = 1;

            PlayerPrefs.SetInt("Vsync", 1); // save vsync preferences
        }
        else
        {
            currVSync = 0;
            QualitySettings.vSyncCount = 0;

            PlayerPrefs.SetInt("Vsync", 0); // save vsync preferences
        }

        return currVSync;
    }
    /// <summary>
    /// Any value other than 1 is treated as off, and the stored preference is normalised to 0 or 1.
    /// </summary>
    public void SetVSync(int vSync)
    {
        if (vSync == 1)
        {
            QualitySettings.vSyncCount = 1;
            PlayerPrefs.SetInt("Vsync", 1); // save vsync preferences
        }
        else
        {
            QualitySettings.vSyncCount = 0;
            PlayerPrefs.SetInt("Vsync", 0); // save vsync preferences
        }

    }

    /// <summary>
    /// Anything other than None switches to None. The return value is also the value saved under
    /// "AntialiasingMode".
    /// </summary>
    public int ToggleAntialiasing()
    {
        int RtnVal = 0;
        if (cd.antialiasing == AntialiasingMode.None)
        {
            RtnVal = 1;
            cd.antialiasing = AntialiasingMode.FastApproximateAntialiasing;
            PlayerPrefs.SetInt("AntialiasingMode", RtnVal); // save antialias preferences
        }
        else
        {
            RtnVal = 0;
            cd.antialiasing = AntialiasingMode.None;
            PlayerPrefs.SetInt("AntialiasingMode", RtnVal); // save antialias preferences

        }
        return RtnVal;
    }

    /// <summary>
    /// This only applies the mode and never writes PlayerPrefs. Any value other than 1 means no
    /// antialiasing.
    /// </summary>
    public void SetAntialiasing(int anti)
    {
        if (cd == null)
        {
            return;
        }
        if (anti == 1)
        {
            cd.antialiasing = AntialiasingMode.FastApproximateAntialiasing;
        }
        else
        {
            cd.antialiasing = AntialiasingMode.None;
        }

    }

    public Vector2 getCurrentResolution()
    {
        return new Vector2(Screen.currentResolution.width, Screen.currentResolution.height);
    }

    public int getCurrentResolutionIndex()
    {
        return currFullscreenRes;
    }

    /// <summary>
    /// The index is 1-based here, so 1 returns FullscreenResolutions[0]. An index of 0 or one past
    /// Count throws.
    /// </summary>
    public Vector2 getResolutionByIndex(int index)
    {
        return FullscreenResolutions[index - 1];
    }


    IEnumerator StartRoutine()
    {
        if (Application.platform == RuntimePlatform.OSXPlayer)
        {
            DisplayResolution = Screen.currentResolution;

        }
        else
        {
            cd = Camera.main.GetComponent<UniversalAdditionalCameraData>();

            // Vsync setup
            if (PlayerPrefs.HasKey("Vsync"))
            {
                SetVSync(PlayerPrefs.GetInt("Vsync"));
            }
            else
            {
                PlayerPrefs.SetInt("Vsync", 0);
                SetVSync(0);
            }

            // Antialiasing setup
            if (PlayerPrefs.HasKey("AntialiasingMode"))
            {
                SetAntialiasing(PlayerPrefs.GetInt("AntialiasingMode"));
            }
            else
            {
                PlayerPrefs.SetInt("AntialiasingMode", 1);
                SetAntialiasing(1);
            }


            if (Screen.fullScreen)//Fix to get the monitor native resolution when starting on fullscreen mode
            {
                Resolution res = Screen.currentResolution;
                Screen.fullScreen = false;
                

                // wait end of frame if currently on full screen so we can properly check for the right resolution
                yield return null;
                // Two frames are waited so the windowed switch has taken effect before
                // currentResolution is read.
                yield return null;

                // now we have the correct displayResolution
                DisplayResolution = Screen.currentResolution;

                // set correct fullscreen res
                Screen.SetResolution(res.width, res.height, true);
                yield return null;
            }
            else
            {
                DisplayResolution = Screen.currentResolution;
            }
            
        }
        
        
        InitResolutions();
        SetPreferredResolution();
    }

    void SetupRes()
    {
        if (Application.platform == RuntimePlatform.OSXPlayer)
        {
            DisplayResolution = Screen.currentResolution;
        }
        else if (Screen.fullScreen)//Fix to get the monitor native resolution when starting on fullscreen mode
        {
            Resolution res = Screen.currentResolution;
            Screen.fullScreen = false;
            
            // now we have the correct displayResolution
            DisplayResolution = Screen.currentResolution;
            
            // set correct fullscreen res
            Screen.SetResolution(res.width, res.height, true);

        }
        else
        {
            DisplayResolution = Screen.currentResolution;
        }
        InitResolutions();

        SetPreferredResolution();

    }

    private void InitResolutions()
    {
        float displayAspect = DisplayResolution.width / (float)DisplayResolution.height;

        WindowedResolutions      = new List<Vector2>();
        FullscreenResolutions    = new List<Vector2>();

        foreach (int res in resolutions)
        {
            //We stop listing resolutions above 80% of the screen reso, or if they are above monitor reso
            if (res >= DisplayResolution.width || res >= DisplayResolution.width * 0.8f)
                break; 

            //We calculate WindowMode resolutions
            //We don't want below 80% of the screen resolution
            Vector2 windowReso = new Vector2(res, Mathf.Round(res / (FixedAspectRatio? TargetAspectRatio : WindowedAspectRatio)));
            // A window height must also stay under 80% of the display height. For a 1080 high
            // display that is 864.
            if (windowReso.y < DisplayResolution.height * 0.8f)
            {
                WindowedResolutions.Add(windowReso);
            }

            //We calculate FS resolutions
            Vector2 fullScreenReso = new Vector2(res, Mathf.Round(res / displayAspect));
            // Rounding can make two widths give the same height, and duplicates are skipped.
            if(!FullscreenResolutions.Contains(fullScreenReso))
                FullscreenResolutions.Add(fullScreenReso);


        }


        //We add native resolution for fullscreen
        FullscreenResolutions.Add(new Vector2(DisplayResolution.width, DisplayResolution.height)); //We add the native fullscreen

        //We add windowed version of native resolution
        Vector2 halfScreenReso = new Vector2(DisplayResolution.width * 0.5f, DisplayResolution.height * 0.5f);
        // Half of native is only added when it is wider than the smallest candidate (600) and not
        // already listed. For 1920x1080 this adds 960x540.
        if (halfScreenReso.x > resolutions[0] && FullscreenResolutions.IndexOf(halfScreenReso) == -1)
            FullscreenResolutions.Add(halfScreenReso);


        //We order the list
        FullscreenResolutions = FullscreenResolutions.OrderBy(resolution => resolution.x).ToList();

        //We search for the current resolution index
        if (Screen.fullScreen)
        {
            // If the current screen size matches no entry, the index that is not searched is left
            // at the last entry and the searched one keeps its old value.
            currWindowedRes = WindowedResolutions.Count - 1;
            for (int i = 0; i < FullscreenResolutions.Count; i++)
            {
                if (FullscreenResolutions[i].x == Screen.width && FullscreenResolutions[i].y == Screen.height)
                {
                    currFullscreenRes = i;
                    break;
                }
            }
        }
        else
        {
            currFullscreenRes = FullscreenResolutions.Count - 1;
            for (int i = 0; i < WindowedResolutions.Count; i++)
            {
                if (WindowedResolutions[i].x == Screen.width && WindowedResolutions[i].y == Screen.height)
                {
                    currWindowedRes = i;
                    break;
                }
            }
        }

    }

    private void SetPreferredResolution()
    {
        int resolutionPref = -1;     
        // A saved index that this display's list does not reach (another monitor) gives the default.
        if (PlayerPrefs.HasKey("ResolutionSet") && PlayerPrefs.GetInt("ResolutionSet") < FullscreenResolutions.Count)
        {
            resolutionPref = PlayerPrefs.GetInt("ResolutionSet");           
        }
        else
        {
            // With no saved preference, the default starts at -1 and counts entries up to 800
            // high. The result is the index of the last such entry in the sorted list.
            foreach (Vector2 res in FullscreenResolutions)
            {
                if (res.y <= 800)
                {
                    resolutionPref++;
                }
            }
        }
        SetResolution(resolutionPref, true);
    }

    public void SetResolution(int index, bool fullscreen)
    {
     
        // In the Windows editor nothing is applied or saved.
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            return;
        }

        // Only a fullscreen index is stored: the next start applies it as a fullscreen size.
        if (fullscreen)
            PlayerPrefs.SetInt("ResolutionSet", index); // store this to be the one recalled the next time we open the game

        Vector2 res = new Vector2();

        if (fullscreen)
        {
            currFullscreenRes = index;
            res = FullscreenResolutions[currFullscreenRes];
        }
        else
        {
            currWindowedRes = index;
            res = WindowedResolutions[currWindowedRes];
        }

        // True only when switching from fullscreen to windowed.
        bool wasFullscreen = Screen.fullScreen && !fullscreen;

        Screen.SetResolution((int)res.x, (int)res.y, fullscreen);

        if (Application.platform == RuntimePlatform.OSXPlayer)
        {
            StopAllCoroutines();
            if (wasFullscreen)
            {
                // On macOS the requested size is applied again once the window has resized from
                // fullscreen.
                StartCoroutine(SetResolutionAfterResize(res));
            }
        }

    }
    
    IEnumerator SetResolutionAfterResize(Vector2 r)
    {
        // This waits up to 5 seconds for the window size to change, then gives up without applying
        // the size again.
        int maxTime = 5;
        float time = Time.time;
        
        yield return null;
        yield return null;

        int lastW = Screen.width;
        int lastH = Screen.height;

        while (Time.time - time < maxTime)
        {
            if(lastW != Screen.width || lastH != Screen.height)
            {
                Screen.SetResolution((int)r.x, (int)r.y, Screen.fullScreen);
                yield break;
            }
            yield return null;
        }

    }

    public void ToggleFullscreen()
    {
        // Each mode keeps its own index, so toggling returns to the last size chosen in the target
        // mode.
        int res = Screen.fullScreen ? currWindowedRes : currFullscreenRes;
        SetResolution(res, !Screen.fullScreen);

    }
}
