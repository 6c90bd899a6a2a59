using System;
using System.Collections;
using UnityEngine;

public class RemoteDataGetter : SingletonGameObject<RemoteDataGetter>
{
    public void Get(string url, int requestId, Action<bool, string, int> answerResiver)
    {
        WWW www = new WWW(url);

        StartCoroutine(WaitForRequest(www, requestId, answerResiver));
    }

    IEnumerator WaitForRequest(WWW www, int requestId, Action<bool, string, int> answerResiver)
    {
        yield return www;

        if ((www.error == null) || (www.error == string.Empty))
        {
            answerResiver(true, www.text, requestId);
        }
        else
        {
            answerResiver(false, string.Empty, requestId);
        }
        www.Dispose();
    }
}
