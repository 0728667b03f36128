// Stand-in for the AppMetrica analytics SDK: the configuration object the game's ConfigUpdateHandler receives.
public class YandexAppMetricaConfig
{
}
