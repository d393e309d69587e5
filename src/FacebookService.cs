using UnityEngine;

/// <summary>
/// Lazy singleton whose event methods currently have empty bodies, so calls to them send nothing.
/// </summary>
public class FacebookService
{
    private static FacebookService _instance;

    public static FacebookService Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new FacebookService();
            }

            return _instance;
        }
    }

    public void InitFacebook()
    {
    
    }

    // 스테이지 클리어(성공, 실패 입력, 스테이지 숫자 입력)
    public void StageClear(bool success, int stage)
    {
      
    }

    // 보상형 광고 1회 시청시
    public void RewardedAdCount()
    {
    
    }

    // 전면 광고 1회 시청시
    public void InterstitialAdCount()
    {
       
    }

    // 페이지 열었을 때
    public void CheckPageView(string page)
    {
     
    }

    /// <summary>
    /// Takes an error string; the body is empty.
    /// </summary>
    public void CheckPlayfabError(string error)
    {
        
    }

}  // end class FacebookService
