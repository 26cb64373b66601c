using System.Collections;
using UnityEngine;

public class InternetTools
{
    public static IEnumerator AsyncCheckInternet(System.Action<bool> callBack)
    {
        WWW www = new WWW("http://google.com");
        yield return www;
        // Zero bytes downloaded counts as no internet access; any received data counts as online.
        if (www.bytesDownloaded == 0)
            callBack(false);//нет доступа к интернету
        else
            callBack(true);//есть доступ к интернету
        www.Dispose();

    }
}
