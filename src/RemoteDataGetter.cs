/*
 * Fetches a URL with WWW on a coroutine and reports back once. A null or empty error means success
 * with the response text; otherwise it reports failure with an empty string. requestId is always
 * echoed so callers can match replies.
 */
using System;
using System.Collections;
using UnityEngine;

public class RemoteDataGetter : SingletonGameObject<RemoteDataGetter>
{
    public void Get(string url, int requestId, Action<bool, string, int> answerReceiver)
    {
        WWW www = new WWW(url);

        StartCoroutine(WaitForRequest(www, requestId, answerReceiver));
    }

    IEnumerator WaitForRequest(WWW www, int requestId, Action<bool, string, int> answerReceiver)
    {
        yield return www;

        if ((www.error == null) || (www.error == string.Empty))
        {
            answerReceiver(true, www.text, requestId);
        }
        else
        {
            answerReceiver(false, string.Empty, requestId);
        }
        www.Dispose();
    }
}
