/*
 * Checks connectivity once when the object wakes. It fetches a page synchronously and sets the
 * static State to enable only when the first characters contain an expected marker, then sets Init
 * and raises OnInit. The object persists across scene loads. Handlers added after Awake miss
 * OnInit, so they should read Init instead.
 */
using System;
using System.IO;
using System.Net;
using UnityEngine;

public class InternetValidator : MonoBehaviour
{
    public static InternetState State = InternetState.disable;

    static bool init;
    public static bool Init
    {
        get => init;
        private set => init = value;
    }
    public static Action OnInit;
    void Awake()
    {
        DontDestroyOnLoad(this);
        string content = GetHtmlFromUri("http://google.com");
        if (content == String.Empty)
        {
            State = InternetState.disable;
        }
        else
        {
            if (!content.Contains("schema.org/WebPage"))
            {
                State = InternetState.disable;
            }
            else
            {
                State = InternetState.enable;
            }
        }

        Init = true;
        OnInit?.Invoke();
    }

    public string GetHtmlFromUri(string resource)
    {
        string html = string.Empty;
        HttpWebRequest req = (HttpWebRequest)WebRequest.Create(resource);
        try
        {
            using (HttpWebResponse resp = (HttpWebResponse)req.GetResponse())
            {
                // Only status codes 200–298 count as success; anything else leaves html empty.
                bool isSuccess = (int)resp.StatusCode < 299 && (int)resp.StatusCode >= 200;
                if (isSuccess)
                {
                    using (StreamReader reader = new StreamReader(resp.GetResponseStream()))
                    {
                        //We will read data via the response stream
                        char[] cs = new char[80];
                        // At most 80 characters are read, so the marker must fall within them. All
                        // 80 slots are appended, including unfilled '\0' ones.
                        reader.Read(cs, 0, cs.Length);
                        foreach (char ch in cs)
                        {
                            html +=ch;
                        }
                    }
                }
            }
        }
        catch
        {
            // Any exception from the request or the read becomes an empty string, which Awake
            // treats as disabled.
            return String.Empty;
        }

        return html;
    }
}
