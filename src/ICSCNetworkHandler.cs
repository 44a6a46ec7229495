/// <summary>
/// Callback contract for a network layer: a generic request lifecycle (complete, error, success,
/// exception, timeout) plus complete/error pairs for banner, icon, push and full-screen loads,
/// token registration and user-info posts. Every callback receives an untyped object payload that
/// implementers must cast.
/// </summary>
public interface ICSCNetworkHandler
{

  

    void OnRequestComplete(object data);

    void OnRequestError(object data);

    void OnRequestSuccess(object data);

    void OnRequestException(object data);
        

    void OnRequestTimeout(object data);

    void OnBannerLoadedCompleteEvent(object data);

    void OnBannerLoadedErrorEvent(object data);

    void OnIconsLoadedCompleteEvent(object data);

    void OnIconsLoadedErrorEvent(object data);

    void OnPushLoadedCompleteEvent(object data);

    void OnPushLoadedErrorEvent(object data);

    void OnFullScreenLoadedCompleteEvent(object data);

    void OnFullScreenLoadedErrorEvent(object data);

    void OnPostRegisterGcmTokenCompleteEvent(object data);

    void OnPostRegisterGcmTokenErrorEvent(object data);

    void OnPostUserInfoCompleteEvent(object data);

    void OnPostUserInfoErrorEvent(object data);


}
