/*
 * Holds one call to a tracking API and routes the server's reply to a handler. The constructor
 * stores the API name, the GET or POST type and the handler, creates an empty input table, and
 * subscribes eight private callbacks to the handler's Ok and Fail methods. When the caller has a
 * finished WWW, it passes it to HandleResponse. That method picks one of four methods by API name,
 * and each sends the WWW to the Ok callback or the Fail callback depending on its error text.
 */
using UnityEngine;
using System.Collections;
using System;

public class APIServerRequest
{
    // Private variable
    string url;              // url for api

    /// <summary>
    /// Chooses which response method HandleResponse calls.
    /// </summary>
    APIConstant.API apiName; // name of API

    /// <summary>
    /// Only set from outside through IsComplete; the constructor starts it as false.
    /// </summary>
    bool isComplete;     // indicated if the request completed
    INetworkHandler handler;
    TypeRequest type;
    /// <summary>
    /// Created empty in the constructor and never replaced, so callers fill it through Inputs.
    /// </summary>
    Hashtable inputs;

    public enum TypeRequest
    {
        GET,
        POST
    }

    public delegate void EventCallback(object data);

    
    /// <summary>
    /// The eight callbacks start null and are only filled by RegisterHandler, so a response
    /// arriving before registration would invoke a null delegate.
    /// </summary>
    private EventCallback HandleWinLoseTrackingOk;
    private EventCallback HandleWinLoseTrackingFail;
    private EventCallback HandleWeaponUsedTrackingOk;
    private EventCallback HandleWeaponUsedTrackingFail;
    private EventCallback HandleGoldpackBoughtTrackingOk;
    private EventCallback HandleGoldpackBoughtTrackingFail;
    private EventCallback HandleWeaponBoughtTrackingOk;
    private EventCallback HandleWeaponBoughtTrackingFail;

    public APIServerRequest(APIConstant.API api, TypeRequest typeRequest, INetworkHandler handler)
    {
        isComplete = false;
        apiName = api;
        url = "http://api.example/api/StickmanAndZombie";
        type = typeRequest;
        this.handler = handler;
        inputs = new Hashtable();
        // Registration happens here, so every request is wired to its handler before any response
        // can be handled.
        RegisterHandler();
    }

    // url of server
    public string Url
    {
        get
        {
            return url;
        }
        set
        {
            url = value;
        }
    }


    public APIConstant.API ApiName
    {
        get
        {
            return apiName;
        }
    }

    // Expose property: Completed. Return boolean value indicated whether the request completed
    public bool IsComplete
    {
        get
        {
            return isComplete;
        }
        set
        {
            isComplete = value;
        }
    }

    public TypeRequest Type
    {
        get { return type; }
    }

    public INetworkHandler Handler
    {
        get { return handler; }
    }

    public Hashtable Inputs
    {
        get { return inputs; }
    }

    #region HANDLE EVENTS
    /// <summary>
    /// Uses += on each callback, so calling this again after the constructor subscribes the handler
    /// twice and each Ok or Fail method then runs twice per response.
    /// </summary>
    public void RegisterHandler()
    {
        HandleWinLoseTrackingOk += handler.OnWinLoseTrackingOk;
        HandleWinLoseTrackingFail += handler.OnWinLoseTrackingFail;

        HandleWeaponUsedTrackingFail += handler.OnWeaponUsedTrackingFail;
        HandleWeaponUsedTrackingOk += handler.OnWeaponUsedTrackingOk;

        HandleGoldpackBoughtTrackingFail += handler.OnGoldpackBoughtTrackingFail;
        HandleGoldpackBoughtTrackingOk += handler.OnGoldpackBoughtTrackingOk;

        HandleWeaponBoughtTrackingFail += handler.OnWeaponBoughtTrackingFail;
        HandleWeaponBoughtTrackingOk += handler.OnWeaponBoughtTrackingOk;

    }

    public void UnRegisterHandler()
    {
    }
    #endregion
    public void TimeOut()
    {
    }

    // Check the status of request, determine the api to get data from parsed server
    public void HandleResponse(WWW www)
    {
        // An API name without a case here falls through, and no callback runs for that response.
        switch (ApiName)
        {
            case APIConstant.API.Win_Lose_Tracking:
                {
                    Handle_Win_Lose_Tracking(www);
                    break;
                }
            case APIConstant.API.Weapon_Used_Tracking:
                {
                    Handle_Weapon_Used_Tracking(www);
                    break;
                }
            case APIConstant.API.Goldpack_Bought_Tracking:
                {
                    Handle_Goldpack_Bought_Tracking(www);
                    break;
                }
            case APIConstant.API.Weapon_Bought_Tracking:
                {
                    Handl_Weapon_Bought_Tracking(www);
                    break;
                }
        }
    }

    

    public void Handle_Weapon_Used_Tracking(WWW www)
    {
        // A null or empty error counts as success; any error text sends the WWW to the Fail
        // callback instead.
        if (string.IsNullOrEmpty(www.error))
        {
            // The whole WWW object is passed as the callback's data, so the handler reads the
            // response text or error from it.
            HandleWeaponUsedTrackingOk(www);
        }
        else
        {
            HandleWeaponUsedTrackingFail(www);
        }
    }


    public void Handle_Win_Lose_Tracking(WWW www)
    {
        if (string.IsNullOrEmpty(www.error))
        {
            HandleWinLoseTrackingOk(www);
        }
        else
        {
            HandleWinLoseTrackingFail(www);
        }
    }

    public void Handle_Goldpack_Bought_Tracking(WWW www)
    {
        if (string.IsNullOrEmpty(www.error))
        {
            HandleGoldpackBoughtTrackingOk(www);
        }
        else
        {
            HandleGoldpackBoughtTrackingFail(www);
        }
    }
    public void Handl_Weapon_Bought_Tracking(WWW www)
    {
        if (string.IsNullOrEmpty(www.error))
        {
            HandleWeaponBoughtTrackingOk(www);
        }
        else
        {
            HandleWeaponBoughtTrackingFail(www);
        }
    }
   
}
