// Posts a form over HTTP and waits for the answer, for callers that run no coroutine.
using System.IO;
using System.Net;
using UnityEngine;

public static class HttpWebResponseUtility
{
    public static HttpWebResponse CreatePostHttpResponse(string url, WWWForm postData, int timeout)
    {
        byte[] data = postData.data;
        HttpWebRequest request = (HttpWebRequest)System.Net.WebRequest.Create(url);
        request.Method = "POST";
        request.ContentType = "application/x-www-form-urlencoded";
        request.Timeout = timeout;
        request.ContentLength = data.Length;
        using (Stream stream = request.GetRequestStream())
        {
            stream.Write(data, 0, data.Length);
        }
        return (HttpWebResponse)request.GetResponse();
    }
}
