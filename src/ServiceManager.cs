/*
 * Performs one-time startup when its first instance loads: Awake fixes screen resolution and frame
 * settings, Start sets the localisation language and initialises the SDK and analytics service
 * singletons in a fixed order, then raises the static isInitialized flag so instances in later
 * scenes skip both steps.
 */
using UnityEngine;

public class ServiceManager : MonoBehaviour
{
    public static bool isInitialized = false;

    [Header("첫번째 신에 넣어주세요")]
    public bool isTest = false;

    [Header("프레임 고정")]
    public bool fixFrame = false;
    public int targetFrameRate = 60;

    [Header("해상도 고정")]
    public bool fixResolution = true;
    public int resolutionWidth = 720;
    private static float deviceHeight;

    void Awake()
    {
        if (isInitialized == false)
        {
            InitScreen();
        }
    }

    void Start()
    {
        if (isInitialized == false)
        {
            LocalisationSystem.language = "ChineseSimplified";
            ZaldetroService.Instance.InitZaldetro();
            InUpdateEventExecutor.Initialize();
            AppsFlyerService.Instance.InitAppsFlyer();
            FacebookService.Instance.InitFacebook();
            FirebaseService.Instance.InitFirebase();
            AdTypeService.Instance.InitAdType();
            TestService.Instance.InitTest(isTest);

            isInitialized = true;
        }
    }

    void Update()
    {
    }

    private void InitScreen()
    {
        // 해상도 고정
        if (fixResolution && Screen.width > resolutionWidth)
        {
            deviceHeight = Screen.height;   // 원해상도의 높이 백업
            // Scales the height by the same factor as the width to keep the aspect ratio, e.g.
            // 1440x2960 gives ratio 2 and a 720x1480 resolution; the original height is kept for
            // GetDeviceHieght.
            float ratio = (float)Screen.width / resolutionWidth;
            float height = Screen.height / ratio;
            Screen.SetResolution(resolutionWidth, (int)height, true);
        }

        // vSync 끄기 (TargetFrameRate를 제대로 적용받기 위해)
        QualitySettings.vSyncCount = 0;

        if (fixFrame)
        {
            Application.targetFrameRate = targetFrameRate;
        }
    }

    public static float GetDeviceHieght()
    {
        // deviceHeight is set only when the resolution was lowered; otherwise the current
        // Screen.height is already the device height.
        if (deviceHeight > 0)
        {
            return deviceHeight;
        }
        return Screen.height;
    }

} // end class ServiceManager
