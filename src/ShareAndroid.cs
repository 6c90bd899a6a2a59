using UnityEngine;

/// <summary>
/// A simple class to call Android Intent's Share routine.
/// </summary>
public static class ShareAndroid
{
    public static void Share(string title, string body)
    {
        // get the class of android.content.Intent
        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");

        // create an object of android.content.Intent
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");

        // call setAction to set as ACTION_SEND to intentObject
        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));

        // call setType to set as "text/plain" to intentObject
        intentObject.Call<AndroidJavaObject>("setType", "text/plain");

        // call putExtra to set as title to intentObject
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), title);

        // call putExtra to set as body to intentObject
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), body);

        // get the class of com.unity3d.player.UnityPlayer
        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");

        // get Activity of Unity
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");

        // call createChooser method of intentClass
        AndroidJavaObject jChooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", intentObject,
            "Share Via");

        // call startActivity method of Activity
        currentActivity.Call("startActivity", jChooser);
    }

    public static void Share(string body)
    {
        Share(string.Empty, body);
    }
}
