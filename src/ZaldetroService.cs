using UnityEngine;
using Zaldetro.Api;
using Zaldetro.Analytics;

/// <summary>
/// Starts the Zaldetro SDK once and forwards level start, finish and fail events to its analytics.
/// </summary>
public class ZaldetroService
{
    private static ZaldetroService _instance;
    private bool initZaldetro = true;
    public static ZaldetroService Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new ZaldetroService();
            }

            return _instance;
        }
    }

    /// <summary>
    /// Guarded by initZaldetro so repeated scene loads do not start the SDK twice.
    /// </summary>
    public void InitZaldetro()
    {
        if (initZaldetro)
        {
            initZaldetro = false;
            // Debug logging is turned on before the SDK starts.
            ZaldetroSDK.setLogDebug(true);
            ZaldetroSDK.initSDK();
        }
    }

    /// <summary>
    /// The stage number is sent as a string, for example stage 12 is sent as "12".
    /// </summary>
    public void AnalyticsStageStart(int stage)
    {
        ZaldetroAnalytics.StartLevel(stage.ToString());
    }

    /// <summary>
    /// The same stage string goes to either FinishLevel or FailLevel depending on success.
    /// </summary>
    public void AnalyticsStageClear(bool success, int stage)
    {
        if (success)
        {
            ZaldetroAnalytics.FinishLevel(stage.ToString());
        }
        else
        {
            ZaldetroAnalytics.FailLevel(stage.ToString());
        }
    }
}
