/*
 * Sends tracking events to a server one POST at a time, keeping the in-flight request in
 * currentAPIServerRequest and holding the rest in queueRequest. Each public Post…Tracking method
 * builds a JSON payload, encrypts it into a single "data" form field, and either starts the Post
 * coroutine or enqueues the request. When a Post finishes or times out, it clears the current
 * request and starts the next queued one, so the queue drains in FIFO order. Get is a separate
 * single-request path that does not touch the queue.
 */
using SampleClassLibrary;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// network
/// </summary>
public class NetworkManager : MonoBehaviour
{
    /// <summary>
    /// run about request, one request post at a time
    /// </summary>
    private APIServerRequest currentAPIServerRequest;

    /// <summary>
    /// queue before dequeue request first
    /// </summary>
    private Queue<APIServerRequest> queueRequest = new Queue<APIServerRequest>();

    /// <summary>
    /// time to out time
    /// </summary>
    private float TIME_OUT = 10;

    /// <summary>
    /// Gets the instance.
    /// </summary>
    /// <value>The instance.</value>
    public static NetworkManager Instance { get; private set; }

    /// <summary>
    /// Method awake to load
    /// </summary>
    private void Awake()
    {
        // The static accessor points at whichever instance ran Awake last.
        Instance = this;
    }

    /// <summary>
    /// use to get with request, handler, when done, free
    /// </summary>
    protected IEnumerator Get(APIServerRequest request)
    {
        WWW www = new WWW(request.Url);
        float elapsedTime = 0.0f;

        while (!www.isDone)
        {
            // Time.deltaTime is scaled time, so at 60 fps about 600 frames pass before the
            // 10-second limit, and a timeScale of 0 stops the count.
            elapsedTime += Time.deltaTime;
            if (elapsedTime >= TIME_OUT)
            {
                //call back time out
                request.TimeOut();
                // After a timeout the handler gets no response callback, only TimeOut.
                yield break;
            }

            yield return null;
        }

        // The request is already done here, so yielding it just resumes on a later frame before
        // the response is handled.
        yield return www;

        if (request.Handler != null)
        {
            //call back response
            request.HandleResponse(www);
        }

        yield break;
    }

    /// <summary>
    /// post with form and set header for server
    /// </summary>
    protected IEnumerator Post(APIServerRequest request)
    {
        WWWForm wwwForm = new WWWForm();

        if (request.Inputs.Count > 0)
        {
            // Inputs is read as DictionaryEntry pairs, and each key and value is sent as its
            // ToString text.
            foreach (DictionaryEntry entry in request.Inputs)
            {
                wwwForm.AddField(entry.Key.ToString(), entry.Value.ToString());
            }
        }
        else {
            // An empty Inputs still posts a form, with this single default field.
            wwwForm.AddField("playerId", "guest");
        }
        WWW www = new WWW(request.Url, wwwForm);
        float elapsedTime = 0.0f;

        while (!www.isDone)
        {
            elapsedTime += Time.deltaTime;

            if (elapsedTime >= TIME_OUT)
            {
                // Break instead of yield break so the code below still runs: it reports the
                // timeout and starts the next queued request.
                break;
            }

            yield return null;
        }

        if (www.isDone)
        {
            yield return www;
        }

        // isDone is false here only when the loop left through the timeout break.
        if (!www.isDone)
        {
            //call back time out
            request.TimeOut();
        }
        else
        {
            if (request.Handler != null)
            {
                //call back response
                request.HandleResponse(www);
            }
        }

        // Clearing the current request before dequeuing lets a tracking call made during the
        // hand-off start or enqueue correctly.
        currentAPIServerRequest = null;

        if (queueRequest.Count > 0)
        {
            currentAPIServerRequest = queueRequest.Dequeue();
            // Each finished Post starts the next, so a queue of three requests runs as three
            // back-to-back coroutines, never in parallel.
            StartCoroutine(Post(currentAPIServerRequest));
        }

        yield break;
    }

    /// <summary>
    /// post request tracking win lose
    /// </summary>
    public void PostWinLoseTracking(INetworkHandler sender, APIConstant.API api, int map, int level, bool isWin)
    {
        // Every field goes into one JSON object, and only its encrypted string is posted.
        APIServerRequest request = new APIServerRequest(api, APIServerRequest.TypeRequest.POST, sender);
        JSONObject jsonObj = new JSONObject();
        jsonObj.AddField("cmd", 5);
        jsonObj.AddField("device_id", SystemInfo.deviceUniqueIdentifier);
        jsonObj.AddField("device_name", SystemInfo.deviceName);
        jsonObj.AddField("map", map);
        jsonObj.AddField("level", level);
        jsonObj.AddField("is_win", isWin);
        int platform = 1;

        jsonObj.AddField("platform", platform);
        // Ticks counts 100-nanosecond intervals of the local clock, so every queued request keeps
        // the time it was built, not the time it was sent.
        jsonObj.AddField("request_time", System.DateTime.Now.Ticks);
        request.Inputs.Add("data", TripleDES.Encrypt(jsonObj.ToString(), "<ENCRYPT_KEY>"));
        // A null current request means nothing is in flight, so this request starts at once;
        // otherwise it waits in the queue.
        if (currentAPIServerRequest == null)
        {
            currentAPIServerRequest = request;
            StartCoroutine(Post(request));
        }
        else
        {
            // Queued requests run only when the running Post finishes, so they need no separate
            // start.
            queueRequest.Enqueue(request);
        }
    }

    /// <summary>
    /// post request tracking when use weapon
    /// </summary>
    public void PostWeaponUsedTracking(INetworkHandler sender, APIConstant.API api, int map, int level, string weapon)
    {
        // Same flow as the win/lose call, with the weapon name in place of the result flag.
        APIServerRequest request = new APIServerRequest(api, APIServerRequest.TypeRequest.POST, sender);
        JSONObject jsonObj = new JSONObject();
        jsonObj.AddField("cmd", 10);
        jsonObj.AddField("device_id", SystemInfo.deviceUniqueIdentifier);
        jsonObj.AddField("device_name", SystemInfo.deviceName);
        jsonObj.AddField("map", map);
        jsonObj.AddField("level", level);
        jsonObj.AddField("weapon", weapon);
        int platform = 1;

        jsonObj.AddField("platform", platform);
        jsonObj.AddField("request_time", System.DateTime.Now.Ticks);
        request.Inputs.Add("data", TripleDES.Encrypt(jsonObj.ToString(), "<ENCRYPT_KEY>"));
        if (currentAPIServerRequest == null)
        {
            currentAPIServerRequest = request;
            StartCoroutine(Post(request));
        }
        else
        {
            queueRequest.Enqueue(request);
        }
    }

    /// <summary>
    /// post request tracking when buy coin pack
    /// </summary>
    public void PostGoldpackBoughtTraking(INetworkHandler sender, APIConstant.API api, string pack)
    {
        APIServerRequest request = new APIServerRequest(api, APIServerRequest.TypeRequest.POST, sender);
        JSONObject jsonObj = new JSONObject();
        jsonObj.AddField("cmd", 15);
        jsonObj.AddField("device_id", SystemInfo.deviceUniqueIdentifier);
        jsonObj.AddField("device_name", SystemInfo.deviceName);
        jsonObj.AddField("gold_pack", pack);
        // Each call reports a quantity of 1, so buying two packs takes two calls.
        jsonObj.AddField("quantity", 1);
        int platform = 1;

        jsonObj.AddField("platform", platform);
        jsonObj.AddField("request_time", System.DateTime.Now.Ticks);
        request.Inputs.Add("data", TripleDES.Encrypt(jsonObj.ToString(), "<ENCRYPT_KEY>"));
        if (currentAPIServerRequest == null)
        {
            currentAPIServerRequest = request;
            StartCoroutine(Post(request));
        }
        else
        {
            queueRequest.Enqueue(request);
        }
    }

    /// <summary>
    /// post request tracking when buy weapon
    /// </summary>
    public void PostWeaponBoughtTracking(INetworkHandler sender, APIConstant.API api, bool isSale, int weapon)
    {
        // Here the weapon is sent as an int, while the weapon-used call sends it as a string.
        APIServerRequest request = new APIServerRequest(api, APIServerRequest.TypeRequest.POST, sender);
        JSONObject jsonObj = new JSONObject();
        jsonObj.AddField("cmd", 20);
        jsonObj.AddField("device_id", SystemInfo.deviceUniqueIdentifier);
        jsonObj.AddField("device_name", SystemInfo.deviceName);
        jsonObj.AddField("is_sale", isSale);
        jsonObj.AddField("weapon", weapon);
        int platform = 1;

        jsonObj.AddField("platform", platform);
        jsonObj.AddField("request_time", System.DateTime.Now.Ticks);
        // The payload is encrypted with the same key as in the other tracking calls.
        request.Inputs.Add("data", TripleDES.Encrypt(jsonObj.ToString(), "<ENCRYPT_KEY>"));
        if (currentAPIServerRequest == null)
        {
            currentAPIServerRequest = request;
            StartCoroutine(Post(request));
        }
        else
        {
            queueRequest.Enqueue(request);
        }
    }
}
