/// <summary>
/// Tracking authorization statuses, from Unavailable at -1 up to Authorized at 3.
/// </summary>
public enum YandexAppMetricaRequestTrackingStatus
{
    Unavailable = -1,
    NotDetermined = 0,
    Restricted = 1,
    Denied = 2,
    Authorized = 3
}
