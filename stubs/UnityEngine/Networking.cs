// Stand-in for the Unity engine (not Unity's code): plain, no rendering; only the members PapaCrush calls.
using System;
using System.IO;
using System.Net.Http;
using System.Text;

namespace UnityEngine.Networking;

// Really fetches, but reaches only this machine: file:// URLs, and http:// on the loopback host.
public class UnityWebRequest : IDisposable
{
    private static readonly HttpClient s_http = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
    private bool m_isDone;

    public UnityWebRequest(string url) => this.url = url;

    public string url { get; set; }
    public DownloadHandler downloadHandler { get; set; }
    public bool isDone => m_isDone;
    public bool isNetworkError { get; private set; }
    public bool isHttpError => responseCode >= 400;
    public string error { get; private set; }
    public long responseCode { get; private set; }

    // Fetches at once (this machine only, so it is quick): the operation is done when it is returned.
    public UnityWebRequestAsyncOperation SendWebRequest()
    {
        var operation = new UnityWebRequestAsyncOperation(this);
        Fetch(operation);
        return operation;
    }

    public void Dispose()
    {
    }

    private void Fetch(UnityWebRequestAsyncOperation operation)
    {
        try
        {
            Uri.TryCreate(url, UriKind.Absolute, out Uri uri);
            if (uri != null && uri.IsFile && url.StartsWith("file:", StringComparison.OrdinalIgnoreCase))
            {
                if (!File.Exists(uri.LocalPath))
                    throw new IOException("Cannot read file");
                downloadHandler?.Receive(File.ReadAllBytes(uri.LocalPath));
                responseCode = 200;
            }
            else if (uri != null && uri.Scheme == Uri.UriSchemeHttp && uri.Host is "localhost" or "127.0.0.1" or "[::1]")
            {
                using HttpResponseMessage response = s_http.GetAsync(uri).GetAwaiter().GetResult();
                downloadHandler?.Receive(response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult());
                responseCode = (long)response.StatusCode;
                error = isHttpError ? "HTTP/1.1 " + responseCode + " " + response.ReasonPhrase : null;
            }
            else
                throw new IOException("Cannot resolve destination host");
        }
        catch (Exception e)
        {
            isNetworkError = true;
            error = e.Message;
        }
        m_isDone = true;
        operation.isDone = true;
    }
}

public class UnityWebRequestAsyncOperation : AsyncOperation
{
    internal UnityWebRequestAsyncOperation(UnityWebRequest request) => webRequest = request;

    public UnityWebRequest webRequest { get; }
}

public class DownloadHandler
{
    public byte[] data { get; private set; }
    public string text => data == null ? "" : Encoding.UTF8.GetString(data);

    internal virtual void Receive(byte[] bytes) => data = bytes;
}

public class DownloadHandlerTexture : DownloadHandler
{
    private static readonly byte[] s_pngStart = { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A, 0, 0, 0, 13, 0x49, 0x48, 0x44, 0x52 };

    public DownloadHandlerTexture(bool readable)
    {
    }

    // No image decoder: PNG data gives a blank texture of the size in its IHDR chunk, anything else null.
    public Texture2D texture { get; private set; }

    internal override void Receive(byte[] bytes)
    {
        base.Receive(bytes);
        if (bytes.Length >= 24 && bytes.AsSpan(0, 16).SequenceEqual(s_pngStart))
            texture = new Texture2D(BigEndian(bytes, 16), BigEndian(bytes, 20));
    }

    private static int BigEndian(byte[] b, int at) => b[at] << 24 | b[at + 1] << 16 | b[at + 2] << 8 | b[at + 3];
}
