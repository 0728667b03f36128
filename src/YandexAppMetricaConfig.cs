/// <summary>
/// A callback type that takes an updated YandexAppMetricaConfig.
/// </summary>
public delegate void ConfigUpdateHandler(YandexAppMetricaConfig config);
