/// <summary>
/// Ok/fail callback pairs for four tracking requests: win/lose, weapon used, gold pack bought,
/// weapon bought; payloads are untyped objects.
/// </summary>
public interface INetworkHandler
{
    void OnWinLoseTrackingOk(object data);

    void OnWinLoseTrackingFail(object data);

    void OnWeaponUsedTrackingFail(object data);

    void OnWeaponUsedTrackingOk(object data);

    void OnGoldpackBoughtTrackingFail(object data);

    void OnGoldpackBoughtTrackingOk(object data);

    void OnWeaponBoughtTrackingFail(object data);

    void OnWeaponBoughtTrackingOk(object data);
}
