/*
 * Keeps one ad coordinator alive across scenes. At start it loads interstitial and banner ads only
 * for players who have not paid, and loads a rewarded video for everyone. Showing a rewarded video
 * fires a static hook, then checks every half second until the video reports closed, and fires
 * either the rewarded hook or the closed hook.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ADSManager : MonoBehaviour
{
    public static ADSManager Instance;
    public void Awake()
    {
        // Each new copy that wakes overwrites Instance, and DontDestroyOnLoad keeps this copy when
        // scenes load.
        Instance = this;
        DontDestroyOnLoad(this);
    }
    // Start is called before the first frame update
    void Start()
    {
        if (!PlayerData.IsPaid)
        {
            InterstitialADS.Instance.Request();

            CustomBanner.Instance.RequestBanner();
            CustomBanner.Instance.HideBanner();
        }
        
        CustomRewardedVideo.Instance.Request();
    }

    public void ShowRewardedVideo()
    {
        if (CustomRewardedVideo.Instance != null)
        {
            CustomRewardedVideo.Instance.Show();
            Action_ShowRewardedVideo();
            // Stopping earlier coroutines first leaves one poll running, so an older check cannot
            // fire the hooks a second time.
            StopAllCoroutines();
            StartCoroutine(CheckVideoIsRewarded());
        }
    }
    public static System.Action Action_IsPayer = () => { };
    public static System.Action Action_ShowRewardedVideo = () => { };
    public static System.Action Action_VideoIsRewarded = () => { };
    public static System.Action Action_VideoIsClosed = () => { };

    public IEnumerator CheckVideoIsRewarded()
    {
        while (CustomRewardedVideo.IsClosed == false)
        {
            yield return new WaitForSeconds(0.5f);
        }

        if (CustomRewardedVideo.IsRewarded)
        {
            Action_VideoIsRewarded();
        }
        else
        {
            Action_VideoIsClosed();
        }
    }

    public void ShowInterstitialADS()
    {
        InterstitialADS.Instance.TryShow();
        // Requesting again after each show attempt leaves an interstitial loading for the next
        // call.
        InterstitialADS.Instance.Request();
    }
} 
